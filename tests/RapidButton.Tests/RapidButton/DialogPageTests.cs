/*
 * Drives two dialog pages and the device error notice directly. Each page is placed on a shown
 * Form, its controls are found by name, filled and clicked, and the test checks the event the page
 * raises or the text it shows. Private validation handlers are reached by reflection so their
 * CancelEventArgs can be inspected.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using RapidButton.Dialog;
using Xunit;
using ZENVAREL;
using ZENVAREL.Services;

namespace RapidButton.Tests.RapidButton
{
    /// <summary>
    /// The pages and the notice that the program holds but does not open itself (JOBS item 19).
    /// </summary>
    public class DialogPageTests : WinFormsTest
    {
        /// <summary>
        /// Searches all descendants and takes the first match; an absent name throws
        /// IndexOutOfRangeException on the empty array.
        /// </summary>
        private static T Find<T>(Control parent, string strName) where T : Control
        {
            return (T)parent.Controls.Find(strName, true)[0];
        }

        private static Form Host(Control page)
        {
            Form frm = new Form();
            frm.Controls.Add(page);
            // Showing the form and pumping messages once creates the page's controls before the
            // test uses them.
            frm.Show();
            Application.DoEvents();
            return frm;
        }

        [Fact]
        public void SignupPageRaisesSubscribeWithTheEnteredNameAndAddress()
        {
            ccOptionalEmailWelcome page = new ccOptionalEmailWelcome();
            using (Form frm = Host(page))
            {
                Subscriber subscriber = null;
                // The handler copies e.Current, so subscriber stays null unless the click raises
                // Subscribe.
                page.Subscribe += (s, e) => subscriber = e.Current;
                Find<TextBox>(page, "txtFirstName").Text = "Ada";
                Find<TextBox>(page, "txtLastName").Text = "Lovelace";
                Find<TextBox>(page, "txtEmailAddress").Text = "ada@example.com";

                Find<Button>(page, "bttnSignupForNewsletter").PerformClick();

                Assert.NotNull(subscriber);
                Assert.Equal("ada@example.com", subscriber.EmailAddress);
                Assert.Equal("Ada", subscriber.FirstName);
                Assert.Equal("Lovelace", subscriber.LastName);
            }
        }

        /// <summary>
        /// Only a bare address passes: a display name around it is refused like plain text, and so
        /// is an empty first name.
        /// </summary>
        [Theory]
        [InlineData("txtFirstName", "", true)]
        [InlineData("txtFirstName", "Ada", false)]
        [InlineData("txtEmailAddress", "not an address", true)]
        [InlineData("txtEmailAddress", "Ada <ada@example.com>", true)]
        [InlineData("txtEmailAddress", "ada@example.com", false)]
        public void SignupPageKeepsFocusInAFieldThatDoesNotPass(string strField, string strText, bool bCancel)
        {
            ccOptionalEmailWelcome page = new ccOptionalEmailWelcome();
            using (Form frm = Host(page))
            {
                Find<TextBox>(page, strField).Text = strText;
                CancelEventArgs e = new CancelEventArgs();

                // The Validating handlers are private, so each is invoked by reflection with a
                // fresh CancelEventArgs; setting Cancel is what keeps focus in the field.
                typeof(ccOptionalEmailWelcome).GetMethod(strField + "_Validating", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(page, new object[] { page, e });

                Assert.Equal(bCancel, e.Cancel);
            }
        }

        [Fact]
        public void ThankyouPageThanksTheLicenceHolderAndContinues()
        {
            // The provider is built before the page and not kept, so only its construction matters
            // here.
            new ZENVAREL.License.LicenseProvider("ACAACADSZgqb2bzs+wMAAQAB");
            ccThankyou page = new ccThankyou();
            using (Form frm = Host(page))
            {
                bool bContinued = false;
                page.Continue += (s, e) => bContinued = true;

                Find<Button>(page, "bttnContinue").PerformClick();

                // The licence stand-in refuses every licence, so there is no registered user and no
                // edition after the product name.
                Assert.Equal(", thank you for purchasing RapidButton", Find<Label>(page, "lblThankyou").Text);
                Assert.True(bContinued);
            }
        }

        [Fact]
        public void DeviceErrorNoticeShowsItsMessageModally()
        {
            using (frmDeviceErrors frm = new frmDeviceErrors())
            {
                string strShown = null;
                // ShowDialog blocks until the form closes, so the label is read and the form
                // closed from its Shown handler.
                frm.Shown += (s, e) =>
                {
                    strShown = Find<Label>(frm, "label1").Text;
                    frm.Close();
                };

                frm.ShowDialog();

                // Only the opening sentence of the message is checked, so the text after it can
                // change.
                Assert.StartsWith("An error was detected with the iButton device or adapter.", strShown);
            }
        }
    }
}
