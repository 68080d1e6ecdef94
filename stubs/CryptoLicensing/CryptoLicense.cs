// Stand-in for the commercial LogicNP.CryptoLicensing library's CryptoLicense class, which no
// package registry serves. It holds only the members the program calls, and it refuses every
// licence: no code is ever Valid and no feature is ever present. It knows no key.
using System;

namespace LogicNP.CryptoLicensing
{
    /// <summary>
    /// A licence code checked against the product's validation key. This stand-in cannot verify
    /// any signature, so every code it is given is refused.
    /// </summary>
    public class CryptoLicense
    {
        private readonly string m_strValidationKey;
        private string m_strLicenseCode = string.Empty;
        private LicenseStatus? m_Status;

        public CryptoLicense(string strValidationKey)
        {
            m_strValidationKey = strValidationKey;
        }

        /// <summary>
        /// Setting a new code clears the checked status, so the next read of Status checks it.
        /// </summary>
        public string LicenseCode
        {
            get { return m_strLicenseCode; }
            set
            {
                m_strLicenseCode = value ?? string.Empty;
                m_Status = null;
            }
        }

        /// <summary>
        /// An empty code is NotValidated, a code that is not Base64 is DataCorrupted, and any other
        /// code has a signature that this stand-in cannot verify, so it is InvalidSignature.
        /// </summary>
        public LicenseStatus Status
        {
            get
            {
                if (m_Status == null)
                {
                    m_Status = Check(m_strLicenseCode);
                }

                return m_Status.Value;
            }
        }

        private static LicenseStatus Check(string strCode)
        {
            if (string.IsNullOrEmpty(strCode.Trim()))
            {
                return LicenseStatus.NotValidated;
            }

            try
            {
                Convert.FromBase64String(strCode.Trim());
            }
            catch (FormatException)
            {
                return LicenseStatus.DataCorrupted;
            }

            return LicenseStatus.InvalidSignature;
        }

        /// <summary>
        /// Returns the named field of a valid licence's user data; a refused licence has none.
        /// </summary>
        public string GetUserDataFieldValue(string strField, string strSeparator)
        {
            return string.Empty;
        }

        /// <summary>
        /// Features come only with a valid licence, so none is ever present.
        /// </summary>
        public bool IsFeaturePresentEx(int nFeature)
        {
            return false;
        }

        /// <summary>
        /// Forgets the code held by this licence.
        /// </summary>
        public void Remove()
        {
            LicenseCode = string.Empty;
        }

        /// <summary>
        /// Makes the next read of Status check the code again.
        /// </summary>
        public void ResetStatus()
        {
            m_Status = null;
        }
    }
}
