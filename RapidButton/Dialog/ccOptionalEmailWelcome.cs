/*
 * Implements a trial reminder page that shows the days left and lets the user buy, enter a
 * license, request an extension, continue, or sign up for a newsletter. The host learns of each
 * choice only through the public events, which the button handlers raise with
 * EventHelper.Dispatch. Each of the four state properties stores its field and then calls
 * UpdateControls. UpdateControls recomputes the label, the button visibility and which
 * split-container panel shows from all the fields together, so the properties may be set in any
 * order. The name and email boxes are data-bound to the application settings, so sign-up only has
 * to save those settings before raising Subscribe.
 */
using ZENVAREL;
using ZENVAREL.Services;
using ZENVAREL.Shell;
using RapidButton.License;
using RapidButton.Properties;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RapidButton.Dialog
{
    public partial class ccOptionalEmailWelcome : UserControl
         , IReminderPage
    {
        /// <summary>
        /// Defaults to 5 days. The constructor does not call UpdateControls, so the designer's
        /// label text stays until a host sets one of the properties.
        /// </summary>
        private int m_nRemain = 5;
        private bool m_bExtendedTrial;
        private int m_nTrialLength = 30;
        private bool m_bHasSignedUpForNewsletter;
        public ccOptionalEmailWelcome()
        {
            // This must run first because it creates the text boxes and loads their bound setting
            // values, which the validity checks below read.
            InitializeComponent();

            // Validate initial values.
            m_bValidFirstName = ValidationHelpers.IsValidName(txtFirstName, null);
            m_bValidLastName = ValidationHelpers.IsValidName(txtLastName, null);
            m_bValidEmail = ValidationHelpers.IsValidEmail(txtEmailAddress, null);
        }

        public int TrialLength
        {
            get
            {
                return m_nTrialLength;
            }
            // Every setter refreshes the controls at once, so the page always matches the latest
            // value.
            set
            {
                m_nTrialLength = value;
                UpdateControls();
            }
        }

        public int Remaining
        {
            get
            {
                return m_nRemain;
            }
            set
            {
                m_nRemain = value;
                UpdateControls();
            }
        }

        public bool ExtendedTrial
        {
            get
            {
                return m_bExtendedTrial;
            }
            set
            {
                m_bExtendedTrial = value;
                UpdateControls();
            }
        }

        public bool HasSignedUpForNewsletter
        {
            get
            {
                return m_bHasSignedUpForNewsletter;
            }
            set
            {
                m_bHasSignedUpForNewsletter = value;
                UpdateControls();
            }
        }

        public void SetFocus()
        {
            txtFirstName.Focus();
        }

        public event EventHandler BuyNow;
        public event EventHandler RequestTrialExtension;
        public event EventHandler EnterLicense;
        public event EventHandler Continue;
        public event EventHandler<ZENVAREL.EventValueArgs<Subscriber>> Subscribe;
        public event EventHandler<ZENVAREL.EventValueArgs<Uri>> VisitWebsite;


        private void UpdateControls()
        {
            // Zero or negative days left switches the label to the trial-end text, and the close
            // button to the quit text with DialogResult.Abort. Otherwise the label formats
            // RMD_TrialRemain with the count, e.g. 3 days gives that resource text with 3
            // inserted.
            if (m_nRemain <= 0)
            {
                lblTrialPeriodRemaining.Text = Properties.Resources.RMD_TrialEnd;
                bttnClose.Text = Properties.Resources.RMD_TrialQuit;
                bttnClose.DialogResult = DialogResult.Abort;
            }
            else
            {
                lblTrialPeriodRemaining.Text = string.Format(Properties.Resources.RMD_TrialRemain, m_nRemain);
            }

            // Once the user has signed up, the form panel collapses and Panel2, holding the
            // trial-expiry warning, shows instead. The extension button appears only in the last
            // two days of an unextended trial.
            if (m_bHasSignedUpForNewsletter)
            {
                scNewsletter.Panel1Collapsed = true;
                scNewsletter.Panel2Collapsed = false;
                bttnSignupForNewsletter.Visible = false;
                bttnRequestTrialExtension.Visible = !m_bExtendedTrial && m_nRemain <= 2;
                bttnClose.Enabled = true;
            }
            else
            {
                // b is true only while the sign-up offer applies. With Remaining 5 and no
                // extension, b is true: the form and sign-up button show and the warning panel
                // collapses. With Remaining 2, b is false: the form collapses, the expiry warning
                // shows, and the extension button shows unless the trial was already extended.
                bool b = (!HasSignedUpForNewsletter && !m_bExtendedTrial && m_nRemain > 2);
                bttnSignupForNewsletter.Visible = b;
                bttnRequestTrialExtension.Visible = !m_bExtendedTrial && m_nRemain <= 2;

                scNewsletter.Panel1Collapsed = !b;
                scNewsletter.Panel2Collapsed = b;
            }
        }

        private void pbWebBanner_Click(object sender, EventArgs e)
        {
            // The banner opens the home page URL from the application configuration section. new
            // Uri throws if that value is not an absolute URI.
            ZENVAREL.Shell.WebBrowser.ShowUrl(new Uri(ZENVAREL.Persistence.ZENVARELApplicationSection.GetConfigSection().Urls.HomePage));
        }

        /// <summary>
        /// Each of these button handlers only raises its event; the host decides what buying,
        /// licensing, extending or continuing does.
        /// </summary>
        private void bttnBuyNow_Click(object sender, EventArgs e)
        {
            EventHelper.Dispatch(this.BuyNow, this);
        }

        private void bttnRequestTrialExtension_Click(object sender, EventArgs e)
        {
            EventHelper.Dispatch(this.RequestTrialExtension, this);
        }

        private void bttnEnterKey_Click(object sender, EventArgs e)
        {
            EventHelper.Dispatch(this.EnterLicense, this);
        }

        private void bttnClose_Click(object sender, EventArgs e)
        {
            EventHelper.Dispatch(this.Continue, this);
        }

        private void bttnSignupForNewsletter_Click(object sender, EventArgs e)
        {
            // Checks run in order: first name, last name, then email. Each stops at the first
            // failure with a message and moves focus to that box, and the email check only
            // requires an '@'.
            if(string.IsNullOrEmpty(txtFirstName.Text))
            {
                MessageBox.Show("Please enter your first name");
                txtFirstName.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtLastName.Text))
            {
                MessageBox.Show("Please enter your last name");
                txtLastName.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtEmailAddress.Text) || !txtEmailAddress.Text.Contains("@"))
            {
                MessageBox.Show("Please enter a valid email address");
                txtEmailAddress.Focus();
                return;
            }

            // The bindings write each box to Settings.Default on every change, so saving here
            // persists what the user typed.
            Settings.Default.Save();

            // MailAddress throws FormatException for text that contains '@' but is not a
            // well-formed address.
            EventHelper.Dispatch<Subscriber>(Subscribe, this, new Subscriber(new System.Net.Mail.MailAddress(txtEmailAddress.Text), txtFirstName.Text, txtLastName.Text));
        }

        private void txtFirstName_Validating(object sender, CancelEventArgs e)
        {
            m_bValidFirstName = ValidationHelpers.IsValidName(txtFirstName, epFirstName);
            // Cancelling keeps focus in the box until the name passes, and epFirstName is passed
            // so the helper can flag the box.
            e.Cancel = !m_bValidFirstName;
            UpdateControls();
        }
        private bool m_bValidFirstName;

        private void txtLastName_Validating(object sender, CancelEventArgs e)
        {
            m_bValidLastName = ValidationHelpers.IsValidName(txtLastName, epLastName);
            e.Cancel = !m_bValidLastName;
            UpdateControls();
        }
        private bool m_bValidLastName;

        private void txtEmailAddress_Validating(object sender, CancelEventArgs e)
        {
            m_bValidEmail = ValidationHelpers.IsValidEmail(txtEmailAddress, epEmailAddress);
            e.Cancel = !m_bValidEmail;
            UpdateControls();
        }
        private bool m_bValidEmail;

        private void txtEmailAddress_TextChanged(object sender, EventArgs e)
        {
            // Rechecks on each keystroke but passes no error provider, leaving error marking to
            // the Validating handler.
            m_bValidEmail = ValidationHelpers.IsValidEmail(txtEmailAddress, null);
            UpdateControls();
        }

        private void txtLastName_TextChanged(object sender, EventArgs e)
        {
            m_bValidLastName = ValidationHelpers.IsValidName(txtLastName, null);
            UpdateControls();
        }

        private void txtFirstName_TextChanged(object sender, EventArgs e)
        {
            m_bValidFirstName = ValidationHelpers.IsValidName(txtFirstName, null);
            UpdateControls();
        }
    }
}
