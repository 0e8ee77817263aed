using Sollavex.CAD.EngineDWG.Elemente;
using System.Runtime.CompilerServices;

namespace Sollavex.CAD.EngineDWG.Befehle
{
    /// <summary>  
    ///  Klasse definiert den Befehl "Zeichnen Orthogonal".  
    /// </summary>  
    internal class Zeichnen_Orthogonal : BefehlCAD
    {
        #region Konstruktoren (1 von 1)

        /// <summary>  
        ///  Initialisiert eine neue Instanz der Klasse <see cref="Zeichnen_Orthogonal"/>.  
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Zeichnen_Orthogonal()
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
            // Skips the begin step, so toggling ortho leaves no undo mark.
            GibAus(Meldung);
            IstWarteAufWerteingabe = false;

            // Each run inverts the ortho state. Two calls bring back the original state.
            Zeichnung.IstOrthogonal = !Zeichnung.IstOrthogonal;

            FühreAusFertig();
        }

        /// <summary>  
        /// Gibt den Status des Befehls aus.  
        /// </summary>  
        /// <returns>>Status</returns>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Status()
        {
            // Reads the live value from the drawing instead of keeping a copy in the command.
            return Zeichnung.IstOrthogonal;
        }

        #endregion Öffentliche Methoden
    }
}
