/*
 * Converts any value to true when its text contains both '<' and '>' anywhere, in any order, and
 * to false otherwise.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace Sollavex.Gemeinsam.WPF.Konverter
{
    [ValueConversion(typeof(string), typeof(bool))]
    public class SpitzeklammerInInhaltConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var sichtbar = false;

            if (value != null)
            {
                var text = value.ToString();
                // Example: "a>b<c" gives true, "<abc" gives false, and a null value stays false.
                if (text.Contains("<") && text.Contains(">")) sichtbar = true;
            }

            return sichtbar;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
