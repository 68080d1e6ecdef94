using System;
using System.IO;
using System.Windows.Forms;

namespace ZENVAREL.Persistence
{
    /// <summary>
    /// Folders where the application keeps its files.
    /// </summary>
    public static class KnownLocations
    {
        /// <summary>
        /// The application's folder under the user's local (non-roaming) application data:
        /// company\product, with the version below it when bVersionSpecific is set. The folder is
        /// created when it does not exist.
        /// </summary>
        public static string UserLocalAppDataPath(bool bVersionSpecific)
        {
            string strPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                Application.CompanyName, Application.ProductName);

            if (bVersionSpecific)
            {
                strPath = Path.Combine(strPath, Application.ProductVersion);
            }

            Directory.CreateDirectory(strPath);

            return strPath;
        }
    }
}
