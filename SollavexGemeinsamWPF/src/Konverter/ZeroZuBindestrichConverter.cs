/*
 * Replaces the exact text "0,00" with a dash and passes every other value through unchanged;
 * converting back is not supported.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace Sollavex.Gemeinsam.WPF.Konverter
{
    [ValueConversion(typeof(double), typeof(string))]
    public class ZeroZuBindestrichConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This is an exact, ordinal string match, so "0.00", "0" or "0,000" are passed through
            // unchanged.
            if ((string) value == "0,00")
                return "-";

            return value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
