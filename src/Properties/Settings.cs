namespace IxsaLio.Properties
{
    internal sealed partial class Settings
    {
        public Settings()
        {
            // Mono saves a setting that was not set in this run as empty; setting each one keeps its value.
            this.SettingsSaving += (sender, e) =>
            {
                foreach (global::System.Configuration.SettingsProperty property in this.Properties)
                {
                    this[property.Name] = this[property.Name];
                }
            };
        }
    }
}
