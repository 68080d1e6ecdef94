using System;
using System.Diagnostics;
using NLog;

namespace ZENVAREL.Update
{
    /// <summary>
    /// Installs an update by running the downloaded setup program.
    /// </summary>
    public class SetupUpdateApplier : IUpdateApplier
    {
        /// <summary>
        /// Start the setup program. It runs on after the application has closed.
        /// </summary>
        /// <param name="strPathToUpdate">Path of the downloaded setup program</param>
        /// <param name="UpdateVersion">Version of the update</param>
        public void ApplyUpdate(string strPathToUpdate, Version UpdateVersion)
        {
            LogManager.GetLogger(ApplicationUpdateManager.LogName).Info($"Installing version {UpdateVersion} from {strPathToUpdate}");
            Process.Start(new ProcessStartInfo(strPathToUpdate) { UseShellExecute = true });
        }
    }
}
