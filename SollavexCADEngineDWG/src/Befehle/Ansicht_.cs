using System.Runtime.CompilerServices;
using Sollavex.Gemeinsam.Basis.Konsole;

namespace Sollavex.CAD.EngineDWG.Befehle
{
    /// <summary>  
    ///  Klasse verwaltet die Unterbefehle der Ansicht.  
    /// </summary>  
    internal class Ansicht_ : BefehlCAD
    {
        #region Konstruktoren (1 von 1)

        /// <summary>  
        ///  Initialisiert eine neue Instanz der Klasse <see cref="Ansicht_"/>.  
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Ansicht_()
        {
            // The front view is the preselected subcommand. The string must match the name under
            // which Ansicht_Vorn registers.
            UnterbefehlVorauswahl = "Ansicht.Frontansicht";
            // Registration order is the order the subcommands are offered in.
            RegistriereUnterbefehl(new Ansicht_Vorn());
            RegistriereUnterbefehl(new Ansicht_Hinten());
            RegistriereUnterbefehl(new Ansicht_Links());
            RegistriereUnterbefehl(new Ansicht_Rechts());
            RegistriereUnterbefehl(new Ansicht_Unten());
            RegistriereUnterbefehl(new Ansicht_Oben());
        }

        #endregion Konstruktoren
    }
}
