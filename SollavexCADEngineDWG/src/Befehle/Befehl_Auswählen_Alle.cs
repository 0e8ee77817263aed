using System.Runtime.CompilerServices;
using Sollavex.CAD.EngineDWG.Elemente;

namespace Sollavex.CAD.EngineDWG.Befehle
{
    /// <summary>  
    ///  Klasse definiert den Befehl "Alle auswählen".  
    /// </summary>  
    internal class Auswählen_Alle : BefehlCAD
    {
        #region Konstruktoren (1 von 1)

        /// <summary>  
        ///  Initialisiert eine neue Instanz der Klasse <see cref="Auswählen_Alle"/>.  
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Auswählen_Alle()
        {
        }

        #endregion Konstruktoren

        #region Öffentliche Methoden (1 von 1)

        /// <summary>  
        /// Führt den Befehl aus. 
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void FühreAus()
        {
            // The begin call marks an undo step and prints the message once when no subcommand is
            // present. Passing false means the command does not wait for a value.
            FühreAusBeginn(false);
            // Selects every element in the drawing after the undo mark was set.
            Zeichnung.SelektiereAlle();
            GibAus(Meldung);
            // Must pair with the begin call so the console leaves the active-command state.
            FühreAusFertig();
        }

        #endregion Öffentliche Methoden
    }
}
