using Sollavex.CAD.EngineDWG.Ansicht;
using Sollavex.CAD.EngineDWG.Modus;

namespace Sollavex.CAD.EngineDWG.Befehle {
   /// <summary>
   /// Zeigt oder versteckt das Koordinatengitter.
   /// </summary>
   internal class Gitter_ : BefehlCAD {

      /// <summary>
      /// Führt Befehl aus.
      /// </summary>
      /// <remarks>
      /// Nach Ausführung ist der Befehl beendet.
      /// </remarks>
      public override void FühreAus() {
         
         // Startet den Befehl
         FühreAusBeginn(false);

         // Ist aktiv
         if ( Gitter.IstZeichnungsVariableAktiv() ) {
            // The branch follows the stored drawing variable, so the grid always flips to the
            // opposite of its saved state.
            CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.Gitter.Deaktiviere();
            Meldung = "gitter-deaktiviert";
         }
         // Sonst ist inaktiv
         else {
            CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.Gitter.Aktiviere();
            Meldung = "gitter-aktiviert";
         }

         // The message is overwritten by the branch above, so the output always names the new grid
         // state.
         GibAus(Meldung);
         FühreAusFertig();
      }


      /// <summary>
      /// Führt den Befehl aus.
      /// </summary>
      /// <param name="wert">
      /// Parameterwerte für Befehlsausführung.
      /// </param>
      /// <remarks>
      /// Nach Ausführung ist der Befehl beendet.
      /// </remarks>
      public override void FühreAus(string wert) { }
   }
}
