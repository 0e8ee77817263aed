using Sollavex.Gemeinsam.Basis.Konsole;

namespace Sollavex.CAD.EngineDWG.Befehle {

   /// <summary>
   /// Behandelt Blockbefehle.
   /// 
   /// Block einfügen: 
   ///     -> _BLOCK _EINFÜGEN
   /// 
   /// Datei einfügen: 
   ///     -> _BLOCK _EINFÜGEN _DATEI
   ///    
   /// Neuen Block erstellen:
   ///     -> _BLOCK _ERSTELLEN
   ///     
   /// Block sprengen: 
   ///     -> _BLOCK _SPRENGEN
   /// </summary>
   internal class Block_ : BefehlCAD {

      /// <summary>
      /// Konstruktor
      /// </summary>
      public Block_() {

         // Unterbefehl gewählt
         UnterbefehlVorauswahl = "_EINFÜGEN";

         // Unterbefehle anlegen und registrieren
         RegistriereUnterbefehl( new Block_Einfügen_() );
         // Each subcommand is registered once here; the default subcommand set above selects block
         // insertion when no subcommand is given.
         RegistriereUnterbefehl( new Block_Einfügen_Datei() );
         RegistriereUnterbefehl( new Block_Erstellen_() );
         // Exploding takes its blocks from the current selection, not from a typed value.
         RegistriereUnterbefehl( new Block_Sprengen_() );
      }
   }
}
