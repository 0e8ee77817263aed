// Stand-in for ActiproSoftware.Ribbon.Wpf (not served): plain types that let the project's code build.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/ribbon", "ActiproSoftware.Windows.Controls.Ribbon.Controls")]
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/ribbon", "ActiproSoftware.Windows.Controls.Ribbon")]

namespace ActiproSoftware.Windows.Controls.Ribbon
{
    /// <summary>The ribbon shows its application menu as its content.</summary>
    public class Ribbon : ContentControl
    {
        public object ApplicationMenu { get => Content; set => Content = value; }
        /// <summary>
        /// Setting this opens nothing here, whereas in Actipro's ribbon it shows or hides the
        /// application menu.
        /// </summary>
        public bool IsApplicationMenuOpen { get; set; }
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    public class ExecuteRoutedEventArgs : RoutedEventArgs { }

    public class Button : ContentControl
    {
        public string Label { get; set; }
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(nameof(IsChecked), typeof(bool?), typeof(Button));
        public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public event System.EventHandler<ExecuteRoutedEventArgs> Click;
    }

    public class TextBox : System.Windows.Controls.TextBox { }

    public class Group : ContentControl { }

    public class ComboBox : System.Windows.Controls.ComboBox { }

    public class Backstage : TabControl { }

    public class BackstageTab : TabItem { }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Collections
{
    public class RibbonControlCollection<T> : Collection<T> { }
}
