/*
 * Derives a drop-down width from a combo box width by subtracting a fixed 30, for one-way bindings
 * only.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Runtime.CompilerServices;

namespace Sollavex.Gemeinsam.WPF.Konverter
{
    [ValueConversion(typeof(double), typeof(double))]
    public class ComboToDropDownWidthConverter : IValueConverter
    {
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public Object Convert(Object value, Type targetType,Object parameter, System.Globalization.CultureInfo culture)
        {
            // E.g. 200 gives 170. The value must be a boxed double; anything else, null included,
            // makes the cast throw.
            return (double)value - 30.0;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public Object ConvertBack(Object value, Type targetType,Object parameter,System.Globalization.CultureInfo culture)
        {
            throw (new NotSupportedException());
        }
    }
}
