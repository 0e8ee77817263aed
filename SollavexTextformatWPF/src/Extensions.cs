/*
 * Helpers for ThemedDataGrid and DockSite/SplitContainer. For the grid, they locate realized rows,
 * cells and column headers and render tag markup into them through HTMLformat.WriteIntoTextBlock.
 * For docking, they save and load a DockSite layout as a string and rescale SplitContainer slots.
 * GetGridCell builds on GetGridRow, and every header or cell lookup goes through the depth-first
 * GetVisualChild search. When a container is not yet realized, the grid is scrolled so it gets
 * generated, and the lookup is then tried once more.
 */
namespace Sollavex.Textformat.WPF
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using ActiproSoftware.Windows;
    using ActiproSoftware.Windows.Controls.DataGrid;
    using ActiproSoftware.Windows.Controls.Docking;
    using ActiproSoftware.Windows.Controls.Docking.Serialization;
    using Sollavex.Textformat.WPF.Properties;

    public static class Extensions
    {
        public static object Get { get; private set; }

        /// <summary>
        /// Returns the row container at rowindex, or null if it still can't be generated. A
        /// virtualized grid may have no container for an off-screen row, so the layout is updated
        /// and the item is scrolled into view before a second lookup. rowindex must be a valid
        /// index into Items, since Items[rowindex] is read on that path.
        /// </summary>
        public static DataGridRow GetGridRow(this ThemedDataGrid grid, int rowindex)
        {
            DataGridRow row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(rowindex);
            if (row == null)
            {
                grid.UpdateLayout();
                grid.ScrollIntoView(grid.Items[rowindex]);
                row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(rowindex);
            }
            return row;
        }
        public static DataGridCell GetGridCell(this ThemedDataGrid grid, int rowindex, int colindex)
        {
            System.Windows.Controls.DataGridRow datagridrow = grid.GetGridRow(rowindex);
            if (datagridrow != null)
            {
                // The cell generator lives on the row's cells presenter, found by depth-first
                // search of the row's visual tree. A row without a realized presenter gets its
                // template applied before a second search; if none is found, null is returned.
                System.Windows.Controls.Primitives.DataGridCellsPresenter presenter = GetVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(datagridrow); 
                if (presenter == null)
                {
                    datagridrow.ApplyTemplate();
                    presenter = GetVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(datagridrow);
                }
                if (presenter == null)
                {
                    return null;
                }
                System.Windows.Controls.DataGridCell cell = (System.Windows.Controls.DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(colindex);
                // Cells can also be virtualized along the columns, so the row and column are
                // scrolled into view and the presenter is asked once more. A null return is still
                // possible.
                if (cell == null)
                {
                    grid.ScrollIntoView(datagridrow.Item, grid.Columns[colindex]);
                    cell = (System.Windows.Controls.DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(colindex);
                }
                return cell;
            }
            return null;
        }
        /// <summary>
        /// Reads the cell's current TextBlock text as markup and re-renders it into the same
        /// TextBlock. The string is taken before WriteIntoTextBlock clears Text, so the content
        /// survives.
        /// </summary>
        public static void FormatiereGridCell(this ThemedDataGrid grid,
            int rowindex, int colindex)
        {
            DataGridCell cell = grid.GetGridCell(rowindex, colindex);
            if (cell != null)
            {
                TextBlock tb = cell.Content as TextBlock;
                HTMLformat.WriteIntoTextBlock(tb, tb.Text);
            }
        }
        /// <summary>
        /// Replaces the header's content with a formatted TextBlock. Nothing happens if the header
        /// presenter or the header at colindex isn't realized in the visual tree.
        /// </summary>
        public static void SetGridColumnHeader(this ThemedDataGrid grid,
            int colindex, string HTMLtext)
        {
            System.Windows.Controls.Primitives.DataGridColumnHeadersPresenter presenter = GetVisualChild<System.Windows.Controls.Primitives.DataGridColumnHeadersPresenter>(grid);
            if (presenter != null)
            {
                System.Windows.Controls.Primitives.DataGridColumnHeader col = presenter.ItemContainerGenerator.ContainerFromIndex(colindex) as System.Windows.Controls.Primitives.DataGridColumnHeader;
                if (col != null)
                {
                    TextBlock tb = new TextBlock();
                    // Copying the header's font size makes the sub- and superscript sizes in
                    // WriteIntoTextBlock scale from it.
                    tb.FontSize = col.FontSize;
                    HTMLformat.WriteIntoTextBlock(tb, HTMLtext);
                    col.Content = tb;
                }
            }
        }
        public static string SaveLayoutToXmlString(this DockSite dockPage)
        {
            DockSiteLayoutSerializer dslser = new DockSiteLayoutSerializer();
            // Each of the three behaviors is set to its enum's default value.
            // LoadLayoutFromXmlString sets the same three values.
            dslser.DocumentWindowDeserializationBehavior = default(DockingWindowDeserializationBehavior);
            dslser.SerializationBehavior = default(DockSiteSerializationBehavior);
            dslser.ToolWindowDeserializationBehavior = default(DockingWindowDeserializationBehavior);
            return dslser.SaveToString(dockPage);
        }
        public static void LoadLayoutFromXmlString(this DockSite dockPage, string xmlLayout)
        {
            var serializer = new DockSiteLayoutSerializer();
            serializer.DocumentWindowDeserializationBehavior = default(DockingWindowDeserializationBehavior);
            serializer.SerializationBehavior = default(DockSiteSerializationBehavior);
            serializer.ToolWindowDeserializationBehavior = default(DockingWindowDeserializationBehavior);
            // A null or empty string loads nothing and leaves the current layout in place.
            if (!String.IsNullOrEmpty(xmlLayout))
            {
                serializer.LoadFromString(xmlLayout, dockPage);
            }
        }
        /// <summary>
        /// Acts only when the DockSite's direct child is a SplitContainer; any other child is
        /// ignored.
        /// </summary>
        public static void RefreshSlotsSizesAllSplitContainer(this DockSite DockPage)
        {
            SplitContainer splitcon = DockPage.Child as SplitContainer;
            if (splitcon != null)
            {
                splitcon.RefreshSlotsSizesForAllSplitChildren();
            }
        }
        /// <summary>
        /// Turns the children's current sizes along the split axis into fractions that sum to 1 and
        /// passes them to ResizeSlots. Example, horizontal with widths 200, 0 and 300: the 0
        /// becomes 1e-16, the sum is about 500, and the ratios are 0.4, about 2e-19 and 0.6.
        /// </summary>
        public static void RefreshSlotsSizes(this SplitContainer split)
        {
            int i = -1;
            double sumsize = 0.0d;
            double[] slotsize = new double[split.Children.Count];
            foreach (FrameworkElement fe in split.Children)
            {
                i++;
                if (split.Orientation == System.Windows.Controls.Orientation.Horizontal)
                {
                    slotsize[i] = fe.ActualWidth;
                }
                else
                {
                    slotsize[i] = fe.ActualHeight;
                }
                // A zero-sized child gets a tiny positive size, so its ratio stays above zero.
                if (slotsize[i] == 0d)
                {
                    slotsize[i] = 1e-16;
                }
                sumsize += slotsize[i];
            }
            // Any child adds a positive amount, so the sum is 0 only when there are no children,
            // and then ResizeSlots is skipped.
            if (sumsize > 0)
            {
                for (int j = 0; j < slotsize.Length; j++)
                {
                    slotsize[j] = slotsize[j] / sumsize;
                }
                split.ResizeSlots(slotsize);
            }
        }
        /// <summary>
        /// Post-order walk: nested SplitContainers are rescaled before their parent, and children
        /// of other types are skipped.
        /// </summary>
        public static void RefreshSlotsSizesForAllSplitChildren(this SplitContainer splitCont)
        {
            foreach (FrameworkElement fe in splitCont.Children)
            {
                SplitContainer chilѕplit = fe as SplitContainer;
                if (chilѕplit != null)
                {
                    chilѕplit.RefreshSlotsSizesForAllSplitChildren();
                }
            }
            splitCont.RefreshSlotsSizes();
        }
        /// <summary>
        /// Depth-first search of the subtree below parent; parent itself is not tested. Each
        /// child's whole subtree is searched before the next sibling, so the first match in that
        /// order is returned, or null if there is none.
        /// </summary>
        private static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                Visual visual = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = visual as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(visual);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }
    }
}
