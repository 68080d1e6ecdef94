using System.ComponentModel;
using System.Configuration;

namespace RapidButton.Properties {
    
    
    // This class allows you to handle specific events on the settings class:
    //  The SettingsSaving event is raised before the setting values are saved.
    internal sealed partial class Settings {
        
        public Settings() {
            this.SettingsSaving += this.SettingsSavingEventHandler;
        }
        
        private void SettingsSavingEventHandler(object sender, CancelEventArgs e) {
            SettingsDefaults.Keep(this);
        }
    }
    
    internal sealed partial class ExportSettings {
        
        public ExportSettings() {
            this.SettingsSaving += this.SettingsSavingEventHandler;
        }
        
        private void SettingsSavingEventHandler(object sender, CancelEventArgs e) {
            SettingsDefaults.Keep(this);
        }
    }
    
    /// <summary>
    /// Mono's settings provider writes a setting that still holds its default value as an empty
    /// value, which loads back as an empty string (or a zero date) instead of the default. Assigning
    /// each such value to itself before the save makes the provider write the value itself.
    /// </summary>
    internal static class SettingsDefaults {
        
        internal static void Keep(ApplicationSettingsBase Settings) {
            foreach (SettingsPropertyValue spv in Settings.PropertyValues) {
                if (spv.UsingDefaultValue) {
                    spv.PropertyValue = spv.PropertyValue;
                }
            }
        }
    }
}
