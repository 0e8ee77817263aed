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
