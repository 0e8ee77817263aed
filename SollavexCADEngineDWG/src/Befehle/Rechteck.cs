using Sollavex.CAD.EngineDWG.Modus.Zeichnen;

namespace Sollavex.CAD.EngineDWG.Befehle {

   /// <summary>
   /// Aktiviert den Rechteckerstellungsmodus.
   /// </summary>
   internal class Rechteck : BefehlCAD {

      /// <summary>
      /// Führt Befehl aus.
      /// </summary>
      /// <remarks>
      /// Nach Ausführung ist der Befehl beendet.
      /// </remarks>
      public override void FühreAus() {
         
         // Selektion NICHT beibehalten
         IstSelektionBehalten = false;

         // The selection is dropped before the rectangle mode starts.
         FühreAusBeginn(false);

         Modus.Zeichnen.Rechteck rectangle = new Modus.Zeichnen.Rechteck();
         // A new rectangle mode per call.
         CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AktiviereModus(rectangle);

         // Keeps the command open for the corner input.
         FühreAusFertigWarteAufCADeingabe();
      }
   }
}
