using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Layerly;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;
using Sollavex.Gemeinsam.Allgemein;

namespace Sollavex.CAD.EngineDWG.Befehle {
   /// <summary>
   /// Aktiviert die Bildeinfügung.
   /// </summary>
   internal class Bild_ : Sollavex.CAD.EngineDWG.Befehle.BefehlCAD {

      /// <summary>
      /// Führt Befehl aus.
      /// </summary>
      /// <remarks>
      /// Nach Ausführung ist der Befehl beendet.
      /// </remarks>
      public override void FühreAus() {

         // Asks for the image path as typed input; the overload taking the value does the work.
         GibAus( Meldung );
         IstWarteAufWerteingabe = true;
         // This overload finishes right away after setting the wait flag.
         FühreAusFertig();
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

         // Selektion NICHT beibehalten
         IstSelektionBehalten = false;

         FühreAusBeginn( false );

         try {

            // The typed value is used as the image path as given; a bad path shows up as an
            // exception caught below.
            Modus.Zeichnen.Bild bild = new Modus.Zeichnen.Bild( wert );
            CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AktiviereModus( bild );
         }
         catch ( System.Exception ex ) {
            GibAus( Gemeinsam.WPF.Sprache.Lokalisierer.GibSingleton().LokalisiereText( "befehl-bild-fehler" ) );
            Gemeinsam.Logbuch.Fehler.Info( ex, true );
         }

         // Always finishes, also after an error.
         FühreAusFertig();
      }
   }
}
