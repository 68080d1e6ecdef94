/*
 * A data-contract record of a subscriber: an e-mail address plus first and last names, each capped
 * at 100 characters.
 */
using System;
using System.Net.Mail;
using System.Runtime.Serialization;

namespace ZENVAREL.Services
{
    [DataContract]
    public class Subscriber
    {
        public const int MaximumNameLength = 100;
        public const int MaximumEmailLength = 100;

        [DataMember]
        public string EmailAddress
        {
            get;
            private set;
        }
        [DataMember]
        public string FirstName
        {
            get;
            private set;
        } = string.Empty;
        [DataMember]
        public string LastName
        {
            get;
            private set;
        } = string.Empty;

        private Subscriber()
        {
        }

        public Subscriber(MailAddress maEmail, string strFirstName, string strLastName)
        {
            if (maEmail == null)
                throw new ArgumentNullException(nameof(maEmail));

            // MailAddress has already parsed the address, so only its Address part, without any
            // display name, is stored and checked.
            EmailAddress = maEmail.Address;

            if (EmailAddress.Length > MaximumEmailLength)
                throw new ArgumentOutOfRangeException(nameof(maEmail), "The e-mail address is too long");

            // Null names become empty strings before the length checks.
            FirstName = strFirstName ?? string.Empty;
            LastName = strLastName ?? string.Empty;

            if (FirstName.Length > MaximumNameLength)
                throw new ArgumentOutOfRangeException(nameof(strFirstName), "The first name is too long");

            if (LastName.Length > MaximumNameLength)
                throw new ArgumentOutOfRangeException(nameof(strLastName), "The last name is too long");
        }

        /// <summary>
        /// Reapplies the constructor's rules to an instance whose members were set without it, as
        /// DataContractSerializer does when deserializing. Null names become empty, over-long
        /// values are cut to their limits, and the result is false when no e-mail address remains.
        /// For example, a 120-character first name is cut to its first 100 characters.
        /// </summary>
        public bool Sanitize()
        {
            FirstName = FirstName ?? string.Empty;
            LastName = LastName ?? string.Empty;

            if (FirstName.Length > MaximumNameLength)
                FirstName = FirstName.Substring(0, MaximumNameLength);

            if (LastName.Length > MaximumNameLength)
                LastName = LastName.Substring(0, MaximumNameLength);

            if (EmailAddress != null && EmailAddress.Length > MaximumEmailLength)
                EmailAddress = EmailAddress.Substring(0, MaximumEmailLength);

            return !string.IsNullOrEmpty(EmailAddress);
        }
    }
}
