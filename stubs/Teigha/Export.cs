// Stand-in for Teigha.LayerManager, Teigha.Export_Import and Teigha.DatabaseServices.Filters of
// the Teigha CAD library (not served): the types the project names.
namespace Teigha.LayerManager
{
    public class LayerFilterCollection : System.Collections.Generic.List<LayerFilter> { }

    public class LayerFilter
    {
        public string Name { get; set; } = "";
        public bool IsIdFilter { get; set; }
        public LayerFilterCollection NestedFilters { get; } = new LayerFilterCollection();
    }

    public class LayerFilterTree
    {
        public LayerFilter Root { get; } = new LayerFilter { Name = "All" };
    }
}

namespace Teigha.DatabaseServices.Filters
{
    public class SpatialFilter : DBObject { }
}

namespace Teigha.Export_Import
{
    [System.Flags]
    public enum PDFExportFlags { EmbededTTF = 1, SHXTextAsGeometry = 2, TTFTextAsGeometry = 4, SimpleGeomOptimization = 8, ZoomToExtentsMode = 16, EnableLayers = 32, IncludeOffLayers = 64 }

    public enum PDFExportVersions { PDFv1_0, PDFv1_1, PDFv1_2, PDFv1_3, PDFv1_4, PDFv1_5, PDFv1_6 }

    public class mPDFExportParams : System.IDisposable
    {
        public DatabaseServices.Database Database { get; set; }
        public Runtime.FileStreamBuf OutputStream { get; set; }
        public PDFExportFlags Flags { get; set; }
        public string Title { get; set; }
        public string Author { get; set; }
        public string Subject { get; set; }
        public string Keywords { get; set; }
        public bool UseHLR { get; set; }
        public PDFExportVersions Versions { get; set; }
        public System.Collections.Specialized.StringCollection Layouts { get; set; }
        public GraphicsSystem.PageParamsCollection PageParams { get; set; }
        /// <summary>
        /// The Dispose here does nothing, unlike the Teigha class, which releases the native
        /// export-parameter object it wraps when disposed.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>Der Stand-in rendert nicht: Bild- und PDF-Ausgabe melden, dass sie fehlen.</summary>
    public static class Export_Import
    {
        public static void ExportBitmap(GraphicsSystem.Device gerät, string datei) => throw new Runtime.Exception(Runtime.ErrorStatus.NotImplementedYet, datei);
        public static void ExportPDF(mPDFExportParams parameter) => throw new Runtime.Exception(Runtime.ErrorStatus.NotImplementedYet, "PDF");
    }
}

namespace Teigha.GraphicsSystem
{
    public class PageParams
    {
        public double PaperWidth { get; private set; }
        public double PaperHeight { get; private set; }
        public void setParams(double breite, double höhe) { PaperWidth = breite; PaperHeight = höhe; }
    }

    public class PageParamsCollection : System.Collections.Generic.List<PageParams> { }
}
