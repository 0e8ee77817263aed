using Sollavex.CAD.EngineDWG.Elemente;

namespace Sollavex.CAD.EngineDWG.Befehle {

   /// <summary>
   /// Macht die letzt(en) Aktion(en) rückgängig ("undo").
   /// </summary>
   internal class Rückgängig : BefehlCAD {
      
      /// <summary>
      /// Führt Befehl aus.
      /// </summary>
      /// <remarks>
      /// Nach Ausführung ist der Befehl beendet.
      /// </remarks>
      public override void FühreAus() {

         // Startet den Befehl
         FühreAusBeginnOhneUndoMarkierung(false);

         // Die letzte Änderung wird rückgängig gemacht
         Zeichnung.Rückgängig();

         // Beende Befehl
         FühreAusFertig();
      }
   }
}
