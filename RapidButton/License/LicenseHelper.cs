/*
 * Answers licensing questions by reading the CryptoLicense from the registered LicenseProvider
 * service on every call. Registration combines the license status with an expiry read from the D
 * user-data field, compared against the build date the caller passes in; feature flags 1 and 2
 * choose the edition text and gate missioning.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using LogicNP.CryptoLicensing;
using ZENVAREL.License;
using ZENVAREL.ServicesModel;

namespace RapidButton.License
{
  internal static class LicenseHelper
  {
    const string FieldSeparator = "#";

    internal static CryptoLicense GetLicense()
    {
      return AppServices.GetService<LicenseProvider>().GetLicense();
    }

    /// <summary>
    /// Returns the U user-data field only when the license status is Valid; otherwise it returns an
    /// empty string.
    /// </summary>
    internal static string GetRegisteredUser()
    {
      var lic = GetLicense();
      if (lic.Status == LicenseStatus.Valid)
        return lic.GetUserDataFieldValue("U", FieldSeparator);
      return string.Empty;
    }

    internal static string GetLicenseDescription()
    {
      var lic = GetLicense();
      // Feature 2 is checked first, so a license with both features reports Pro.
      if (lic.IsFeaturePresentEx(2))
        return "Pro";
      if (lic.IsFeaturePresentEx(1))
        return "Lite";
      return string.Empty;
    }

    internal static void ClearLicense()
    {
      var lic = GetLicense();
      lic.LicenseCode = String.Empty;
      lic.Remove();
      lic.ResetStatus();
    }

    internal static bool EnableMissioning()
    {
      var lic = GetLicense();
      return lic.IsFeaturePresentEx( 2 );
    }

    /// <summary>
    /// The inverse of EnableMissioning: true when feature 2 is absent.
    /// </summary>
    internal static bool ClearCacheOnExit()
    {
      var lic = GetLicense();
      return !lic.IsFeaturePresentEx(2);
    }

    internal static bool PromptForRegistration(Form frmParent, DateTime dtBuilt)
    {
      using (var frmRegister = new frmRegister(GetLicense(), dtBuilt))
      {
        if (frmRegister.ShowDialog(frmParent) == DialogResult.OK)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Same outcome as GetStatus returning Valid: a Valid status, a parseable expiry, and a build
    /// date no later than that expiry.
    /// </summary>
    internal static bool IsRegistered(DateTime dtBuildDate)
    {
      var lic = GetLicense();
      DateTime? dtExpiry = lic.GetExpiry();
      return lic.Status == LicenseStatus.Valid
        && dtExpiry != null
        && dtBuildDate <=dtExpiry.Value;
    }

    internal static LicenseStatus GetStatus(DateTime dtBuildDate)
    {
      return GetStatus(GetLicense(), dtBuildDate);
    }

    /// <summary>
    /// A non-Valid status is returned unchanged. A Valid license with no readable expiry reports
    /// DataCorrupted, and one whose expiry is earlier than the build date reports Expired; a build
    /// date equal to the expiry is still Valid.
    /// </summary>
    internal static LicenseStatus GetStatus(this CryptoLicense lic, DateTime dtBuildDate)
    {
      var status = lic.Status;
      if (status != LicenseStatus.Valid)
        return status;
      DateTime? dtExpiry = lic.GetExpiry();
      if (dtExpiry == null)
        return LicenseStatus.DataCorrupted;
      if (dtBuildDate > dtExpiry.GetValueOrDefault())
        return LicenseStatus.Expired;
      return LicenseStatus.Valid;
    }

    /// <summary>
    /// Parses the D field with the invariant culture, treating a value without an offset as UTC and
    /// returning it in UTC; text that does not parse yields null.
    /// </summary>
    internal static DateTime? GetExpiry( this CryptoLicense lic )
    {
      DateTime dt;
      if (!DateTime.TryParse(lic.GetUserDataFieldValue("D", FieldSeparator), DateTimeFormatInfo.InvariantInfo,
        DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out dt))
        return null;
      return dt;
    }
  }
}
