using Sollavex.CAD.EngineDWG.Elemente;

namespace Sollavex.CAD.EngineDWG.Befehle {

   /// <summary>
   /// Wiederholt die zuletzt rückgängig gemachte(n) Aktion(en) ("redo").
   /// </summary>
   internal class Wiederholen : BefehlCAD {

      /// <summary>
      /// Führt Befehl aus.
      /// </summary>
      /// <remarks>
      /// Nach Ausführung ist der Befehl beendet.
      /// </remarks>
      public override void FühreAus() {

         // Startet den Befehl
         FühreAusBeginnOhneUndoMarkierung(false);

         // Die zuletzt rückgängig gemachte Änderung wird wiederholt
         Zeichnung.Wiederholen();

         // Beende Befehl
         FühreAusFertig();
      }
   }
}
