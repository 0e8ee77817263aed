/*
 * Maps a bool to a WPF Visibility and back: true shows the element, and false collapses it, so it
 * takes no layout space instead of only being hidden.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Sollavex.Gemeinsam.WPF.Konverter
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class BoolToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Shared instance for code or markup that needs no separate converter object; the
        /// converter holds no state.
        /// </summary>
        public static BoolToVisibilityConverter Instance = new BoolToVisibilityConverter();

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public object Convert(Object value, Type targetType,Object parameter, CultureInfo culture)
        {
            // Anything that isn't a bool, null included, shows the element.
            if (!(value is bool))
            {
                return Visibility.Visible;
            }

            return (bool)value ? Visibility.Visible : Visibility.Collapsed;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public object ConvertBack(Object value, Type targetType,Object parameter, CultureInfo culture)
        {
            // Only Visible converts back to true; Hidden and Collapsed both give false, and a
            // non-Visibility value gives true.
            if (!(value is Visibility))
            {
                return true;
            }
            
            return (Visibility)value == Visibility.Visible;
        }
    }
}
