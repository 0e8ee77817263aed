using Sollavex.CAD.EngineDWG.Modus.Zeichnen;

namespace Sollavex.CAD.EngineDWG.Befehle {

   /// <summary>
   /// Aktiviert den Punkteerstellungsmodus.
   /// </summary>
   internal class Punkt : BefehlCAD {

      /// <summary>
      /// Führt Befehl aus.
      /// </summary>
      /// <remarks>
      /// Nach Ausführung ist der Befehl beendet.
      /// </remarks>
      public override void FühreAus() {

         // Selektion NICHT beibehalten
         IstSelektionBehalten = false;

         FühreAusBeginn(false);

         // Starte Modus
         Modus.Zeichnen.Punkt point = new Modus.Zeichnen.Punkt();
         // A new point mode per call.
         CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AktiviereModus(point);

         // Keeps the command open so the point mode can take the click positions.
         FühreAusFertigWarteAufCADeingabe();
      }
   }
}
