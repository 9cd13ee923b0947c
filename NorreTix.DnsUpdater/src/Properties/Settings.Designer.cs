namespace NorreTix.DnsUpdater.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://checkip.dyndns.org/")]
        public string DynDnsCheckIPUrl {
            get {
                return ((string)(this["DynDnsCheckIPUrl"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://members.dyndns.org/nic/update")]
        public string DynDnsUpdateUrl {
            get {
                return ((string)(this["DynDnsUpdateUrl"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://myip.dnsomatic.com/")]
        public string DnsOMaticCheckIPUrl {
            get {
                return ((string)(this["DnsOMaticCheckIPUrl"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://updates.dnsomatic.com/nic/update")]
        public string DnsOMaticDnsUpdateUrl {
            get {
                return ((string)(this["DnsOMaticDnsUpdateUrl"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://checkip.dyndns.org/")]
        public string NoIpCheckIPUrl {
            get {
                return ((string)(this["NoIpCheckIPUrl"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://dynupdate.no-ip.com/nic/update")]
        public string NoIpDnsUpdateUrl {
            get {
                return ((string)(this["NoIpDnsUpdateUrl"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://dynamic.zoneedit.com/auth/dynamic.html")]
        public string ZoneEditDnsUpdateUrl {
            get {
                return ((string)(this["ZoneEditDnsUpdateUrl"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://myip.dnsomatic.com/")]
        public string OpenDNSCheckIPUrl {
            get {
                return ((string)(this["OpenDNSCheckIPUrl"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://updates.opendns.com/nic/update")]
        public string OpenDNSUpdateUrl {
            get {
                return ((string)(this["OpenDNSUpdateUrl"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://rh.tzo.com/webclient/tzoperl.html")]
        public string TZOUpdateUrl {
            get {
                return ((string)(this["TZOUpdateUrl"]));
            }
        }
    }
}
