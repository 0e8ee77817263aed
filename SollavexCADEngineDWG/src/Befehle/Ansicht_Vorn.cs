using System;
using System.Runtime.CompilerServices;
using Sollavex.CAD.EngineDWG.Ansicht;
using Sollavex.Gemeinsam.Logbuch;
using Sollavex.Gemeinsam.WPF.Sprache;

namespace Sollavex.CAD.EngineDWG.Befehle
{
    /// <summary>  
    ///  Klasse definiert den Befehl "Ansicht vorn".  
    /// </summary>  
    internal class Ansicht_Vorn : BefehlCAD
    {
        #region Konstruktoren (1 von 1)

        /// <summary>  
        ///  Initialisiert eine neue Instanz der Klasse <see cref="Ansicht_Vorn"/>.  
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Ansicht_Vorn()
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
            // The begin call sets the undo mark before the view changes.
            FühreAusBeginn(false);
            try
            {
                // A failure here is caught, so the command still ends normally.
                Ansicht.Ansicht.Vorn();
            }
            catch (Exception ex)
            {
                // Reports the failure on the console and logs it, so FühreAusFertig below always
                // runs and the console is not left in an active state.
                GibAus(Lokalisierer.GibSingleton().LokalisiereText("Befehl.AnsichtFehlgeschlagen"));
                Fehler.Info(ex, true);
            }
            FühreAusFertig();
        }

        #endregion Öffentliche Methoden
    }
}
