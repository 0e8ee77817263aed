using Sollavex.CAD.EngineDWG.Layerly;

namespace Sollavex.CAD.EngineDWG.Befehle {
   /// <summary>
   /// Führt das entfernen eines Lyers aufgrund des übergebenes Name durch.
   /// </summary>
   internal class Layer_Löschen : Sollavex.CAD.EngineDWG.Befehle.BefehlCAD {

      /// <summary>
      /// Konstruktor.
      /// </summary>
      public Layer_Löschen() {
         // Dieser Befehl ist ein UnterBefehl und sollte nicht
         // im editor als Hauptbefehl angezeigt werden
         IstHauptbefehl = false;
      }


      /// <summary>
      /// Führt Befehl aus.
      /// </summary>
      /// <remarks>
      /// Nach Ausführung ist der Befehl beendet.
      /// </remarks>
      public override void FühreAus() {
         // Only starts the command with true and does not finish it, so it stays open for the
         // layer name passed to the overload below.
         FühreAusBeginn( true );
      }


      /// <summary>
      /// Führt den Befehl aus.
      /// </summary>
      /// <param name="wert">
      /// Parameterwerte für Befehlsausführung.
      /// </param>
      /// <remarks>
      /// Nach Ausführung ist der Befehl beendet.
      /// </remarks>
      public override void FühreAus( string wert ) {

         try {
            // Deletes the layer named by the typed value; an unknown name ends up in the generic
            // localized error below.
            Layer.Lösche( wert );
         }
         catch ( System.Exception ex ) {
            GibAus( Gemeinsam.WPF.Sprache.Lokalisierer.GibSingleton().LokalisiereText( "general-error-a" ) );
            Gemeinsam.Logbuch.Fehler.Info( ex, true );
         }

         // Finishes the command that the value-less call left open.
         FühreAusFertig();
      }
   }
}
