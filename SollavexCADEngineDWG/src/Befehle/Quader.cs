using Sollavex.CAD.EngineDWG.Ansicht;
using Sollavex.CAD.EngineDWG.Modus;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;
using System.Runtime.CompilerServices;

namespace Sollavex.CAD.EngineDWG.Befehle
{
    /// <summary>  
    ///  Klasse definiert den Befehl "Quader".  
    /// </summary>  
    internal class Quader : BefehlCAD
    {
        #region Konstruktoren (1 von 1)

        /// <summary>  
        ///  Initialisiert eine neue Instanz der Klasse <see cref="Quader"/>.  
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Quader()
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
            // Must come before FühreAusBeginn, because that call reads the flag and clears the
            // selection.
            IstSelektionBehalten = false;
            FühreAusBeginn(false);
            // A new drawing mode object on each call, so no state carries over from an earlier
            // cuboid.
            Modus.Zeichnen.Quader zeichnenQuader = new Modus.Zeichnen.Quader();

            CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AktiviereModus(zeichnenQuader);
            // Ends the console command but keeps accepting CAD input, so the user can draw the
            // cuboid in the mode just activated.
            FühreAusFertigWarteAufCADeingabe();
        }

        #endregion Öffentliche Methoden
    }
}
