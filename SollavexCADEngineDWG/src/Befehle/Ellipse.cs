using Sollavex.CAD.EngineDWG.Ansicht;
using Sollavex.CAD.EngineDWG.Modus;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;
using System.Runtime.CompilerServices;

namespace Sollavex.CAD.EngineDWG.Befehle
{
    /// <summary>  
    ///  Klasse definiert den Befehl "Ellipse".  
    /// </summary>  
    internal class Ellipse : BefehlCAD
    {
        #region Konstruktoren (1 von 1)

        /// <summary>  
        ///  Initialisiert eine neue Instanz der Klasse <see cref="Ellipse"/>.  
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Ellipse()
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
            // Must be set first, because FühreAusBeginn decides from it whether to clear the
            // selection.
            IstSelektionBehalten = false;
            FühreAusBeginn(false);
            Modus.Zeichnen.Ellipse zeichnenEllipse = new Modus.Zeichnen.Ellipse();

            // Input for the ellipse is then handled by the activated mode.
            CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AktiviereModus(zeichnenEllipse);
            // Ends the console part while CAD input stays possible for the drawing.
            FühreAusFertigWarteAufCADeingabe();
        }

        #endregion Öffentliche Methoden
    }
}
