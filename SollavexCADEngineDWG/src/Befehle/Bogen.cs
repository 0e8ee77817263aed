using Sollavex.CAD.EngineDWG.Ansicht;
using Sollavex.CAD.EngineDWG.Modus;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;
using System.Runtime.CompilerServices;

namespace Sollavex.CAD.EngineDWG.Befehle
{
    /// <summary>  
    ///  Klasse definiert den Befehl "Bogen".  
    /// </summary>  
    internal class Bogen : BefehlCAD
    {
        #region Konstruktoren (1 von 1)

        /// <summary>  
        ///  Initialisiert eine neue Instanz der Klasse <see cref="Bogen"/>.  
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Bogen()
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
            // Must precede the begin call so the old selection is dropped before drawing an arc.
            IstSelektionBehalten = false;
            FühreAusBeginn(false);
            Modus.Zeichnen.Bogen zeichnenBogen = new Modus.Zeichnen.Bogen();

            // The arc mode gets a fresh instance on each call.
            CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AktiviereModus(zeichnenBogen);
            // Leaves the editor open for arc point input rather than ending all input.
            FühreAusFertigWarteAufCADeingabe();
        }

        #endregion Öffentliche Methoden
    }
}
