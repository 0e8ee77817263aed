// Stand-in for Teigha.LayerManager, Teigha.Export_Import and Teigha.DatabaseServices.Filters of
// the Teigha CAD library (not served): the types the project names.
namespace Teigha.LayerManager
{
    public class LayerFilterCollection : System.Collections.Generic.List<object> { }
}

namespace Teigha.DatabaseServices.Filters
{
    public class LayerFilter : DBObject { }
}
