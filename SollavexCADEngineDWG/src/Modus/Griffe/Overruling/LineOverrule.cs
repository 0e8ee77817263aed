using System.Runtime.CompilerServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Sollavex.CAD.EngineDWG.Elemente;

namespace Sollavex.CAD.EngineDWG.Modus.Griffe.Overruling
{
    /// <summary>
    /// Grip overrule for lines: grips 0 and 1 sit at start and end, grip 2 at the midpoint; moving
    /// the midpoint shifts the whole line.
    /// </summary>
    internal class LineOverrule : GripOverrule
    {
        public static LineOverrule overrule = new LineOverrule();

        /// <summary>
        /// Verschiebt die Stretchpoints der Linie
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MoveStretchPointsAt(Entity entity, IntegerCollection indices, Vector3d offset)
        {
            // An empty index list leaves the line unchanged.
            var indexcount = indices.Count;
            if (indexcount > 0)
            {
                var line = (Line)entity;
                // StretchPoint startendpoint
                if (indexcount > 1 || indices[0] == 2)
                {
                    // Several selected grips, or the middle grip, move both ends by the full
                    // offset each, so the whole line shifts by offset.
                    line.StartPoint = line.StartPoint + offset;
                    line.EndPoint = line.EndPoint + offset;
                }
                // Stretchpoint Startpunkt
                else
                {
                    // Any index other than 0, 1 or 2 leaves the line unchanged.
                    if (indices[0] == 0)
                    {
                        line.StartPoint = line.StartPoint + offset;
                    }
                    // Stretchpoint Endpunkt
                    else if (indices[0] == 1)
                    {
                        line.EndPoint = line.EndPoint + offset;
                    }
                }
            }
        }

        /// <summary>
        /// Setzt die Stretchpoints der Linien
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetGripPoints(Entity entity, Point3dCollection gripPoints,
                            IntegerCollection snapModes, IntegerCollection geometryIds)
        {
            // Grips are appended after any points already in the collection, so this line's grips
            // start at this offset and index 2 is the midpoint only when the collection was empty.
            var objectNumber = gripPoints.Count;
            var line = (Line)entity;
            // Gripe an Start- und Endpunkt der Linie
            gripPoints.Add(line.StartPoint);
            // Start and end must be added first because the midpoint is computed from them; start
            // (0,0,0) and end (4,2,0) give (2,1,0).
            gripPoints.Add(line.EndPoint);

            // Mittlerer Griff
            gripPoints.Add(gripPoints[objectNumber] + ((gripPoints[objectNumber + 1] - gripPoints[objectNumber]) / 2));
        }
    }
}
