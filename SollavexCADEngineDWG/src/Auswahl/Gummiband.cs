using Sollavex.CAD.EngineDWG.Modus.Griffe;
using Teigha.Geometry;
using Teigha.GraphicsInterface;

namespace Sollavex.CAD.EngineDWG.Auswahl
{
    /// <summary>
    /// Das Rechteck, das beim Aufziehen einer Auswahl oder eines Zoomfensters vom Startpunkt zur
    /// Maus gezeichnet wird.
    /// </summary>
    internal class Gummiband : DrawableImp
    {
        private readonly Point3d _start;
        private Point3d _ende;

        public Gummiband(Point3d start)
        {
            _start = start;
            _ende = start;
        }

        /// <summary>
        /// Setzt die Ecke gegenüber dem Startpunkt.
        /// </summary>
        public void SetValue(Point3d ende)
        {
            _ende = ende;
        }

        protected override void SubViewportDraw(ViewportDraw vd)
        {
            vd.Geometry.Polygon(new Point3dCollection(new[]
            {
                _start, new Point3d(_ende.X, _start.Y, _start.Z), _ende, new Point3d(_start.X, _ende.Y, _start.Z)
            }));
        }
    }
}
