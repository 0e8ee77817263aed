using System.Runtime.CompilerServices;
using Sollavex.CAD.EngineDWG.Elemente;

namespace Sollavex.CAD.EngineDWG.Befehle
{
    /// <summary>  
    ///  Klasse definiert den Befehl "Auswahl aufheben".  
    /// </summary>  
    internal class Auswählen_Keine : BefehlCAD
    {
        #region Konstruktoren (1 von 1)

        /// <summary>  
        ///  Initialisiert eine neue Instanz der Klasse <see cref="Auswählen_Keine"/>.  
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Auswählen_Keine()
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
            // Passing false means the command does not wait for a value, so it runs straight
            // through. Because the selection is kept by default, the begin step does not clear it
            // ahead of the command's own deselect.
            FühreAusBeginn(false);
            // The undo step was already marked by the begin call, so the deselect lands after that
            // mark.
            Zeichnung.SelektiereKeine();
            GibAus(Meldung);
            // Ends the command and unregisters any selection-changed handler that the begin call
            // registered.
            FühreAusFertig();
        }

        #endregion Öffentliche Methoden
    }
}
