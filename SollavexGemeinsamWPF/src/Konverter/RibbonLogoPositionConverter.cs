using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using ActiproSoftware.Windows.Controls.Ribbon.Collections;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace Sollavex.Gemeinsam.WPF.Konverter
{
    /// <summary>
    /// values[0] must be a double width and values[2] the ribbon's group collection; values[1] is
    /// not read.
    /// </summary>
    [ValueConversion(typeof(double), typeof(Thickness))]
    public class RibbonLogoPositionConverter : IMultiValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Gap in pixels kept between the groups and the logo.
            var abstand = 10;

            var breite = (double) values[0];
            var gruppen = (RibbonControlCollection<Group>) values[2];

            //Wenn der Parameter in Breite auf "Maximize" steht so bekommt dieser einen falschen Wert und gibt hier den maxiumalen
            //Wert des Monitors zurück der aber um ca. den Pixelbreite des Schattens ungenau ist
            if (breite == SystemParameters.MaximizedPrimaryScreenWidth)
                breite = SystemParameters.FullPrimaryScreenWidth;

            //Breite der Gruppen berechnen
            var gruppenBreite = gruppen.Sum(t => t.ActualWidth);

            // The left margin puts the logo after the groups and never drops below 5; e.g. width
            // 1000, groups 700, gap 10 gives a left margin of 290.
            return new Thickness(Math.Max(breite - gruppenBreite - abstand, 5), 0, 0, 0);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // One-way only; a two-way binding fails here.
            throw new NotImplementedException();
        }
    }
}
