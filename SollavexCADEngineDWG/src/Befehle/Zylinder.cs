using Sollavex.CAD.EngineDWG.Ansicht;
using Sollavex.CAD.EngineDWG.Modus;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;
using System.Runtime.CompilerServices;

namespace Sollavex.CAD.EngineDWG.Befehle
{
    /// <summary>  
    ///  Klasse definiert den Befehl "Zylinder".  
    /// </summary>  
    internal class Zylinder : BefehlCAD
    {
        #region Konstruktoren (1 von 1)

        /// <summary>  
        ///  Initialisiert eine neue Instanz der Klasse <see cref="Zylinder"/>.  
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Zylinder()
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
            // Set before the begin call so the selection is cleared before the cylinder is drawn.
            IstSelektionBehalten = false;
            FühreAusBeginn(false);
            Modus.Zeichnen.Zylinder zeichnenZylinder = new Modus.Zeichnen.Zylinder();

            // The editor mode takes over the point input after the command returns.
            CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AktiviereModus(zeichnenZylinder);
            // Frees the console for further CAD input instead of calling FühreAusFertig, which
            // would unregister handlers and end input.
            FühreAusFertigWarteAufCADeingabe();
        }

        #endregion Öffentliche Methoden
    }
}
