using Sollavex.CAD.EngineDWG.Modus.Zeichnen;

namespace Sollavex.CAD.EngineDWG.Befehle {
   /// <summary>
   /// Aktiviert den Kreiserstellungsmodus.
   /// </summary>
   internal class Kreis : Sollavex.CAD.EngineDWG.Befehle.BefehlCAD {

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

         // A fresh mode object per call, so no state carries over from an earlier circle.
         Modus.Zeichnen.Kreis circle = new Modus.Zeichnen.Kreis();
         CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AktiviereModus( circle );

         // The command stays open after this call so the activated circle mode can take the clicks
         // that place the circle.
         FühreAusFertigWarteAufCADeingabe();
      }
   }
}
