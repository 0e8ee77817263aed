using Sollavex.Gemeinsam.Basis.Konsole;

namespace Sollavex.CAD.EngineDWG.Befehle {
   /// <summary>
   /// Unterbefehle für Layerbefehle.
   /// </summary>
   internal class Layer_ : Sollavex.CAD.EngineDWG.Befehle.BefehlCAD {
      
      /// <summary>
      /// Konstruktur.
      /// </summary>
      public Layer_() {
         
         // Layer löschen
         RegistriereUnterbefehl(new Layer_Löschen());

         // Layerliste anzeigen
         RegistriereUnterbefehl(new Layer_Anzeigen());
      }
   }
}
