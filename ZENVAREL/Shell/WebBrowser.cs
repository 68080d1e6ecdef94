using System;
using System.Diagnostics;
using System.IO;

namespace ZENVAREL.Shell
{
    /// <summary>
    /// Opens web pages in the user's desktop browser, and files by their file URI in the desktop's
    /// program for them.
    /// </summary>
    public static class WebBrowser
    {
        /// <summary>
        /// Under mono on Linux the page is handed to xdg-open when it is installed. A machine with
        /// no browser only traces the failure, so a menu command never ends the program.
        /// </summary>
        public static void ShowUrl(Uri uriPage)
        {
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Unix && File.Exists("/usr/bin/xdg-open"))
                {
                    Process.Start("/usr/bin/xdg-open", uriPage.AbsoluteUri);
                }
                else
                {
                    Process.Start(uriPage.AbsoluteUri);
                }
            }
            catch (Exception E)
            {
                Trace.WriteLine(string.Format("Error opening {0}: {1}", uriPage, E.Message));
            }
        }
    }
}
