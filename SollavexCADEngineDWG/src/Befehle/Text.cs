using Sollavex.CAD.EngineDWG.Modus.Zeichnen;

namespace Sollavex.CAD.EngineDWG.Befehle {
   /// <summary>
   /// Aktiviert den Textstellungsmodus.
   /// </summary>
   internal class Text : Sollavex.CAD.EngineDWG.Befehle.BefehlCAD {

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

         // A new text mode per call; the placement itself happens in the mode.
         var text = new Modus.Zeichnen.Text();
         CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AktiviereModus( text );

         // Leaves the command open for the CAD input the text mode needs.
         FühreAusFertigWarteAufCADeingabe();
      }
   }
}
