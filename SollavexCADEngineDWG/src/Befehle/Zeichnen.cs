using System.Runtime.CompilerServices;
using Sollavex.Gemeinsam.Basis.Konsole;

namespace Sollavex.CAD.EngineDWG.Befehle
{
    /// <summary>  
    ///  Klasse verwaltet die Unterbefehle von Zeichnen.  
    /// </summary>  
    internal class Zeichnen : BefehlCAD
    {
        #region Konstruktoren (1 von 1)

        /// <summary>  
        ///  Initialisiert eine neue Instanz der Klasse <see cref="Zeichnen"/>.  
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Zeichnen()
        {
            // Must match the name used by Zeichnen_Orthogonal, otherwise the preselection does not
            // apply.
            UnterbefehlVorauswahl = "Zeichnen.Orthogonal";
            RegistriereUnterbefehl(new Zeichnen_Orthogonal());
            RegistriereUnterbefehl(new Zeichnen_MitGitter());
        }

        #endregion Konstruktoren
    }
}
