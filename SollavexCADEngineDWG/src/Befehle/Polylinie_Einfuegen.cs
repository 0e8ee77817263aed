using Sollavex.CAD.EngineDWG.Modus.Zeichnen;

namespace Sollavex.CAD.EngineDWG.Befehle {
   /// <summary>
   /// Aktiviert den Erstellungsmodus der  Polylinie.
   /// </summary>
   internal class Polylinie_Einfügen : Sollavex.CAD.EngineDWG.Befehle.BefehlCAD {

      /// <summary>
      /// Führt Befehl aus.
      /// </summary>
      /// <remarks>
      /// Nach Ausführung ist der Befehl beendet.
      /// </remarks>
      public override void FühreAus() {

         // Selektion NICHT beibehalten
         IstSelektionBehalten = false;

         FühreAusBeginn( false );

         // Each call builds a new polyline mode, so an earlier unfinished polyline is not
         // continued.
         Modus.Zeichnen.Polylinie pl = new Modus.Zeichnen.Polylinie();
         CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AktiviereModus( pl );

         // Waits for CAD input, so the polyline vertices come from the active mode after this call
         // returns.
         FühreAusFertigWarteAufCADeingabe();
      }
   }
}
