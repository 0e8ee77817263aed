using Sollavex.CAD.EngineDWG.Elemente;

namespace Sollavex.CAD.EngineDWG.Befehle {

   /// <summary>
   /// Sprengt einen Block.
   /// </summary>
   internal class Block_Sprengen_ : BefehlCAD {

      /// <summary>
      /// Führt den Befehl aus.
      /// </summary>
      public override void FühreAus() {

         FühreAusBeginn( false );

         try {
            // Selektierte Blöcke aufnehmen
            var blockIDs = CADengineService.GibSingleton().Selektion.GibBlöcke();

            // Selektion aufheben
            CADengineService.GibSingleton().Selektion.WaehleKeins();

            // Bloeck vorhanden
            if ( blockIDs.Count > 0 ) {

               // Each selected block is exploded in turn; the drawing is refreshed once
               // afterwards, not per block.
               foreach ( var blockID in blockIDs ) {

                  // Sprenge Block
                  Elemente.Block.Sprenge(blockID);
               }

               // Aktualisiere Zeichnung
               Zeichnung.Aktualisiere( true );
            }
            else {
               // Without selected blocks nothing changes and this message is printed.
               GibAus( "befehl-block-sprengen-no-block-objects" );
            }
         }
         catch ( System.Exception ex ) {
            GibAus( Gemeinsam.WPF.Sprache.Lokalisierer.GibSingleton().LokalisiereText( "befehl-block-sprengen-fehler" ) );
            Gemeinsam.Logbuch.Fehler.Info( ex, true );
         }

         GibAus( Meldung );
         // Runs after success, no blocks or an exception alike, so the command is always ended.
         FühreAusFertig();
      }
   }
}
