using System.ComponentModel;
using System.Configuration;

namespace OBFCMReporter.Properties {
    
    internal sealed partial class Settings {
        
        public Settings() {
            this.SettingsSaving += this.SettingsSavingEventHandler;
        }
        
        /// <summary>
        /// Mono saves a setting that still holds its default value as an empty one, so the
        /// language would be lost at the next start; setting each value keeps it as it is.
        /// </summary>
        private void SettingsSavingEventHandler(object sender, CancelEventArgs e) {
            foreach (SettingsPropertyValue value in this.PropertyValues) {
                value.PropertyValue = value.PropertyValue;
            }
        }
    }
}
