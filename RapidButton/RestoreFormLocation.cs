using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace RapidButton
{
    /// <summary>
    /// Restores the position, size and window state of its parent form when the parent is set, and
    /// saves them in the user settings when the form closes. Each form keeps its own values, stored
    /// under the form's name.
    /// </summary>
    public class RestoreFormLocation : Component
    {
        private Form m_frmParent;
        private FormLocationSettings m_Settings;

        /// <summary>
        /// Adds this component to the container, so it is disposed with the form.
        /// </summary>
        public RestoreFormLocation(IContainer container)
        {
            container?.Add(this);
        }

        /// <summary>
        /// The form whose location is kept. Setting it restores the saved location at once, so it
        /// is set before the form is shown.
        /// </summary>
        public Form Parent
        {
            get { return m_frmParent; }
            set
            {
                if (m_frmParent != null)
                {
                    m_frmParent.FormClosing -= Parent_FormClosing;
                }
                m_frmParent = value;
                if (m_frmParent != null)
                {
                    m_Settings = new FormLocationSettings(m_frmParent.Name);
                    Restore();
                    m_frmParent.FormClosing += Parent_FormClosing;
                }
            }
        }

        /// <summary>
        /// A saved location is used only when it still overlaps a screen, so a window saved on a
        /// monitor that has since been removed opens at its default place.
        /// </summary>
        private void Restore()
        {
            Rectangle rcBounds = m_Settings.Bounds;
            if (rcBounds.Width <= 0 || rcBounds.Height <= 0)
            {
                return;
            }
            foreach (Screen s in Screen.AllScreens)
            {
                if (s.WorkingArea.IntersectsWith(rcBounds))
                {
                    m_frmParent.StartPosition = FormStartPosition.Manual;
                    m_frmParent.Bounds = rcBounds;
                    if (m_Settings.WindowState == FormWindowState.Maximized)
                    {
                        m_frmParent.WindowState = FormWindowState.Maximized;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// A maximized or minimized form saves its normal bounds; a minimized form is saved as
        /// normal, so it never opens minimized.
        /// </summary>
        private void Parent_FormClosing(object sender, FormClosingEventArgs e)
        {
            bool bNormal = m_frmParent.WindowState == FormWindowState.Normal;
            m_Settings.Bounds = bNormal ? m_frmParent.Bounds : m_frmParent.RestoreBounds;
            m_Settings.WindowState = m_frmParent.WindowState == FormWindowState.Maximized ? FormWindowState.Maximized : FormWindowState.Normal;
            m_Settings.Save();
        }
    }

    /// <summary>
    /// The saved location of one form, keyed by the form's name.
    /// </summary>
    internal sealed class FormLocationSettings : ApplicationSettingsBase
    {
        public FormLocationSettings(string strFormName) : base(strFormName)
        {
            SettingsSaving += (sender, e) => RapidButton.Properties.SettingsDefaults.Keep(this);
        }

        [UserScopedSetting]
        [DefaultSettingValue("0, 0, 0, 0")]
        public Rectangle Bounds
        {
            get { return (Rectangle)this["Bounds"]; }
            set { this["Bounds"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Normal")]
        public FormWindowState WindowState
        {
            get { return (FormWindowState)this["WindowState"]; }
            set { this["WindowState"] = value; }
        }
    }
}
