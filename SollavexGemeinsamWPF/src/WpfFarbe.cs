/*
 * Applies Actipro theme colouring to the application: each colouring method builds a tinted
 * catalog on the Acrylic theme, registers it, makes Acrylic the current theme, and then registers
 * the shared and docking theme catalogs. Two further methods add a brush for the active window
 * border to the application resources.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

using ActiproSoftware.Windows.Themes;

namespace Sollavex.Gemeinsam.WPF
{
    public class WpfFarbe
    {
        #region Öffentliche Methoden
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static void FärbeAlles(Colors farbe)
        {
            var tintedThemeCatalog = new TintedThemeCatalog(ThemeName.Acrylic.ToString(), ThemeName.Acrylic.ToString(), Colors.Transparent);
            // All tint groups are tinted light gray.
            tintedThemeCatalog.TintGroups.AddRange(TintGroupSets.All, Colors.LightGray);
            // The catalog is registered before the current theme is switched, so the switch can
            // find it by name.
            ThemeManager.RegisterThemeCatalog(tintedThemeCatalog);
            ThemeManager.CurrentTheme = ThemeName.Acrylic.ToString();
            ThemeCatalogRegistrarBase<ActiproSoftware.Windows.Themes.SharedThemeCatalog>.Register();
            ThemeCatalogRegistrarBase<ActiproSoftware.Windows.Themes.DockingThemeCatalog>.Register();
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static void Färbe(string thema, Color schaltflächen, Color menüband, Color grundeinstellung)
        {
            var tintedThemeCatalog = new TintedThemeCatalog(ThemeName.Acrylic.ToString(), ThemeName.Acrylic.ToString(), Colors.Transparent);
            // Tints three group sets separately: state for buttons, the application menu, and the
            // default set.
            tintedThemeCatalog.TintGroups.AddRange(TintGroupSets.State, schaltflächen);
            tintedThemeCatalog.TintGroups.AddRange(TintGroupSets.ApplicationMenu, menüband);
            tintedThemeCatalog.TintGroups.AddRange(TintGroupSets.Default, grundeinstellung);
            ThemeManager.RegisterThemeCatalog(tintedThemeCatalog);
            ThemeManager.CurrentTheme = ThemeName.Acrylic.ToString();

            ThemeCatalogRegistrarBase<ActiproSoftware.Windows.Themes.SharedThemeCatalog>.Register();
            ThemeCatalogRegistrarBase<ActiproSoftware.Windows.Themes.DockingThemeCatalog>.Register();
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static void FärbeGrau()
        {
            // Same colour for all three groups, as in FärbeBlau.
            Färbe(ThemeName.Acrylic.ToString(), Colors.Silver, Colors.Silver, Colors.Silver);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static void FärbeBlau()
        {
            Färbe(ThemeName.Acrylic.ToString(), Colors.CornflowerBlue, Colors.CornflowerBlue, Colors.CornflowerBlue);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static void FärbeWindowFrame()
        {
            // Add throws if the key is already in the resources, so this method and the overload
            // below can run only once per resource dictionary, and only one of them.
            Application.Current.Resources.Add(AssetResourceKeys.WindowBorderActiveBrushKey, new SolidColorBrush(Colors.DarkGray));
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static void FärbeWindowFrame(Application application, Color farbe)
        {
            application.Resources.Add(AssetResourceKeys.WindowBorderActiveBrushKey, new SolidColorBrush(farbe));
        }
        #endregion
    }
}
