/*
 * Draws a filled, partly transparent rectangle as a selection frame, with its color index and
 * transparency read from program settings when it is constructed. The four corners are kept in one
 * collection, which the draw step renders as a polygon in world coordinates.
 */
using Teigha.GraphicsInterface;
using Teigha.Geometry;

using Sollavex.Einstellung.Programm;

namespace Sollavex.CAD.EngineDWG.Modus.Griffe
{
    internal class SelektionsrahmenSchraffur : DrawableImp
    {
        /// <summary>
        /// gruen is used as the color index and transparenz as the transparency byte when drawing.
        /// </summary>
        readonly int rot, gruen, transparenz;

        readonly Point3dCollection pC;

        /// <summary>
        /// All four corners start at the origin, so the frame has no area until its points change.
        /// </summary>
        public SelektionsrahmenSchraffur()
        {
            rot = Einstellungen.Programm.EigenschaftenListe.EigenschaftenInt[Einstellung.Programm.EigenschaftenProgramm.BT.BT_5025_Selektionsrahmen_Griffe_Ganglinie_Farbe_Rot];
            gruen = Einstellungen.Programm.EigenschaftenListe.EigenschaftenInt[Einstellung.Programm.EigenschaftenProgramm.BT.BT_5026_Selektionsrahmen_Griffe_Ganglinie_Farbe_Gruen];
            transparenz = Einstellungen.Programm.EigenschaftenListe.EigenschaftenInt[Einstellung.Programm.EigenschaftenProgramm.BT.BT_5027_Selektionsrahmen_Griffe_Ganglinie_Transparenz];

            Point3dCollection punkte = new Point3dCollection();
            punkte.Add(new Point3d());
            punkte.Add(new Point3d());
            punkte.Add(new Point3d());
            punkte.Add(new Point3d());
            this.pC = punkte;
        }

        /// <summary>
        /// Corners are stored in order around the rectangle: max, (maxX,minY), min, (minX,maxY).
        /// The two side corners get Z 0, while min and max keep their Z. Example: min (0,0) and max
        /// (10,4) give (10,4), (10,0), (0,0), (0,4).
        /// </summary>
        public SelektionsrahmenSchraffur(Point3d minPunkt, Point3d maxPunkt)
        {
            rot = Einstellungen.Programm.EigenschaftenListe.EigenschaftenInt[Einstellung.Programm.EigenschaftenProgramm.BT.BT_5025_Selektionsrahmen_Griffe_Ganglinie_Farbe_Rot];
            gruen = Einstellungen.Programm.EigenschaftenListe.EigenschaftenInt[Einstellung.Programm.EigenschaftenProgramm.BT.BT_5026_Selektionsrahmen_Griffe_Ganglinie_Farbe_Gruen];
            transparenz = Einstellungen.Programm.EigenschaftenListe.EigenschaftenInt[Einstellung.Programm.EigenschaftenProgramm.BT.BT_5027_Selektionsrahmen_Griffe_Ganglinie_Transparenz];

            Point3dCollection punkte = new Point3dCollection();
            punkte.Add(maxPunkt);
            punkte.Add(new Point3d(maxPunkt.X, minPunkt.Y, 0));
            punkte.Add(minPunkt);
            punkte.Add(new Point3d(minPunkt.X, maxPunkt.Y, 0));
            this.pC = punkte;
        }

        /// <summary>
        /// The first stored corner, which is maxPunkt when the two-point constructor is used.
        /// </summary>
        public Point3d BasePoint => pC[0];

        /// <summary>
        /// Replaces only the third corner (the min corner), leaving the two side corners where they
        /// were.
        /// </summary>
        public void SetValue(Point3d pt)
        {
            pC[2] = pt;
        }

        /// <summary>
        /// The setting values are narrowed with casts to short and byte before they are used as
        /// color index and transparency.
        /// </summary>
        protected override int SubSetAttributes(DrawableTraits traits)
        {
            if (traits as SubEntityTraits != null)
            {
                SubEntityTraits pSubEntTraits = traits as SubEntityTraits;
                pSubEntTraits.FillType = FillType.FillAlways;
                pSubEntTraits.TrueColor = new Teigha.Colors.EntityColor(Teigha.Colors.ColorMethod.ByColor, (short)gruen);
                pSubEntTraits.Transparency = new Teigha.Colors.Transparency((byte)transparenz);
            }
            return ((int)(AttributesFlags.DrawableNone));
        }

        /// <summary>
        /// Fill and thickness are set again on every draw; the polygon uses the world-space
        /// corners, unlike the eye-space triangle grip.
        /// </summary>
        protected override void SubViewportDraw(ViewportDraw vd)
        {
            using (vd.Viewport)
            {
                vd.SubEntityTraits.FillType = FillType.FillAlways;
                vd.SubEntityTraits.Thickness = .5;
                vd.Geometry.Polygon(pC);
            }
        }
    }
}
