using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ZENVAREL.ServicesModel;

namespace ZENVAREL.License
{
    /// <summary>
    /// Lets the user enter a licence code for the licence held by the registered LicenseProvider.
    /// </summary>
    public static class RegistrationManager
    {
        /// <summary>
        /// Returns true when the user entered a valid licence. The build date of the program is
        /// taken from its file, so a licence whose update period ended before it is refused.
        /// </summary>
        public static bool PromptForRegistration(IWin32Window Parent, int nResourceId)
        {
            LicenseProvider lp = AppServices.GetService<LicenseProvider>();
            if (lp == null)
            {
                throw new InvalidOperationException(string.Format("No licence provider for resource {0}", nResourceId));
            }

            Assembly asmProgram = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            DateTime dtBuilt = File.GetLastWriteTimeUtc(asmProgram.Location);

            using (frmRegister frm = new frmRegister(lp.GetLicense(), dtBuilt))
            {
                return frm.ShowDialog(Parent) == DialogResult.OK;
            }
        }
    }
}
