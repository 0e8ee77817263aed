using Sollavex.CAD.EngineDWG.Modus.Zeichnen;

namespace Sollavex.CAD.EngineDWG.Befehle {

   /// <summary>
   /// Aktiviert den Modus Erstellung rote Hilfslinien (Gummiband).
   /// </summary>
   internal class RoteLinien : BefehlCAD {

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

         // A new red-line mode per call.
         Modus.Zeichnen.RoteLinie roteLinie = new Modus.Zeichnen.RoteLinie();
         CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AktiviereModus( roteLinie );

         // Keeps the command open for the red-line input.
         FühreAusFertigWarteAufCADeingabe();
      }
   }
}
