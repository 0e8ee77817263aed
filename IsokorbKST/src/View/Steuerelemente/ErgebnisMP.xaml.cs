using ActiproSoftware.Windows.Controls.DataGrid;
using Sollavex.Textformat.WPF;
using IsokorbKST.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace IsokorbKST.View.Steuerelemente
{
    /// <summary>
    /// Interaction logic for ErgebnisMP.xaml
    /// </summary>
    public partial class ErgebnisMP : UserControl
    {
        public ErgebnisMP()
        {
            InitializeComponent();
        }

        void ErgebnisDataGrid_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "ID" || e.PropertyName == "Index")
            {
                e.Cancel = true;
            }
            // This check is separate from the one above, so styling depends only on whether the
            // name contains "Bauteil".
            if (e.PropertyName.Contains("Bauteil")) //erfasste Spaltenüberschrift löschen, wenn nicht ohnehin ausgeblendet
            {
                    DataGridBoundColumn col = e.Column as DataGridBoundColumn;
                    if (col != null)
                    {
                        // Replace removes every occurrence, so a name such as "Bauteil 1" becomes
                        // " 1" with its leading space kept.
                        col.Header = e.PropertyName.Replace("Bauteil", string.Empty);
                        Style cellStyle = this.Ergebnis1.FindResource("TargetUpdatedCellStyle") as Style;
                        col.ElementStyle = cellStyle;
                    }
            }
        }

        void ErgebnisDataGrid_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            TextBlock sourceTextBox = e.TargetObject as TextBlock;
            if (sourceTextBox != null)
            {
                HTMLformat.WriteIntoTextBlock(sourceTextBox, sourceTextBox.Text);
            }            
        }

    }
}
