/*
 * Holds the data of one grip on a drawing object: the object, the kind of grip, where it sits, and
 * optional geometry such as an angle, a length and two reference points with their indices. The
 * short constructor sets only object, type and position and leaves the other values at their
 * defaults.
 */
using Sollavex.CAD.EngineDWG.Elemente;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Modus.Griffe
{
    class GriffInfo
    {
        /// <summary>
        /// The values are assigned explicitly, so code that stores them as integers keeps matching
        /// even if the members are reordered.
        /// </summary>
        public enum GriffTyp
        {
            VerschiebenMitte = 0,
            SkalierenUntenLinks = 1,
            SkalierenObenRechts = 2,
            SkalierenObenLinks = 3,
            SkalierenUntenRechts = 4,
            RotierenMitte = 5,
            Dreieck = 6,
            Quadrat = 7,

            Objektgriff = 8,
            ObjektgriffMitte = 9,
        }

        public ObjektID ObjektID { get; set; }
        public GriffInfo.GriffTyp Typ { get; set; }
        public Punkt Position { get; set; }
        public int Index { get; set; }
        public double Länge { get; set; }
        public double Winkel { get; set; }
        public Point3d Punkt1 { get; set; }
        public Point3d Punkt2 { get; set; }
        public int Punkt1Index { get; set; }
        public int Punkt2Index { get; set; }

        public GriffInfo(ObjektID id, GriffInfo.GriffTyp typ, Punkt position)
        {
            ObjektID =id;
            Typ = typ;
            Position = position;
            // Länge is set to 0 explicitly; Index, Winkel and the point fields keep their defaults
            // of 0 and the origin point.
            Länge = 0.0;
        }

        public GriffInfo(ObjektID id, GriffInfo.GriffTyp typ, Punkt position, int index, double winkel, double länge, Point3d punkt1, Point3d punkt2, int punkt1Index, int punkt2Index)
        {
            ObjektID = id;
            Typ = typ;
            Position = position;
            Index = index;
            Winkel = winkel;
            Länge = länge;
            Punkt1 = punkt1;
            Punkt2 = punkt2;
            Punkt1Index = punkt1Index;
            Punkt2Index = punkt2Index;
        }
    }
}
