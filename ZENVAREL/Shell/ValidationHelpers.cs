using System;
using System.Net.Mail;
using System.Windows.Forms;
using ZENVAREL.Services;

namespace ZENVAREL.Shell
{
    /// <summary>
    /// Checks the text of entry fields against the limits a Subscriber accepts.
    /// </summary>
    public static class ValidationHelpers
    {
        /// <summary>
        /// A name is required and at most Subscriber.MaximumNameLength characters. With a null
        /// ErrorProvider the text is only checked; otherwise the error is shown or cleared.
        /// </summary>
        public static bool IsValidName(TextBox txtName, ErrorProvider epError)
        {
            string strName = txtName.Text.Trim();
            string strError = string.Empty;

            if (strName.Length == 0)
            {
                strError = "Please enter a name";
            }
            else if (strName.Length > Subscriber.MaximumNameLength)
            {
                strError = string.Format("The name may have at most {0} characters", Subscriber.MaximumNameLength);
            }

            epError?.SetError(txtName, strError);

            return strError.Length == 0;
        }

        /// <summary>
        /// An e-mail address must parse as a MailAddress with no display name and be at most
        /// Subscriber.MaximumEmailLength characters.
        /// </summary>
        public static bool IsValidEmail(TextBox txtEmail, ErrorProvider epError)
        {
            string strEmail = txtEmail.Text.Trim();
            string strError = string.Empty;

            if (strEmail.Length > Subscriber.MaximumEmailLength)
            {
                strError = string.Format("The e-mail address may have at most {0} characters", Subscriber.MaximumEmailLength);
            }
            else
            {
                try
                {
                    if (new MailAddress(strEmail).Address != strEmail)
                    {
                        strError = "Please enter only the e-mail address";
                    }
                }
                catch (FormatException)
                {
                    strError = "Please enter a valid e-mail address";
                }
                catch (ArgumentException)
                {
                    strError = "Please enter an e-mail address";
                }
            }

            epError?.SetError(txtEmail, strError);

            return strError.Length == 0;
        }
    }
}
