// Stand-in for ActiproSoftware.DataGrid.Contrib.Wpf (not served): plain types that let the project's code build.

namespace ActiproSoftware.Windows.Controls.DataGrid
{
    public class ThemedDataGrid : System.Windows.Controls.DataGrid { }
}
