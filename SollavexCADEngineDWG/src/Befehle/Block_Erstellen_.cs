using System;
using System.Collections.Generic;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Layerly;
using Sollavex.Gemeinsam.Allgemein;
using Sollavex.Gemeinsam.Logbuch;

namespace Sollavex.CAD.EngineDWG.Befehle {

   /// <summary>
   /// Erstellt einen neuen Block aus den ausgewählten Cad-Objekten.
   /// </summary>
   internal class Block_Erstellen_ : BefehlCAD {

      /// <summary>
      /// Startet den Modus für die Benutzereingabe
      /// </summary>
      public override void FühreAus() {
         // The typed value becomes the name of the new block.
         IstWarteAufWerteingabe = true;
         GibAus( Meldung );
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
      public override void FühreAus( String wert ) {

         FühreAusBeginn( false );

         try {

            // Hole Selektion
            var selektion = CADengineService.GibSingleton().Selektion.GibAlle();

            // Führe nur aus, falls cad-Objekte vorhanden
            if ( selektion.Count > 0 ) {

               // Kopiere Selektierte CAD-Objekte
               List<ObjektID> objektIds = new List<ObjektID>( selektion );

               // Selektion aufheben, ansonsten kann der block nicht angelegt werden!
               CADengineService.GibSingleton().Selektion.WaehleKeins();

               // Lege neuen Block an 
               Block.ErzeugeBlockAusElementen( wert, objektIds, Layer.GibAktuellen() );
            }
            else {
               // With an empty selection no block is created and only this message is shown.
               GibAus( "befehl-block-erstellen-no-cad-objects" );
            }
         }
         catch ( Exception ex ) {
            GibAus( Gemeinsam.WPF.Sprache.Lokalisierer.GibSingleton().LokalisiereText( "befehl-block-erstellen-fehler" ) );
            Fehler.Info( ex, true );
         }

         // Runs after success, an empty selection or an exception alike.
         FühreAusFertig();
      }
   }
}
