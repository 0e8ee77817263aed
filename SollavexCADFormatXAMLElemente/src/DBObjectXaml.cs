using System;
using Sollavex.Gemeinsam.Logbuch;
using Teigha.DatabaseServices;

namespace Sollavex.CAD.Format.XAML.Elemente
{
    /// <summary>
    /// Erzeugt die XAML-Zeichnung für ein Object.
    /// </summary>
    class DBObjectXaml
    {
        /// <summary>
        /// Erzeugt die Xaml-Zeichnung für das Element.
        /// </summary>
        /// <param name="dbObject">Das CAD-Element.</param>
        /// <param name="standardLinienStärke">Die in 100%-Ansicht dargestellte
        /// Standard-Linienstärke.</param>
        public static void ErzeugeXaml(DBObject dbObject, double standardLinienStärke)
        {
        }
    }
}
