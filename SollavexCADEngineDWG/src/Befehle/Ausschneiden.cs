using System.Runtime.CompilerServices;

namespace Sollavex.CAD.EngineDWG.Befehle
{
    /// <summary>  
    ///  Klasse definiert den Befehl "Elemente ausschneiden".  
    /// </summary>  
    internal class Ausschneiden : BefehlCAD
    {
        #region Konstruktoren (1 von 1)

        /// <summary>  
        ///  Initialisiert eine neue Instanz der Klasse <see cref="Ausschneiden"/>.  
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Ausschneiden()
        {
        }

        #endregion Konstruktoren

        #region Öffentliche Methoden (1 von 1)

        /// <summary>  
        /// Führt den Befehl aus. 
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void FühreAus()
        {
            // The undo mark is set before cutting, so the cut can be undone.
            FühreAusBeginn(false);
            // The cut works on the editor's current selection, which the begin call keeps because
            // the default selection flag is true.
            CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.Selektieren.ElementeSchneideAus();
            FühreAusFertig();
        }

        #endregion Öffentliche Methoden
    }
}
