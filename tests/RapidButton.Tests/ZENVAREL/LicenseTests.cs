/*
 * Drives the registration dialog that the trial counter's Register opens. A WinForms timer fires
 * inside the dialog's modal loop. On its first tick with the dialog open it enters a licence code,
 * presses OK and records the status text and whether the form stayed open. On a later tick it
 * presses Cancel so that Register returns. The base class restores the thread's synchronization
 * context afterwards.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZENVAREL.License;
using ZENVAREL.ServicesModel;

namespace RapidButton.Tests.Zenvarel
{
    public class LicenseTests : WinFormsTest
    {
        /// <summary>
        /// The trial counter's Register opens frmRegister for the registered licence. A timer,
        /// running inside the modal loop, types a code, presses OK, notes the result and cancels.
        /// </summary>
        [Fact]
        public void Register_RefusesACodeAndSaysWhy()
        {
            // The final assertion reads the provider back through AppServices, which refuses a
            // second registration of a type, so a provider is built only if none is registered
            // yet.
            if (AppServices.GetService<LicenseProvider>() == null)
                new LicenseProvider("test-key");

            string strStatus = null;
            bool bStillOpen = false;
            bool bOkDone = false;
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // The dialog may not be open yet on the first ticks, so the handler simply
                    // waits for a later one.
                    Form frm = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is frmRegister);
                    if (frm == null)
                        return;
                    if (!bOkDone)
                    {
                        // The flag is set before the click, so a tick raised while OK is still
                        // being handled does not enter the code twice.
                        bOkDone = true;
                        frm.Controls.Find("txtLicenseCode", true)[0].Text = "QUJDREVGR0hJSktMTU5PUA==";
                        ((Button)frm.Controls.Find("bttnOK", true)[0]).PerformClick();
                        strStatus = frm.Controls.Find("lblStatus", true)[0].Text;
                        // A form that is still visible with no DialogResult shows that OK refused
                        // the code and kept the dialog open.
                        bStillOpen = frm.Visible && frm.DialogResult == DialogResult.None;
                        return;
                    }
                    // Stopping the timer first keeps later ticks from clicking Cancel on a form
                    // that is closing.
                    timer.Stop();
                    ((Button)frm.Controls.Find("bttnCancel", true)[0]).PerformClick();
                };
                timer.Start();

                var rm = new ZENVAREL.Resources.ResourceManager("{" + Guid.NewGuid() + "}", 153, 10);
                // Register blocks in the modal dialog until Cancel closes it, and then returns
                // false; the new GUID key keeps this away from any other trial record.
                Assert.False(rm.Register(null));
            }

            Assert.True(bStillOpen);
            Assert.False(string.IsNullOrEmpty(strStatus));
            // The refused code still reached the provider, which reports it as having an invalid
            // signature.
            Assert.Equal(LogicNP.CryptoLicensing.LicenseStatus.InvalidSignature,
                AppServices.GetService<LicenseProvider>().GetLicense().Status);
        }
    }
}
