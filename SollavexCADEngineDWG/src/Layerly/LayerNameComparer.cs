using System.Collections.Generic;

namespace Sollavex.CAD.EngineDWG.Layerly
{
    /// <summary>
    /// LayerNameComparer ... sortiert die Layer nach ihren Namen
    /// </summary>
    internal class LayerNameComparer : IComparer<LayerElement>
    {
        /// <summary>
        /// ctor .... erstellt einen neuen Standardkomparer
        /// </summary>
        public LayerNameComparer()
        {
        }

        /// <summary>
        /// Compare ... vergleicht zwei Layer miteinander
        /// </summary>
        /// <param name="y">erster Layer</param>
        /// <param name="x">zweiter Layer</param>
        public int Compare(LayerElement y, LayerElement x)
        {
            // The first argument's name is compared with the second's, so layers sort ascending by
            // culture-sensitive string order. Equal names give 0. When exactly one layer is null
            // the result is 0, and when both are null it is 1.
            var iReturn = 1;
            if (x != null && y == null)
                iReturn = 0;
            else if (x == null && y != null)
                iReturn = 0;
            else if (x != null && y != null)
                iReturn = x.Name.Equals(y.Name) == true ? x.Name.CompareTo(y.Name) : y.Name.CompareTo(x.Name);
            return iReturn;
        }
    }
}
