/*
 * Inverts a bool in both binding directions, so a two-way binding round-trips: true becomes false
 * and back to true. Any value that isn't a bool, null included, passes through unchanged.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace Sollavex.Gemeinsam.WPF.Konverter
{
    public class BoolNegationsKonverter : IValueConverter
    {
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // A non-bool isn't forced to false; it is returned as it is.
            if (value is bool)
            {
                return !(bool)value;
            }
            else
            {
                return value;
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            if (value is bool)
            {
                return !(bool)value;
            }
            else
            {
                return value;
            }
        }
    }
}
