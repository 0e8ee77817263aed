/*
 * Writes small xlsx workbooks with the Open XML SDK and reads them back through XmlTools. The
 * tests cover cell values from shared strings, numbers and booleans, looking up a sheet by name
 * with and without a fallback name, and opening a workbook that has no shared-string part.
 */
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Ixlavio.Common.OpenXmlTools;
using Xunit;

public class OpenXmlToolsTests
{
	// A sheet "Daten" with a shared-string cell and a number cell.
	static string ErzeugeMappe()
	{
		// XmlTools opens a file only by a path with a backslash; MONO_IOMAP maps it to a folder.
		var ordner = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
		var pfad = ordner + "\\mappe.xlsx";
		using (var dok = SpreadsheetDocument.Create(pfad, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
		{
			var mappe = dok.AddWorkbookPart();
			mappe.Workbook = new Workbook();
			var strings = mappe.AddNewPart<SharedStringTablePart>();
			// Shared-string indices: 0 is Profil, 1 is true, 2 is 0; the cells below refer to them
			// by these indices.
			strings.SharedStringTable = new SharedStringTable(new SharedStringItem(new Text("Profil")), new SharedStringItem(new Text("true")), new SharedStringItem(new Text("0")));
			var blatt = mappe.AddNewPart<WorksheetPart>();
			// A cell without a DataType holds its number directly; the other cells hold an index
			// into the shared strings.
			var zeile = new Row(new Cell { CellValue = new CellValue("0"), DataType = CellValues.SharedString },
				new Cell { CellValue = new CellValue("1.5") },
				new Cell { CellValue = new CellValue("1"), DataType = CellValues.SharedString },
				new Cell { CellValue = new CellValue("2"), DataType = CellValues.SharedString });
			blatt.Worksheet = new Worksheet(new SheetData(zeile));
			// The Sheet entry gives the sheet its name and links to its part by relationship id;
			// the tests look the sheet up by this name.
			mappe.Workbook.AppendChild(new Sheets(new Sheet { Id = mappe.GetIdOfPart(blatt), SheetId = 1, Name = "Daten" }));
		}
		return pfad;
	}

	[Fact]
	public void LiestZellenEinesBlattesAusDatei()
	{
		var tools = new XmlTools(ErzeugeMappe());
		tools.SetBlattData("Daten");
		var zellen = tools.BlattData.Descendants<Cell>().ToList();
		Assert.Equal("Profil", tools.GetStringVonXml(zellen[0]));
		Assert.Equal(1.5, XmlTools.GetZahlVonXml(zellen[1]));
		// Cell 2 resolves through shared string 1 to the text true.
		Assert.True(tools.GetBoolVonXml(zellen[2]));
		// A shared string "0" means false, whatever its index.
		Assert.False(tools.GetBoolVonXml(zellen[3]));
	}

	[Fact]
	public void UnbekanntesBlattWirdGemeldetUndDefaultBlattGenommen()
	{
		var tools = new XmlTools(ErzeugeMappe());
		// Without a fallback, an unknown name throws a plain Exception; with Daten as the second
		// argument, that sheet is taken instead.
		var fehler = Assert.Throws<System.Exception>(() => tools.SetBlattData("Fehlt"));
		Assert.StartsWith("Worksheet could not be found", fehler.Message);
		tools.SetBlattData("Fehlt", "Daten");
		Assert.NotNull(tools.BlattData);
	}

	[Fact]
	public void MappeOhneStringTabelleWirdGeöffnet()
	{
		// Only the inline text and number cells that XmlTools itself makes: no shared-string part.
		var pfad = Path.GetTempPath() + "\\" + Path.GetRandomFileName() + ".xlsx";
		using (var dok = SpreadsheetDocument.Create(pfad, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
		{
			var mappe = dok.AddWorkbookPart();
			mappe.Workbook = new Workbook();
			var blatt = mappe.AddNewPart<WorksheetPart>();
			blatt.Worksheet = new Worksheet(new SheetData(new Row(XmlTools.AddCellWithText("Länge"), XmlTools.AddCellWithNumber("2.5"))));
			mappe.Workbook.AppendChild(new Sheets(new Sheet { Id = mappe.GetIdOfPart(blatt), SheetId = 1, Name = "Maße" }));
		}
		var tools = new XmlTools(pfad);
		// StringTabelle is an empty table, not null, when the workbook has no shared-string part.
		Assert.Empty(tools.StringTabelle.Elements<SharedStringItem>());
		tools.SetBlattData("Maße");
		Assert.Equal(2.5, XmlTools.GetZahlVonXml(tools.BlattData.Descendants<Cell>().Last()));
	}
}
