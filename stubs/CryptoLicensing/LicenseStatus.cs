// Stand-in for the commercial LogicNP.CryptoLicensing library's LicenseStatus enumeration: only the
// values the program and the stand-in CryptoLicense use.
namespace LogicNP.CryptoLicensing
{
    /// <summary>
    /// The result of checking a licence code.
    /// </summary>
    public enum LicenseStatus
    {
        /// <summary>No code has been checked.</summary>
        NotValidated,
        /// <summary>The code is genuine and in force.</summary>
        Valid,
        /// <summary>The licence has expired.</summary>
        Expired,
        /// <summary>The code cannot be read.</summary>
        DataCorrupted,
        /// <summary>The code's signature does not match the validation key.</summary>
        InvalidSignature,
    }
}
