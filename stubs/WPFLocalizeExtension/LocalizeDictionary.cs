// Stand-in for WPFLocalizeExtension (not served): looks keys up in the resources
// ("Assembly:Dictionary:Key", or "Key" in the default assembly's "Resources").
using System;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Windows;
using WPFLocalizeExtension.Providers;

namespace WPFLocalizeExtension.Engine
{
    public class LocalizeDictionary
    {
        private CultureInfo culture = CultureInfo.CurrentUICulture;

        public static LocalizeDictionary Instance { get; } = new LocalizeDictionary();

        public bool SetCurrentThreadCulture { get; set; }

        public CultureInfo Culture
        {
            get { return culture; }
            set
            {
                culture = value;
                if (SetCurrentThreadCulture)
                {
                    Thread.CurrentThread.CurrentCulture = value;
                    Thread.CurrentThread.CurrentUICulture = value;
                }
            }
        }

        public object GetLocalizedObject(string key, DependencyObject target, CultureInfo culture)
        {
            var teile = key.Split(':');
            var name = teile.Length == 3 ? teile[0] : ResxLocalizationProvider.Instance.DefaultAssembly;
            var dictionary = teile.Length == 3 ? teile[1] : "Resources";
            var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name);
            var resource = assembly?.GetManifestResourceNames().FirstOrDefault(r => r.EndsWith("." + dictionary + ".resources"));
            if (resource == null)
            {
                return null;
            }
            return new ResourceManager(resource.Substring(0, resource.Length - ".resources".Length), assembly).GetObject(teile[teile.Length - 1], culture);
        }
    }
}

namespace WPFLocalizeExtension.Providers
{
    public class ResxLocalizationProvider : DependencyObject
    {
        public static ResxLocalizationProvider Instance { get; } = new ResxLocalizationProvider();

        public string DefaultAssembly { get; private set; }

        /// <summary>
        /// Casts obj to this class, so any other DependencyObject throws InvalidCastException, and
        /// only a call with Instance changes what GetLocalizedObject reads; in the library this is
        /// the setter of an attached property that any DependencyObject can carry.
        /// </summary>
        public static void SetDefaultAssembly(DependencyObject obj, string value)
        {
            ((ResxLocalizationProvider)obj).DefaultAssembly = value;
        }
    }
}
