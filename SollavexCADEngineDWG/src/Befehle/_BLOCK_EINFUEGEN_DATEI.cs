/*
 * Inserts a block from a file in two steps. The parameterless call prints the prompt and sets the
 * wait flag, so the next typed value arrives in FühreAus(String) as a file path. That overload
 * checks that the file exists, builds a drawing-mode Block named after the file without its
 * extension, and activates it in the editor's editing mode.
 */
using System;
using Sollavex.CAD.EngineDWG.Modus;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;
using Sollavex.Gemeinsam.Allgemein;

namespace Sollavex.CAD.EngineDWG.Befehle {
   /// <summary>
   /// Fügt einen Referenzblock.
   /// </summary>
   internal class Block_Einfügen_Datei : BefehlCAD {

      /// <summary>
      /// Führt den Befehl aus.
      /// </summary>
      public override void FühreAus() {
         GibAus( Meldung );
         // FühreAusFertig is not called here, so the command stays open until the path is entered.
         IstWarteAufWerteingabe = true;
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
            var dateiPfadname = wert;
            var dateiname = Gemeinsam.Allgemein.Datei.GibDateiname( dateiPfadname );
            // For example, "plaene/tuer.dwg" gives "tuer.dwg" and then "tuer".
            dateiname = Gemeinsam.Allgemein.Datei.GibDateinameOhneTyp( dateiname );

            if ( Gemeinsam.Allgemein.Datei.IstDateiVorhanden( dateiPfadname ) ) {
               Block block = new Block();
               block.Name = dateiname;
               block.DateiPfadUndName = dateiPfadname;
               CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AktiviereModus( block );
               Elemente.Zeichnung.AktualisiereMinimal();
            }
            else {
               GibAus( Gemeinsam.WPF.Sprache.Lokalisierer.GibSingleton().LokalisiereText( "general-error-file-does-not-exist" ) );
            }
         }
         catch ( Exception ex ) {
            GibAus( Gemeinsam.WPF.Sprache.Lokalisierer.GibSingleton().LokalisiereText( "befehl-block-einfügen-fehler" ) );
            Gemeinsam.Logbuch.Fehler.Info( ex, true );
         }

         // This runs after success, a missing file or an exception alike, so the command always
         // ends.
         FühreAusFertig();
      }
   }
}
