/*
 * Builds a purchase thank-you line from the registered user, the product name and an optional
 * license description, and raises Continue when its button is clicked.
 */
using RapidButton.License;
using System;
using System.Windows.Forms;

namespace RapidButton.Dialog
{
    public partial class ccThankyou : UserControl
    {
        public ccThankyou()
        {
            InitializeComponent();

            string sLicenseDesc = LicenseHelper.GetLicenseDescription();
            // A non-empty description is prefixed with a dash separator; an empty or null one ends
            // the line at the product name.
            if (!string.IsNullOrEmpty(sLicenseDesc))
            {
                sLicenseDesc = " — " + sLicenseDesc;
            }

            lblThankyou.Text = LicenseHelper.GetRegisteredUser() + ", thank you for purchasing " + Application.ProductName + sLicenseDesc;
        }

        internal event EventHandler Continue;

        private void bttnContinue_Click(object sender, EventArgs e)
        {
            ZENVAREL.EventHelper.Dispatch(this.Continue, this);
        }
    }
}
