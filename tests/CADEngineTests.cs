/*
 * Each test starts from a new database that it sets as the working database. It binds a helper
 * device built over that database to an editor object, and associates that editor with the engine
 * singleton. The test then calls the engine's static element, layer and xrecord functions and
 * checks the outcome by opening the raw database objects through Lies and Modellbereich. The
 * working database and the singleton are static state shared by every test, and the collection
 * attribute makes xUnit run these tests one after another rather than in parallel.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Sollavex.CAD.EngineDWG;
using Sollavex.CAD.EngineDWG.Datei;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Sollavex.CAD.EngineDWG.Layerly;
using Sollavex.CAD.EngineDWG.Xrecordly;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Teigha.GraphicsSystem;
using Xunit;

// The engine's element layer on the stand-in database of stubs/Teigha. The commands and drawing
// modes above it derive from WPF classes (SollavexGemeinsamBasis's console) or need the editor's cursors, which Mono
// cannot load; the editor's graphics stand behind the licence check, so the tests begin behind
// it, with the view set up as CADeditorForm.InitializeGraphics does. The editor control itself is
// associated without running its constructor, which holds the WPF progress bar of the console.
[Collection("CAD")]
public class CADEngineTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so this runs once per test and replaces the
	/// working database every time.
	/// </summary>
	public CADEngineTests()
	{
		var db = new Database(true, true);
		HostApplicationServices.WorkingDatabase = db;
		// GetUninitializedObject leaves every field at its default (null, zero or false); only
		// HelperDevice is filled in afterwards.
		var editor = (CADeditorForm)FormatterServices.GetUninitializedObject(typeof(CADeditorForm));
		editor.HelperDevice = LayoutHelperDevice.SetupActiveLayoutViews(new Device(), new GraphicsInterfaceContextForDbDatabase(db));
		CADengineService.GibSingleton().Assoziiere(ref editor);
	}

	/// <summary>
	/// Opens the object for read without a transaction and casts it, so an id of another type fails
	/// the test with an InvalidCastException.
	/// </summary>
	static T Lies<T>(ObjektID id) where T : DBObject => (T)id.GibObjectID().GetObject(OpenMode.ForRead);

	static List<ObjectId> Modellbereich()
	{
		var db = HostApplicationServices.WorkingDatabase;
		// Lists the ids in the order the block table record enumerates them, which lets callers
		// compare the drawing order as well as the content.
		return ((BlockTableRecord)db.CurrentSpaceId.GetObject(OpenMode.ForRead)).Cast<ObjectId>().ToList();
	}

	/// <summary>
	/// A red line from the origin 10 units along X on the current layer; tests rely on its length
	/// 10 and its end point.
	/// </summary>
	static ObjektID Linie10() => Linie.FügeEin(new Punkt(0, 0, 0), new Punkt(10, 0, 0), Layer.GibAktuellen(), new Farbe(255, 0, 0));

	[Fact]
	public void LinieKreisUndPolylinieWerdenInDenModellbereichGezeichnet()
	{
		var layer = Layer.GibAktuellen();
		var linie = Linie10();
		var kreis = Kreis.FügeEin(new Punkt(5, 5, 0), 2, layer, new Farbe(1));
		var polylinie = Polylinie.FügeEin(new List<Punkt> { new Punkt(0, 0, 0), new Punkt(4, 0, 0), new Punkt(4, 3, 0) }, layer, new Farbe(2));

		// Sequence equality is checked element by element in order, so the model space must hold
		// exactly these three entities, in insertion order.
		Assert.Equal(new[] { linie, kreis, polylinie }.Select(i => i.GibObjectID()), Modellbereich());
		Assert.Equal(10, Lies<Line>(linie).Length, 6);
		Assert.Equal(2, Lies<Circle>(kreis).Radius, 6);
		// Three points give three vertices, and because the first and last points differ the
		// polyline stays open, unlike the case tested further down.
		Assert.Equal(3, Lies<Polyline>(polylinie).NumberOfVertices);
		Assert.False(Lies<Polyline>(polylinie).Closed);
	}

	[Fact]
	public void ElementeWerdenVerschobenKopiertUndGelöscht()
	{
		var linie = Linie10();
		// After the move the line runs from (0,5,0) to (10,5,0), so the copy below must carry the
		// moved end point rather than the original (10,0,0).
		Linie.Verschiebe(linie, new Punkt(0, 5, 0), new Punkt(10, 5, 0));
		Assert.Equal(new Point3d(0, 5, 0), Lies<Line>(linie).StartPoint);

		Objekt.FügeEin(new List<ObjektID> { linie }, out var kopien);
		Assert.Single(kopien);
		Assert.Equal(new Point3d(10, 5, 0), Lies<Line>(kopien[0]).EndPoint);
		// The original line plus its single copy.
		Assert.Equal(2, Modellbereich().Count);

		// Only the original is erased; the copy made from it must survive on its own.
		Objekt.Lösche(new List<ObjektID> { linie });
		Assert.True(Objekt.IstGeloescht(linie));
		Assert.False(Objekt.IstGeloescht(kopien[0]));
	}

	[Fact]
	public void EinNeuerLayerWirdAktuellUndNimmtDieNeuenElementeAuf()
	{
		var layer = Layer.Erzeuge("Bewehrung");
		Layer.SetzeAktuellenLayer(layer);
		Assert.Equal("Bewehrung", Layer.GibName(Layer.GibAktuellen()));
		// Linie10 asks for the current layer, so the new line lands on the layer that was just
		// made current.
		Assert.Equal(layer.GibObjectID(), Lies<Line>(Linie10()).LayerId);
	}

	[Fact]
	public void XrecordsDerZeichnungUndDerElementeWerdenGeschriebenUndGelesen()
	{
		var zeichnung = new XrecordZeichnung();
		zeichnung.SetzeKunde("Muster AG");
		// A fresh XrecordZeichnung reads what the first one wrote, so the test expects the value
		// to be kept in the drawing, not in the object.
		Assert.Equal("Muster AG", new XrecordZeichnung().GibKunde());

		var linie = Linie10();
		var menge = new XrecordMenge();
		menge.SetzeGUID(linie, "{1234}");
		// The same round trip per element: the GUID is bound to the line's id and read back by a
		// new instance.
		Assert.Equal("{1234}", new XrecordMenge().GibGUID(linie));
	}

	[Fact]
	public void FlächenDerZeichnungWerdenAlsSTLExportiert()
	{
		var db = HostApplicationServices.WorkingDatabase;
		using (var tr = db.TransactionManager.StartTransaction())
		{
			var raum = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
			// The fourth corner repeats the first, so the face is one triangle with all four edges
			// visible, placed on the current layer.
			raum.AppendEntity(new Face(new Point3d(0, 0, 0), new Point3d(1, 0, 0), new Point3d(0, 1, 0), new Point3d(0, 0, 0), true, true, true, true) { LayerId = db.Clayer });
			tr.Commit();
		}
		var pfad = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".stl");

		PunktWolkeSTL.SpeichereText(pfad);

		var text = File.ReadAllText(pfad);
		// Trimmed lines starting with "facet" are only the opening lines of facets ("endfacet"
		// does not match), so one triangle gives exactly one.
		Assert.Equal(1, text.Split('\n').Count(z => z.Trim().StartsWith("facet")));
		// Whole coordinates are expected without decimals, so the corner (1,0,0) appears as
		// "vertex 1 0 0".
		Assert.Contains("vertex 1 0 0", text);
	}

	[Fact]
	public void EinePolylinieMitGleichemAnfangUndEndeIstGeschlossen()
	{
		var punkte = new List<Punkt> { new Punkt(0, 0, 0), new Punkt(4, 0, 0), new Punkt(4, 3, 0), new Punkt(0, 0, 0) };
		var polylinie = Lies<Polyline>(Polylinie.FügeEin(punkte, Layer.GibAktuellen(), new Farbe(2)));
		// Four points whose last equals the first are turned into a closed polyline.
		Assert.True(polylinie.Closed);
		// The closing segment comes from Closed; the repeated end point is no vertex of its own.
		Assert.Equal(3, polylinie.NumberOfVertices);
	}

	[Fact]
	public void EinLayernameWirdBereinigtUndEinVorhandenerLayerNichtDoppeltAngelegt()
	{
		// Both ':' and '/' become spaces, so "Achse:1/2" turns into "Achse 1 2".
		var layer = Layer.Erzeuge("Achse:1/2");
		Assert.Equal("Achse 1 2", Layer.GibName(layer));
		// Creating a layer under a name that already exists returns the existing layer's id
		// instead of a second layer.
		Assert.Equal(layer, Layer.Erzeuge("Achse 1 2"));
	}

	[Fact]
	public void ListenDerZeichnungNehmenEinenEintragNurEinmalAufUndLöschenIhnNachAdresse()
	{
		var zeichnung = new XrecordZeichnung();
		zeichnung.FuegeHinzuSchemaVerwendet("Schema A");
		zeichnung.FuegeHinzuSchemaVerwendet("Schema A");
		zeichnung.FuegeHinzuSchemaVerwendet("Schema B");
		// The repeated "Schema A" is ignored and the insertion order is kept.
		Assert.Equal(new[] { "Schema A", "Schema B" }, zeichnung.GibSchemenVerwendet());

		zeichnung.FuegeHinzuObjektGeloescht("4;A1F;");
		zeichnung.FuegeHinzuObjektGeloescht("4;B2E;");
		// The entry is removed by its second field alone ("A1F" out of "4;A1F;"), so "4;B2E;" is
		// the only one left.
		zeichnung.LoescheObjektGeloescht("A1F");
		Assert.Equal(new[] { "4;B2E;" }, zeichnung.GibObjekteGeloescht());
	}

	[Fact]
	public void EinXrecordEintragAusserhalbDerListeOderMitAnderemTypWirdAbgewiesen()
	{
		var basis = new XrecordBasis();
		var linie = Linie10();
		basis.SetzeSchluessel("Test");
		// Gives the line an xrecord under the key "Test" that holds a single text entry, at index
		// 0.
		basis.ErzeugeXrecordMitGrundeinstellungFuerObjekt(linie, new ResultBuffer(new TypedValue((int)DxfCode.Text, "a")));
		var xrecord = new ObjektID();
		Assert.Equal(Teigha.Runtime.ErrorStatus.OK, basis.GibXrecordFuerObjekt(linie, ref xrecord));

		var wert = new TypedValue();
		// Index 1 lies just past the single entry and gives InvalidResBuf, while a negative index
		// gives InvalidInput, so the two cases stay distinguishable.
		Assert.Equal(Teigha.Runtime.ErrorStatus.InvalidResBuf, basis.GibXrecord_Eintrag(xrecord, 1, ref wert));
		Assert.Equal(Teigha.Runtime.ErrorStatus.InvalidInput, basis.GibXrecord_Eintrag(xrecord, -1, ref wert));

		var puffer = new ResultBuffer(new TypedValue((int)DxfCode.Text, "a"));
		// Entry 0 holds text, so writing it as Bool is refused and the buffer keeps its old value
		// "a".
		Assert.Equal(Teigha.Runtime.ErrorStatus.InvalidOpenState, basis.SetzeXrecord_Eintrag(ref puffer, 0, DxfCode.Bool, 1, 0, ""));
		Assert.Equal("a", puffer.AsArray()[0].Value);
	}

	[Fact]
	public void KörperGebenIhrenEinfügepunktZurück()
	{
		var punkt = new Punkt(5, 6, 7);
		Zylinder.GibPunkte(Zylinder.FügeEin(punkt, 2, Layer.GibAktuellen(), new Farbe(1)), out var zylinder, out _);
		Kugel.GibPunkte(Kugel.FügeEin(punkt, 2, Layer.GibAktuellen(), new Farbe(1)), out var kugel, out _);
		Quader.GibPunkte(Quader.FügeEin(punkt, 2, Layer.GibAktuellen(), new Farbe(1)), out var quader, out _);
		// The first out value of each GibPunkte must be the insertion point (5,6,7), compared
		// coordinate by coordinate.
		foreach (var p in new[] { zylinder, kugel, quader })
			Assert.Equal(new[] { 5.0, 6.0, 7.0 }, new[] { p.X, p.Y, p.Z });
	}

	[Fact]
	public void EineFehlendeMengeIstGleichNull()
	{
		Menge menge = null;
		// Comparing a null Menge reference with null must give true for == and false for !=,
		// without throwing.
		Assert.True(menge == null);
		Assert.False(menge != null);
	}
}
