// Stand-in for ActiproSoftware.Docking.Wpf (not served): plain types that let the project's code build.
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Docking
{
    public class DockSite : Decorator { }

    public class ToolWindow : ContentControl { }

    public class SplitContainer : StackPanel
    {
        public void ResizeSlots(double[] anteile) { }
    }
}

namespace ActiproSoftware.Windows.Controls.Docking.Serialization
{
    public enum DockingWindowDeserializationBehavior { Discard }
    public enum DockSiteSerializationBehavior { All }

    public class DockSiteLayoutSerializer
    {
        public DockingWindowDeserializationBehavior DocumentWindowDeserializationBehavior { get; set; }
        public DockingWindowDeserializationBehavior ToolWindowDeserializationBehavior { get; set; }
        public DockSiteSerializationBehavior SerializationBehavior { get; set; }
        /// <summary>
        /// Returns this fixed empty layout for any dock site, whereas Actipro's serializer writes
        /// the site's current layout.
        /// </summary>
        public string SaveToString(DockSite dockSite) => "<DockSiteLayout />";
        public void LoadFromString(string layout, DockSite dockSite) { }
    }
}
