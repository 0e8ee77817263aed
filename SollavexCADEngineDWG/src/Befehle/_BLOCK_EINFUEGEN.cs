using System;
using Sollavex.CAD.EngineDWG.Modus;
using Sollavex.Gemeinsam.Logbuch;
using Sollavex.Gemeinsam.WPF.Sprache;

namespace Sollavex.CAD.EngineDWG.Befehle {

   /// <summary>
   /// Fügt einen Block an der Mausposition ein
   /// </summary>
   internal class Block_Einfügen_ : BefehlCAD {

      /// <summary>
      /// Startet den Modus für die Benutzereingabe
      /// </summary>
      public override void FühreAus() {
         // The first call only asks for the block name; the actual insert happens in the overload
         // that receives the typed value.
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
            // The typed value is passed straight through as the block name; an invalid name
            // surfaces as an exception caught below.
            Modus.Zeichnen.Block block = new Modus.Zeichnen.Block( wert );
            CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AktiviereModus( block );
         }
         catch ( Exception ex ) {
            GibAus( Lokalisierer.GibSingleton().LokalisiereText( "befehl-block-einfügen-fehler" ) );
            Fehler.Info( ex, true );
         }

         // Reached on success and on failure, so the command is always closed.
         FühreAusFertig();
      }
   }
}
