using LogicNP.CryptoLicensing;
using ZENVAREL.ServicesModel;

namespace ZENVAREL.License
{
    /// <summary>
    /// Holds the application's licence, checked with the given validation key, and registers
    /// itself with AppServices so that code without a reference to the owner can find it.
    /// </summary>
    public class LicenseProvider
    {
        private readonly CryptoLicense m_License;

        /// <summary>
        /// The first provider created in the process is the one registered; a later one is not,
        /// because AppServices refuses a second registration of the same type.
        /// </summary>
        public LicenseProvider(string strValidationKey)
        {
            m_License = new CryptoLicense(strValidationKey);

            if (AppServices.GetService<LicenseProvider>() == null)
            {
                AppServices.Register(this);
            }
        }

        public CryptoLicense GetLicense()
        {
            return m_License;
        }
    }
}
