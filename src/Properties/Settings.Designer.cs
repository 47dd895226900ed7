namespace IxsaLio.Properties
{
    /// <summary>
    /// The add-in's user settings, saved per user. Token holds Utils.DEFAULT_TOKEN until a user signs in.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool useOpenId
        {
            get { return ((bool)(this["useOpenId"])); }
            set { this["useOpenId"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool userRegistered
        {
            get { return ((bool)(this["userRegistered"])); }
            set { this["userRegistered"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("localhost:8443")]
        public string Domain
        {
            get { return ((string)(this["Domain"])); }
            set { this["Domain"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Videokonferenz")]
        public string LocationDefaultName
        {
            get { return ((string)(this["LocationDefaultName"])); }
            set { this["LocationDefaultName"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool useNamespaceForLinks
        {
            get { return ((bool)(this["useNamespaceForLinks"])); }
            set { this["useNamespaceForLinks"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool testModeratorRightsModel
        {
            get { return ((bool)(this["testModeratorRightsModel"])); }
            set { this["testModeratorRightsModel"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DebugLogEnabled
        {
            get { return ((bool)(this["DebugLogEnabled"])); }
            set { this["DebugLogEnabled"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LogEnabled
        {
            get { return ((bool)(this["LogEnabled"])); }
            set { this["LogEnabled"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultAccount
        {
            get { return ((string)(this["DefaultAccount"])); }
            set { this["DefaultAccount"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string subDomain
        {
            get { return ((string)(this["subDomain"])); }
            set { this["subDomain"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("none")]
        public string Token
        {
            get { return ((string)(this["Token"])); }
            set { this["Token"] = value; }
        }
    }
}
