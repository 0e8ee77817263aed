/*
 * Models STL meshes as facets of vertices and converts them from and to the ASCII and binary STL
 * forms. Read buffers the whole stream and checks its first 512 bytes to pick a parser; both
 * parsers build Facet lists that go into a new STLDocument. WriteText and WriteBinary walk Facets
 * in order and take each normal from GibNormale, so a facet without a stored normal gets one
 * computed from its corners. Both writers flush but do not dispose their writer, which leaves the
 * caller's stream open.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Teigha.Geometry;

namespace Sollavex.CAD.Format.STL
{
    /// <summary>
    /// Ein Eckpunkt einer Facette.
    /// </summary>
    public class Vertex
    {
        public Vertex(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public Point3d Punkt => new Point3d(X, Y, Z);
    }

    /// <summary>
    /// Ein Dreieck der Oberfläche mit seiner Normalen.
    /// </summary>
    public class Facet
    {
        public Vertex Normal { get; set; }
        public List<Vertex> Vertices { get; } = new List<Vertex>();

        /// <summary>
        /// Die gesetzte Normale, sonst die aus den ersten drei Eckpunkten nach der Rechte-Hand-Regel.
        /// </summary>
        internal Vector3d GibNormale()
        {
            if (Normal != null)
                return new Vector3d(Normal.X, Normal.Y, Normal.Z);
            // Cross product of the two edges from corner 0: for corners (0,0,0), (1,0,0), (0,1,0)
            // it is (1,0,0)×(0,1,0) = (0,0,1). At least three vertices are required.
            var n = (Vertices[1].Punkt - Vertices[0].Punkt).CrossProduct(Vertices[2].Punkt - Vertices[0].Punkt);
            // A degenerate triangle with collinear corners yields a zero vector, which is returned
            // as it is instead of being normalized.
            return n.IsZeroLength() ? n : n.GetNormal();
        }
    }

    /// <summary>
    /// Eine STL-Datei: ein Name und die Facetten. Gelesen und geschrieben wird die Text- und die
    /// Binärform.
    /// </summary>
    public class STLDocument
    {
        public STLDocument(string name, IEnumerable<Facet> facets)
        {
            // A null name becomes empty. ToList copies the facet sequence, so later changes to the
            // source sequence do not affect Facets.
            Name = name ?? "";
            Facets = facets.ToList();
        }

        public string Name { get; }
        public List<Facet> Facets { get; }

        /// <summary>
        /// Liest die Textform, wenn die Datei mit "solid" beginnt und ein "facet" folgt, sonst die
        /// Binärform (80 Byte Kopf, Anzahl, je Facette 12 Floats und 2 Byte Attribut).
        /// </summary>
        public static STLDocument Read(Stream stream)
        {
            var bytes = new MemoryStream();
            stream.CopyTo(bytes);
            var daten = bytes.ToArray();
            // Only the first 512 bytes are checked. Text form needs "solid" at its start and
            // "facet" within that window; anything else is parsed as binary.
            var anfang = Encoding.ASCII.GetString(daten, 0, System.Math.Min(daten.Length, 512));
            if (anfang.TrimStart().StartsWith("solid") && anfang.Contains("facet"))
                return LeseText(Encoding.ASCII.GetString(daten));
            var leser = new BinaryReader(new MemoryStream(daten));
            // The 80-byte header, stripped of trailing zero bytes and spaces, becomes the name.
            var name = Encoding.ASCII.GetString(leser.ReadBytes(80)).TrimEnd('\0', ' ');
            var anzahl = leser.ReadUInt32();
            var facets = new List<Facet>();
            // Each record is 50 bytes: the normal, three corners, then the attribute word, which
            // is read and discarded.
            for (int i = 0; i < anzahl; i++)
            {
                var facet = new Facet { Normal = LeseVertex(leser) };
                for (int j = 0; j < 3; j++)
                    facet.Vertices.Add(LeseVertex(leser));
                leser.ReadUInt16();
                facets.Add(facet);
            }
            return new STLDocument(name, facets);
        }

        private static Vertex LeseVertex(BinaryReader leser) => new Vertex(leser.ReadSingle(), leser.ReadSingle(), leser.ReadSingle());

        private static STLDocument LeseText(string text)
        {
            // Splitting on '\n' and then trimming also removes '\r', so both line endings work.
            // Blank lines are dropped.
            var zeilen = text.Split('\n').Select(z => z.Trim()).Where(z => z.Length > 0).ToList();
            // Drops the 5 characters of "solid": "solid teil" gives "teil", and a bare "solid"
            // gives an empty name.
            var name = zeilen[0].Length > 5 ? zeilen[0].Substring(5).Trim() : "";
            var facets = new List<Facet>();
            Facet facet = null;
            foreach (var teile in zeilen.Select(z => z.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries)))
            {
                // In "facet normal x y z" the numbers start at index 2, and in "vertex x y z" at
                // index 1. Each vertex attaches to the latest facet, and loop, end and solid lines
                // are skipped.
                if (teile[0] == "facet")
                    facets.Add(facet = new Facet { Normal = Zahlen(teile, 2) });
                else if (teile[0] == "vertex" && facet != null)
                    facet.Vertices.Add(Zahlen(teile, 1));
            }
            return new STLDocument(name, facets);
        }

        /// <summary>
        /// Parses with the invariant culture, so a decimal point is expected whatever the system
        /// settings are.
        /// </summary>
        private static Vertex Zahlen(string[] teile, int ab) =>
            new Vertex(double.Parse(teile[ab], CultureInfo.InvariantCulture), double.Parse(teile[ab + 1], CultureInfo.InvariantCulture), double.Parse(teile[ab + 2], CultureInfo.InvariantCulture));

        public void WriteText(Stream stream)
        {
            var schreiber = new StreamWriter(stream, Encoding.ASCII);
            schreiber.WriteLine("solid " + Name);
            foreach (var facet in Facets)
            {
                var n = facet.GibNormale();
                schreiber.WriteLine(string.Format(CultureInfo.InvariantCulture, "  facet normal {0} {1} {2}", n.X, n.Y, n.Z));
                schreiber.WriteLine("    outer loop");
                foreach (var v in facet.Vertices)
                    schreiber.WriteLine(string.Format(CultureInfo.InvariantCulture, "      vertex {0} {1} {2}", v.X, v.Y, v.Z));
                schreiber.WriteLine("    endloop");
                schreiber.WriteLine("  endfacet");
            }
            schreiber.WriteLine("endsolid " + Name);
            schreiber.Flush();
        }

        public void WriteBinary(Stream stream)
        {
            var schreiber = new BinaryWriter(stream);
            var kopf = new byte[80];
            var name = Encoding.ASCII.GetBytes(Name);
            // Names longer than 80 bytes are cut, and shorter ones leave the rest of the header
            // zero.
            System.Array.Copy(name, kopf, System.Math.Min(name.Length, 80));
            schreiber.Write(kopf);
            schreiber.Write((uint)Facets.Count);
            foreach (var facet in Facets)
            {
                var n = facet.GibNormale();
                schreiber.Write((float)n.X);
                schreiber.Write((float)n.Y);
                schreiber.Write((float)n.Z);
                // Only the first three corners are written, which keeps the fixed 50-byte record.
                foreach (var v in facet.Vertices.Take(3))
                {
                    schreiber.Write((float)v.X);
                    schreiber.Write((float)v.Y);
                    schreiber.Write((float)v.Z);
                }
                schreiber.Write((ushort)0);
            }
            schreiber.Flush();
        }
    }
}
