using Sollavex.CAD.EngineDWG.Modus.Zeichnen;

namespace Sollavex.CAD.EngineDWG.Befehle {

   /// <summary>
   /// Aktiviert den Linienerstellungsmodus.
   /// </summary>
   internal class Linie : BefehlCAD {
      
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
         Modus.Zeichnen.Linie line = new Modus.Zeichnen.Linie();
         // A new line mode per call, so nothing carries over from the previous line.
         CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AktiviereModus(line);

         // Keeps the command open for the points the line mode collects.
         FühreAusFertigWarteAufCADeingabe();
      }
   }
}
