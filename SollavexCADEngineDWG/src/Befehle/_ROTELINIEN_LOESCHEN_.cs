using Sollavex.CAD.EngineDWG.Elemente;

namespace Sollavex.CAD.EngineDWG.Befehle {

   /// <summary>
   /// Löscht alle roten Hilfslinien.
   /// </summary>
   internal class RoteLinienLöschen : BefehlCAD {
      /// <summary>
      /// Führt Befehl aus.
      /// </summary>
      /// <remarks>
      /// Nach Ausführung ist der Befehl beendet.
      /// </remarks>
      public override void FühreAus() {

         // Selektion NICHT beibehalten
         IstSelektionBehalten = false;

         FühreAusBeginn( false );

         // Aktiven Modus deaktivieren
         CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.DeaktiviereAktivenModus();

         // The list of red lines is taken before the selection is cleared and before any deletion
         // starts.
         var roteLinien = Objekt.Gib( Objekt.geometrieRot );

         // Clearing the selection before deleting keeps deleted red lines out of the selection.
         CADengineService.GibSingleton().CADeditorForm.Selektion.Lösche();

         // Lösche alle roten Linien
         foreach ( var r in roteLinien ) {
            Objekt.Lösche( r );
         }

         // Aktualisiere Zeichnung
         Zeichnung.AktualisiereMinimal();

         // With no red lines the loop does nothing, yet the refresh and the finishing call still
         // run.
         FühreAusFertig();
      }
   }
}
