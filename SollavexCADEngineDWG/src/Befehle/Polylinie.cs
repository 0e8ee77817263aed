using System.Runtime.CompilerServices;
using Sollavex.Gemeinsam.Basis.Konsole;

namespace Sollavex.CAD.EngineDWG.Befehle
{
    /// <summary>  
    ///  Klasse verwaltet die Unterbefehle von Polylinie.  
    /// </summary>  
    internal class Polylinie : BefehlCAD
    {
        #region Konstruktoren (1 von 1)

        /// <summary>  
        ///  Initialisiert eine neue Instanz der Klasse <see cref="Polylinie"/>.  
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Polylinie()
        {
            // The preselection names the insert subcommand. The string must match its registered
            // name.
            UnterbefehlVorauswahl = "Polylinie.Einfügen";
            // Registered in this order: insert, insert point, delete point.
            RegistriereUnterbefehl(new Polylinie_Einfügen());
            RegistriereUnterbefehl(new Polylinie_Einfügen_Punkt());
            RegistriereUnterbefehl(new Polylinie_Löschen_Punkt());
        }

        #endregion Konstruktoren
    }
}
