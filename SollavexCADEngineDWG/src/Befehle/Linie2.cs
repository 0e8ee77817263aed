namespace Sollavex.CAD.EngineDWG.Befehle {

   /// <summary>
   /// Aktiviert den Linienerstellungsmodus.
   /// </summary>
   internal class Linie2 : BefehlCAD {
      
      /// <summary>
      /// Führt Befehl aus.
      /// </summary>
      /// <remarks>
      /// Nach Ausführung ist der Befehl beendet.
      /// </remarks>
      public override void FühreAus() {

         // Selektion NICHT beibehalten
         IstSelektionBehalten = false;

         // Only starts and then waits for CAD input, without activating a drawing mode of its own.
         FühreAusBeginn(false);

         FühreAusFertigWarteAufCADeingabe();
      }
   }
}
