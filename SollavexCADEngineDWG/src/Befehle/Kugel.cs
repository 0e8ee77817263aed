using Sollavex.CAD.EngineDWG.Ansicht;
using Sollavex.CAD.EngineDWG.Modus;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;
using System.Runtime.CompilerServices;

namespace Sollavex.CAD.EngineDWG.Befehle
{
    /// <summary>  
    ///  Klasse definiert den Befehl "Kugel".  
    /// </summary>  
    internal class Kugel : BefehlCAD
    {
        #region Konstruktoren (1 von 1)

        /// <summary>  
        ///  Initialisiert eine neue Instanz der Klasse <see cref="Kugel"/>.  
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Kugel()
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
            // Must be set before FühreAusBeginn so the selection is cleared first.
            IstSelektionBehalten = false;
            FühreAusBeginn(false);
            Modus.Zeichnen.Kugel zeichnenKugel = new Modus.Zeichnen.Kugel();

            // The sphere is drawn by the activated mode, not by this command.
            CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AktiviereModus(zeichnenKugel);
            // Keeps CAD input open for the sphere after the console command ends.
            FühreAusFertigWarteAufCADeingabe();
        }

        #endregion Öffentliche Methoden
    }
}
