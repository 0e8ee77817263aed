using System;

namespace Sollavex.CAD.EngineDWG.Befehle {
   
   /// <summary>
   /// Bereinigung von Sollavex-Daten.
   /// </summary>
   internal class BereinigeSollavex : BefehlCAD {

      /// <summary>
      /// Führt Befehl aus.
      /// </summary>
      /// <remarks>
      /// Nach Ausführung ist der Befehl beendet.
      /// </remarks>
      public override void FühreAus() {
         
         // Passing false to the start call matches every other command here that does not keep
         // input open afterwards.
         FühreAusBeginn( false );

         try {
            var zeichnung = new Elemente.Zeichnung();
            zeichnung.Bereinige();
         }
         catch ( Exception ex ) {
            // A failed cleanup is only logged, so the message output and the finishing call below
            // still run.
            Gemeinsam.Logbuch.Fehler.Info( ex, true );
         }

         GibAus( Meldung );

         // Runs on both the success and the failure path, so the command is always ended.
         FühreAusFertig();
      }


      /// <summary>
      /// Führt Befehl aus.
      /// </summary>
      /// <param name="wert">
      /// Parameterwerte für Befehlsausführung.
      /// </param>
      /// <remarks>
      /// Nach Ausführung ist der Befehl beendet.
      /// </remarks>
      public override void FühreAus(String wert) { }
   } 
}
