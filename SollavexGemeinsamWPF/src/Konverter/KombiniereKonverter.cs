/*
 * Chains two value converters: the value goes through Konverter1, and its result goes through
 * Konverter2, both with the same target type, parameter and culture. Back conversion is not
 * supported, so bindings that use it must be one-way.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace Sollavex.Gemeinsam.WPF.Konverter
{
    public class KombiniereKonverter : IValueConverter
    {
        public IValueConverter Konverter1 {[MethodImplAttribute(MethodImplOptions.NoInlining)] get; [MethodImplAttribute(MethodImplOptions.NoInlining)]  set; }
        public IValueConverter Konverter2 {[MethodImplAttribute(MethodImplOptions.NoInlining)] get; [MethodImplAttribute(MethodImplOptions.NoInlining)]  set; }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public object Convert(object wert, Type zielTyp, object parameter, CultureInfo culture)
        {
            // Both properties must be set first. E.g. BoolNegationsKonverter followed by
            // BoolToVisibilityConverter turns true into false, then Collapsed.
            var ergebnis = Konverter1.Convert(wert, zielTyp, parameter, culture);
            return Konverter2.Convert(ergebnis, zielTyp, parameter, culture);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public object ConvertBack(object wert, Type zielTyp, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
