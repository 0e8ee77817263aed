using Sollavex.CAD.EngineDWG.Elemente;
using System.Runtime.CompilerServices;

namespace Sollavex.CAD.EngineDWG.Befehle
{
    /// <summary>  
    ///  Klasse definiert den Befehl "Zeichnen mit Gitter".  
    /// </summary>  
    internal class Zeichnen_MitGitter : BefehlCAD
    {
        #region Konstruktoren (1 von 1)

        /// <summary>  
        ///  Initialisiert eine neue Instanz der Klasse <see cref="Zeichnen_MitGitter"/>.  
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Zeichnen_MitGitter()
        {
        }

        #endregion Konstruktoren

        #region Öffentliche Methoden (2 von 2)

        /// <summary>  
        /// Führt den Befehl aus. 
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void FühreAus()
        {
            // No FühreAusBeginn call, so no undo step is marked and the selection stays untouched
            // for this toggle.
            GibAus(Meldung);
            IstWarteAufWerteingabe = false;

            // Flips grid snapping; running the command twice restores the state.
            Zeichnung.IstGitterFang = !Zeichnung.IstGitterFang;

            FühreAusFertig();
        }

        /// <summary>  
        /// Gibt den Status des Befehls aus.  
        /// </summary>  
        /// <returns>>Status</returns>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Status()
        {
            // The status mirrors the drawing setting, so the displayed state cannot drift from the
            // actual value.
            return Zeichnung.IstGitterFang;
        }

        #endregion Öffentliche Methoden
    }
}
