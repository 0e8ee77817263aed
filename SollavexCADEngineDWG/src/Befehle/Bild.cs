using System;
using System.IO;
using System.Windows.Forms;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Layerly;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;
using Sollavex.Gemeinsam.Allgemein;
using Sollavex.Gemeinsam.Logbuch;
using Sollavex.Gemeinsam.WPF.Sprache;

namespace Sollavex.CAD.EngineDWG.Befehle {
   /// <summary>
   /// Aktiviert die Bildeinfügung.
   /// 
   /// Zu unterstützende Dateiformate sind:
   /// - PNG: Portable Network Graphics
   /// - JPG: standardisiertes Dateiformat zur verlustbehafteten Komprimierung von Bildern
   /// - JPEG: standardisiertes Dateiformat zur verlustbehafteten Komprimierung von Bildern
   /// - BMP: Windows-Bitmap-Datei
   /// - GIF: Graphics Interchange Format
   /// - TIF: Tagged Image File Format
   /// - ICO: Bildformat für Windows-Icons
   /// - EMF: Metadatei
   /// - WMF: Metadatei
   /// </summary>
   internal class Bild : Sollavex.CAD.EngineDWG.Befehle.BefehlCAD {
      private const string BildAltDatentypenFilter = "Bilder (*.png;*.jpg;*.jpeg;*.bmp;*.tif)|*.png;*.jpg;*.jpeg;*.bmp;*.tif|Alle Dateien (*.*)|*.*";


      /// <summary>
      /// Führt Befehl aus.
      /// </summary>
      /// <remarks>
      /// Nach Ausführung ist der Befehl beendet.
      /// </remarks>
      public override void FühreAus() {

         // Selektion NICHT beibehalten
         IstSelektionBehalten = false;

         // The selection flag is set before this call, so the start already sees that the
         // selection is to be dropped.
         FühreAusBeginn( false );

         try {
            // The file name is proposed from the current drawing's name without its extension;
            // CheckFileExists keeps nonexistent paths out.
            using ( var zuÖffnen = new OpenFileDialog {
               FileName = Path.GetFileNameWithoutExtension( Zeichnung.DateiPfadUndName ),
               Filter = BildAltDatentypenFilter,
               FilterIndex = 1,
               DefaultExt = ".png",
               AddExtension = true,
               CheckFileExists = true
            } ) {

            // Cancelling the dialog leaves the editor mode unchanged and the command simply
            // finishes.
            if ( DialogResult.OK == zuÖffnen.ShowDialog() ) {
               Modus.Zeichnen.Bild bild = new Modus.Zeichnen.Bild(zuÖffnen.FileName );
               CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AktiviereModus( bild );
            }
            }
         }
         catch ( Exception ex ) {
            // Both the dialog and the image mode construction sit in this try, so a bad file shows
            // the localized image error instead of leaving the command open.
            GibAus( Lokalisierer.GibSingleton().LokalisiereText( "befehl-bild-fehler" ) );
            Fehler.Info( ex, true );
         }

         // Finishes directly rather than waiting for CAD input, although an image mode may have
         // just been activated.
         FühreAusFertig();
      }
   }
}
