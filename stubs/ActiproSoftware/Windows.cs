// Stand-in for ActiproSoftware.Windows (not served): plain types that let the project's code build.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ActiproSoftware.Windows
{
    public class DeferrableObservableCollection<T> : ObservableCollection<T> { }
}

namespace ActiproSoftware.Windows.Controls.Navigation
{
    public enum BreadcrumbConvertItemTargetType { Path, Trail }

    public class BreadcrumbConvertItemEventArgs : RoutedEventArgs
    {
        public BreadcrumbConvertItemTargetType TargetType { get; set; }
        public object Item { get; set; }
        public object RootItem { get; set; }
        public string Path { get; set; }
        public IList Trail { get; set; }
    }
}

namespace ActiproSoftware.Windows.Themes
{
    public enum ThemeName { Acrylic, ExpressionWithBlack }
    public enum TintGroupSets { All, State, ApplicationMenu, Default }

    public class TintGroupCollection : Collection<TintGroupSets>
    {
        /// <summary>
        /// The colour is dropped and only the group set is added, whereas Actipro tints those
        /// groups with it.
        /// </summary>
        public void AddRange(TintGroupSets gruppen, Color farbe) => Add(gruppen);
    }

    public class ThemeCatalog { }
    public class SharedThemeCatalog : ThemeCatalog { }
    public class DockingThemeCatalog : ThemeCatalog { }

    public class TintedThemeCatalog : ThemeCatalog
    {
        public TintedThemeCatalog(string name, string basis, Color farbe) { }
        public TintGroupCollection TintGroups { get; } = new TintGroupCollection();
    }

    public static class AssetResourceKeys
    {
        public static readonly ComponentResourceKey WindowBorderActiveBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), nameof(WindowBorderActiveBrushKey));
    }

    public static class ThemeManager
    {
        /// <summary>
        /// Setting this only stores the name, whereas Actipro's ThemeManager applies that theme to
        /// the controls.
        /// </summary>
        public static string CurrentTheme { get; set; }
        public static void RegisterThemeCatalog(ThemeCatalog catalog) { }
    }

    public static class ThemeCatalogRegistrarBase<T> where T : ThemeCatalog
    {
        public static void Register() { }
    }
}
