// Stand-in for the report library Sollavex.Druck (the maker's, not in the project), with only the
// members IsokorbKST calls. A template (XamlData) is a FlowDocument in XAML. For each ReportData:
// - a Run or TextBlock whose Name is a key of ReportDocumentValues shows that value;
// - a Run or TextBlock whose Tag is a text is a label: GetLocKeysList lists these keys, and the
//   label shows the text ReportDocumentLocValues holds for it;
// - a Table whose Name is the name of one of DataTables gets a row for each of its rows;
// - every Image raises ImageProcessing and every Viewbox ViewboxProcessing, so the caller can fill
//   them; an exception there goes to ImageError or ViewboxError, and is thrown on unless handled.
// Relative image paths in the template are read from XamlImagePath. All reports go, page by page,
// into one XPS document in a temporary file.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Xps.Packaging;

namespace Sollavex.Druck.Reports
{
    public class ReportData
    {
        public Dictionary<string, object> ReportDocumentValues { get; } = new Dictionary<string, object>();
        public Dictionary<string, string> ReportDocumentLocValues { get; } = new Dictionary<string, string>();
        public List<DataTable> DataTables { get; } = new List<DataTable>();
    }

    public class ImageEventArgs : EventArgs
    {
        public ReportDocument ReportDocument { get; internal set; }
        public Image Image { get; internal set; }
    }

    public class ImageErrorEventArgs : ImageEventArgs
    {
        public Exception Exception { get; internal set; }
        public bool Handled { get; set; }
    }

    public class ViewboxEventArgs : EventArgs
    {
        public ReportDocument ReportDocument { get; internal set; }
        public Viewbox Viewbox { get; internal set; }
    }

    public class ViewboxErrorEventArgs : ViewboxEventArgs
    {
        public Exception Exception { get; internal set; }
        public bool Handled { get; set; }
    }

    public class ReportDocument
    {
        public string XamlData { get; set; }
        public string XamlImagePath { get; set; }
        public ReportData CurrentData { get; private set; }

        public event EventHandler<ImageEventArgs> ImageProcessing;
        public event EventHandler<ImageErrorEventArgs> ImageError;
        public event EventHandler<ViewboxEventArgs> ViewboxProcessing;
        public event EventHandler<ViewboxErrorEventArgs> ViewboxError;

        public List<string> GetLocKeysList()
        {
            return Elemente(LadeVorlage()).Select(Beschriftung).Where(tag => tag != null).ToList();
        }

        public XpsDocument CreateXpsDocument(ReportData data) => CreateXpsDocument(new List<ReportData> { data });

        public XpsDocument CreateXpsDocument(IEnumerable<ReportData> daten)
        {
            var pfad = Path.GetTempFileName();
            using (var xps = new XpsDocument(pfad, FileAccess.ReadWrite))
            {
                var sammler = XpsDocument.CreateXpsDocumentWriter(xps).CreateVisualsCollator();
                sammler.BeginBatchWrite();
                foreach (var data in daten)
                {
                    CurrentData = data;
                    var paginator = ((IDocumentPaginatorSource)Fülle(LadeVorlage(), data)).DocumentPaginator;
                    paginator.ComputePageCount();
                    for (int seite = 0; seite < paginator.PageCount; seite++)
                        sammler.Write(paginator.GetPage(seite).Visual);
                }
                sammler.EndBatchWrite();
            }
            return new XpsDocument(pfad, FileAccess.Read);
        }

        private FlowDocument LadeVorlage()
        {
            var kontext = new ParserContext();
            if (!string.IsNullOrEmpty(XamlImagePath))
                kontext.BaseUri = new Uri(Path.GetFullPath(XamlImagePath).TrimEnd('\\', '/') + Path.DirectorySeparatorChar);
            var dokument = (FlowDocument)XamlReader.Parse(XamlData, kontext);
            if (double.IsNaN(dokument.PageWidth)) { dokument.PageWidth = 793.7; dokument.PageHeight = 1122.5; }
            dokument.ColumnWidth = double.PositiveInfinity;
            return dokument;
        }

        private FlowDocument Fülle(FlowDocument dokument, ReportData data)
        {
            foreach (var element in Elemente(dokument).ToList())
            {
                var name = (element as FrameworkElement)?.Name ?? (element as FrameworkContentElement)?.Name;
                var beschriftung = Beschriftung(element);
                if (beschriftung != null && data.ReportDocumentLocValues.TryGetValue(beschriftung, out var text))
                    SetzeText(element, text);
                else if (!string.IsNullOrEmpty(name) && data.ReportDocumentValues.TryGetValue(name, out var wert))
                    SetzeText(element, wert?.ToString() ?? "");

                if (element is Table tabelle && data.DataTables.FirstOrDefault(t => t.TableName == tabelle.Name) is DataTable daten)
                {
                    var zeilen = new TableRowGroup();
                    foreach (DataRow zeile in daten.Rows)
                    {
                        var tabellenZeile = new TableRow();
                        foreach (var zelle in zeile.ItemArray)
                            tabellenZeile.Cells.Add(new TableCell(new Paragraph(new Run(zelle?.ToString() ?? ""))));
                        zeilen.Rows.Add(tabellenZeile);
                    }
                    tabelle.RowGroups.Add(zeilen);
                }
                else if (element is Image bild)
                {
                    try { ImageProcessing?.Invoke(this, new ImageEventArgs { ReportDocument = this, Image = bild }); }
                    catch (Exception ex)
                    {
                        var args = new ImageErrorEventArgs { ReportDocument = this, Image = bild, Exception = ex };
                        ImageError?.Invoke(this, args);
                        if (!args.Handled) throw;
                    }
                }
                else if (element is Viewbox viewbox)
                {
                    try { ViewboxProcessing?.Invoke(this, new ViewboxEventArgs { ReportDocument = this, Viewbox = viewbox }); }
                    catch (Exception ex)
                    {
                        var args = new ViewboxErrorEventArgs { ReportDocument = this, Viewbox = viewbox, Exception = ex };
                        ViewboxError?.Invoke(this, args);
                        if (!args.Handled) throw;
                    }
                }
            }
            return dokument;
        }

        private static string Beschriftung(object element) =>
            (element as Run)?.Tag as string ?? (element as TextBlock)?.Tag as string;

        private static void SetzeText(object element, string text)
        {
            if (element is Run run) run.Text = text;
            else if (element is TextBlock textBlock) textBlock.Text = text;
        }

        private static IEnumerable<object> Elemente(object wurzel)
        {
            yield return wurzel;
            if (wurzel is DependencyObject knoten)
                foreach (var kind in LogicalTreeHelper.GetChildren(knoten))
                    foreach (var element in Elemente(kind))
                        yield return element;
        }
    }
}
