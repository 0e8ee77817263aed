/*
 * Shows a heading on the ribbon menu; its markup holds only an empty grid, which the constructor
 * loads.
 */
using System.Windows.Controls;

namespace IsokorbKST.View.Steuerelemente
{
    /// <summary>
    /// Ansichttyp, welche auf dem Ribbon-Menü einen Überschrift anzeigt.
    /// </summary>
    public partial class ProgrammInfo : UserControl
    {
        #region Konstruktor

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ProgrammInfo"/>-Klasse.
        /// </summary>
        public ProgrammInfo()
        {
            InitializeComponent();
        }

        #endregion
    }
}
