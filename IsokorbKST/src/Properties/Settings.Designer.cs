namespace IsokorbKST.Properties {
    
    
    /// <summary>
    ///   The program's user settings, with their defaults.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"True")]
        public bool AutomatischAktualisieren {
            get {
                return ((bool)(this["AutomatischAktualisieren"]));
            }
            set {
                this["AutomatischAktualisieren"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"")]
        public string DateienZuletztGeöffnet {
            get {
                return ((string)(this["DateienZuletztGeöffnet"]));
            }
            set {
                this["DateienZuletztGeöffnet"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"10")]
        public int DateienZuletztGeöffnetAnzahlMaximum {
            get {
                return ((int)(this["DateienZuletztGeöffnetAnzahlMaximum"]));
            }
            set {
                this["DateienZuletztGeöffnetAnzahlMaximum"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@".\Drucken\")]
        public string DruckenPfadVorlage {
            get {
                return ((string)(this["DruckenPfadVorlage"]));
            }
            set {
                this["DruckenPfadVorlage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"Bericht.xps")]
        public string DruckenAktuelleVorlageAllgemein {
            get {
                return ((string)(this["DruckenAktuelleVorlageAllgemein"]));
            }
            set {
                this["DruckenAktuelleVorlageAllgemein"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"Stueckliste.xps")]
        public string DruckenAktuelleVorlageStueckliste {
            get {
                return ((string)(this["DruckenAktuelleVorlageStueckliste"]));
            }
            set {
                this["DruckenAktuelleVorlageStueckliste"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"")]
        public string Drucken_Fußzeile1 {
            get {
                return ((string)(this["Drucken_Fußzeile1"]));
            }
            set {
                this["Drucken_Fußzeile1"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"")]
        public string Drucken_Fußzeile2 {
            get {
                return ((string)(this["Drucken_Fußzeile2"]));
            }
            set {
                this["Drucken_Fußzeile2"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"-1")]
        public int EinheitenSystemIndex {
            get {
                return ((int)(this["EinheitenSystemIndex"]));
            }
            set {
                this["EinheitenSystemIndex"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"5")]
        public int LogbuchAufruflistenTiefe {
            get {
                return ((int)(this["LogbuchAufruflistenTiefe"]));
            }
            set {
                this["LogbuchAufruflistenTiefe"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"5")]
        public int LogbuchDateienMax {
            get {
                return ((int)(this["LogbuchDateienMax"]));
            }
            set {
                this["LogbuchDateienMax"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"")]
        public string LogbuchPfad {
            get {
                return ((string)(this["LogbuchPfad"]));
            }
            set {
                this["LogbuchPfad"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"False")]
        public bool LogbuchSpeichern {
            get {
                return ((bool)(this["LogbuchSpeichern"]));
            }
            set {
                this["LogbuchSpeichern"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"")]
        public string ProgrammDateien {
            get {
                return ((string)(this["ProgrammDateien"]));
            }
            set {
                this["ProgrammDateien"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"0")]
        public double ProgrammStartDauer {
            get {
                return ((double)(this["ProgrammStartDauer"]));
            }
            set {
                this["ProgrammStartDauer"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"")]
        public string ProjektOrt_Kultur {
            get {
                return ((string)(this["ProjektOrt_Kultur"]));
            }
            set {
                this["ProjektOrt_Kultur"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@".\Vorlage\Vorlage.sta")]
        public string ProjektVorlageDatei {
            get {
                return ((string)(this["ProjektVorlageDatei"]));
            }
            set {
                this["ProjektVorlageDatei"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"")]
        public string SettingsGUID {
            get {
                return ((string)(this["SettingsGUID"]));
            }
            set {
                this["SettingsGUID"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"_sic")]
        public string SicherheitsDateiSubstring {
            get {
                return ((string)(this["SicherheitsDateiSubstring"]));
            }
            set {
                this["SicherheitsDateiSubstring"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"de-DE")]
        public string Sprachkürzel {
            get {
                return ((string)(this["Sprachkürzel"]));
            }
            set {
                this["Sprachkürzel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"de-DE;en-GB")]
        public string UnterstuetzteSparachen {
            get {
                return ((string)(this["UnterstuetzteSparachen"]));
            }
            set {
                this["UnterstuetzteSparachen"] = value;
            }
        }
    }
}
