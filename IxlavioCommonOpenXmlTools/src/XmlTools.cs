using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Ixlavio.Common.OpenXmlTools
{
	public class XmlTools
	{
		private string blattname;
		private int blattnr;

		/// <summary>
		/// Excel-Dokument als WorkbookPart. Enthält das ganze Dokument mit allen Blättern.
		/// </summary>
		public WorkbookPart Arbeitsmappe { get; set; }

		/// <summary>
		/// Das einzelne Blatt der Tabelle.
		/// </summary>
		public SheetData BlattData { get; set; }

		/// <summary>
		/// Tabelle, welche die Werte der Zellen enthält, die im BlattData nur als Offest gespeichert werden.
		/// </summary>
		public SharedStringTable StringTabelle { get; set; }

		public Dictionary<string, int> HeaderIds = new Dictionary<string, int>();

		#region Constructors
		public XmlTools() { }

		/// <summary>
		/// Constructor, der im Dateipfad bzw. auch in der Ressourcedatei nach der gewünschten Datei sucht.
		/// </summary>
		/// <param name="pfad">Dateipfad oder Ressourcendatei, wo die Datei mit den Bauteildaten liegt</param>
		public XmlTools(string pfad)
		{
			// A backslash is the only test: any name without one is treated as an embedded
			// resource, so a relative path like "daten.xlsx" is looked up as a resource.
			if (pfad.Contains("\\")) //Wenn im Pfad ein Backslash enthalten ist (Standard-Path einer Datei)
			{
				Arbeitsmappe = OeffneTabelleVonDatei(pfad);
			}
			else //Ansonsten Ressource, dann muss der Assemblie jedoch von der aufrufenden Klasse geholt werden.
			{
				// GetCallingAssembly must be called here, in the constructor, so that the assembly
				// of the caller of XmlTools is searched and not this library.
				Arbeitsmappe = OeffneTabelleVonResource(pfad, Assembly.GetCallingAssembly());
			}

			// Must follow opening the workbook; the string table is read from that workbook.
			StringTabelle = GetStringTabelle(Arbeitsmappe);
		}

		public XmlTools(string resName, Type objType)
		{
			//Datei aus Ressource holen
			Arbeitsmappe = OeffneTabelleVonResource(resName, Assembly.GetAssembly(objType));
			StringTabelle = GetStringTabelle(Arbeitsmappe);

		}

		/// <summary>
		/// Öffnet die angegebene Ressourcedatei. Bsp: (oeffneTabelleVonResource("DatenServerObr.Resources.Parameter1.xlsx");).
		/// </summary>
		/// <param name="resName">Ressourcedate mit Umgebungsnamen.</param>
		internal WorkbookPart OeffneTabelleVonResource(string resName, Assembly ass)
		{
			try
			{
				// Opened read-only. The document is never disposed, so the stream or file stays
				// open for the lifetime of the WorkbookPart.
				return SpreadsheetDocument.Open(ass.GetManifestResourceStream(resName), false).WorkbookPart;
			}
			catch (Exception e)
			{
				// Only the inner message is kept; the original exception and its stack trace are
				// lost.
				throw new Exception("Resource file could not be loaded. Exception: " + e.Message);
			}
		}

		/// <summary>
		/// Lädt die Excel-Datei vom Dateidpfad.
		/// </summary>
		/// <param name="pfad"></param>
		/// <returns></returns>
		internal WorkbookPart OeffneTabelleVonDatei(string pfad)
		{
			try
			{
				return SpreadsheetDocument.Open(pfad, false).WorkbookPart;
			}
			catch (Exception e)
			{
				throw new Exception("Resource file could not be loaded. Exception: " + e.Message);
			}
		}

		/// <summary>
		/// Sucht in einer Tabelle (WorkbookPart) nach der String-Tabelle. In ihr sind alle Texte der Zellen mit einem Offest gespeichert.
		/// </summary>
		/// <param name="mappe">Excel-Mappe (WorkbookPart)</param>
		/// <returns></returns>
		internal SharedStringTable GetStringTabelle(WorkbookPart mappe)
		{
			// A workbook without shared strings (opened read-only, so no part can be added) gets a
			// new empty table, not attached to the workbook, so that later lookups have a table to
			// read.
			var stringPart = mappe.GetPartsOfType<SharedStringTablePart>().FirstOrDefault();
			var resStringTab = stringPart?.SharedStringTable;
			if (resStringTab == null)
				resStringTab = new SharedStringTable();

			return resStringTab;
		}
		#endregion

		#region ExcelBlatt wählen (Pflicht!)
		/// <summary>
		/// Öffnet das Blatt in der Arbeitsmappe.
		/// </summary>
		/// <param name="blattName">Name des gewünschten Blattes.</param>
		public void SetBlattData(string blattName)
		{
			try
			{
				// An unknown name gives null, and the Sheet overload then fails inside
				// GetPartById; that failure is rewrapped below.
				var sheet = Arbeitsmappe.Workbook.Descendants<Sheet>().FirstOrDefault(s => s.Name == blattName);

				SetBlattData(sheet);
				// Set only after a successful load, so a failed call leaves the previous name.
				blattname = blattName;
			}
			catch (Exception e)
			{
				throw new Exception("Worksheet could not be found. Exception: " + e.Message);
			}
		}

		/// <summary>
		/// Öffnet das Blatt in der Arbeitsmappe.
		/// </summary>
		/// <param name="blattNummer">Nummer des gewünschten Blattes.</param>
		public void SetBlattData(int blattNummer)
		{
			// Matches the sheet's SheetId, which is not necessarily its position in the tab order.
			// Unlike the name overload, failures here are not rewrapped.
			var sheet = Arbeitsmappe.Workbook.Descendants<Sheet>().FirstOrDefault(s => (int)s.SheetId.Value == blattNummer);

			SetBlattData(sheet);
			blattnr = blattNummer;
		}

		/// <summary>
		/// Öffnet das Blatt in der Arbeitsmappemappe. Wenn der gewünschte Blattname nicht existiert, wird das Standardblatt genommen.
		/// </summary>
		/// <param name="blattName">Name des gewünschten Blattes.</param>
		/// <param name="defaultBlattName"></param>
		public void SetBlattData(string blattName, string defaultBlattName)
		{
			// If the default name is also missing, the lookup below yields null and the catch
			// reports the worksheet as not found.
			if (Arbeitsmappe.Workbook.Descendants<Sheet>().All(s => s.Name != blattName))//Wenn das gewünschte Blatt in der Tabelle nicht existiert
			{
				blattName = defaultBlattName;//Dann nehme das Standardblatt
			}

			try
			{
				this.SetBlattData(Arbeitsmappe.Workbook.Descendants<Sheet>().FirstOrDefault(s => s.Name == blattName));  //Das gewünschte Blatt öffnen.
				blattname = blattName;
			}
			catch (Exception e)
			{
				throw new Exception("Worksheet could not be found. Exception: " + e.Message);
			}
		}

		/// <summary>
		/// Enthält den Code für das Öffnen des entsprechenden Blattes.
		/// Wird von den öffentlichen SetBlattData-Methoden aufgerufen.
		/// </summary>
		/// <param name="blatt"></param>
		internal void SetBlattData(Sheet blatt)
		{
			//Blatt aus Excelmappe holen.
			var wsPart = ((WorksheetPart)Arbeitsmappe.GetPartById(blatt?.Id)).Worksheet;

			// Öffnet die erste Tabelle im Blatt-Bereich ("<sheetData>"). Diese Tabelle wird mit den Informationen geladen.
			BlattData = wsPart.GetFirstChild<SheetData>();
		}

		/// <summary>
		/// Sucht das Wort, das unter dem Offset in "StringTabelle" gespeichert ist.
		/// </summary>
		/// <param name="zelle">Die entsprechende Zelle sollte schon hier hin geholt werden wegen der Funktion ".innerText".
		/// Entsprechender Text muss nicht mehr von einem Xml-Element geholt werden.</param>
		/// <returns></returns>
		public string GetStringVonXml(OpenXmlElement zelle)
		{
			if (!int.TryParse(zelle.InnerText, out int idWert))
				return "";
			// The value is a zero-based index into the shared string table; an index past the end
			// makes ElementAt throw. A non-numeric value, such as an empty cell, yields ""
			// instead.
			return StringTabelle.Elements<SharedStringItem>().ElementAt(idWert).InnerText;
		}

		/// <summary>
		/// Sucht das Wort, das unter dem Offset in "StringTabelle" gespeichert ist.
		/// </summary>
		/// <param name="zelle">Die entsprechende Zelle sollte schon hier hin geholt werden wegen der Funktion ".innerText".
		/// Entsprechender Text muss nicht mehr von einem Xml-Element geholt werden.</param>
		/// <returns></returns>
		public bool? GetBoolVonXml(OpenXmlElement zelle)
		{
			// A cell value that does not parse as an integer returns null before the string table
			// is touched.
			if (!int.TryParse(zelle.InnerText, out int idWert))
				return null;

			//Entweder true/false oder 1/0.
			if (bool.TryParse(StringTabelle.Elements<SharedStringItem>().ElementAt(idWert).InnerText, out bool res))
			{
				return res;
			}
			// Fallback when the shared string is not "true"/"false": only the text "0" gives false
			// and every other text gives true.
			return StringTabelle.Elements<SharedStringItem>().ElementAt(idWert).InnerText == "0" ? false : true;
		}
		#endregion

		#region Funktionen
		/// <summary>
		/// Holt den String aus der "StringTabelle", deren offset hier angegeben wird.
		/// </summary>
		/// <param name="zelle">Zelle</param>
		/// <param name="stringTabelle">Liste mit allen Texten der Tabelle.</param>
		/// <returns></returns>
		public static string GetStringVonXml(OpenXmlElement zelle, SharedStringTable stringTabelle)
		{
			if (!int.TryParse(zelle.InnerText, out int idWert))
				return "";
			return stringTabelle.Elements<SharedStringItem>().ElementAt(idWert).InnerText;
		}

		/// <summary>
		/// Holt die Zahl zur entsprechenden Zelle. Vermindert den Programmiercode.
		/// </summary>
		/// <param name="zelle"></param>
		/// <returns></returns>
		public static double GetZahlVonXml(OpenXmlElement zelle)
		{
			// Parsed with the invariant culture, so "1.5" reads as 1.5 on any machine culture;
			// unparsable or empty text gives 0, which cannot be told apart from a real zero.
			if (!double.TryParse(zelle.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out double zahl))
				return 0;
			return zahl;
		}
		#endregion
		#region Boole

		public static bool? NumToBool(int zahl)
		{
			// Only 0 and 1 map to a bool; every other number gives null.
			if (!(zahl == 0 || zahl == 1))
				return null;

			return zahl == 1 ? true : false;//Durch das Bool zur Zahl, wird die Zahl zum Bool.
		}

		/// <summary>
		/// Diese Methode verwandelt das Bool in den Text "1" bzw. "0". Das Bool im Logiktbaustein wird so dargestellt.
		/// </summary>
		/// <param name="trueFalse"></param>
		/// <returns></returns>
		public static string BoolToNumString(bool trueFalse)
		{
			return trueFalse ? 1.ToString() : 0.ToString();
		}
		#endregion
		#region Create Cells
		public static Cell AddCellWithText(string text)
		{
			// Inline strings bypass the shared string table, so new cells need no table update.
			var cell = new Cell { DataType = CellValues.InlineString };
			var inlineString = new InlineString();
			var t = new Text { Text = text };
			inlineString.AppendChild(t);
			cell.AppendChild(inlineString);
			return cell;
		}

		public static Cell AddCellWithNumber(string number)
		{
			var cell = new Cell { DataType = CellValues.Number };
			// The number text is stored as given; it should use a dot as decimal separator to be
			// read as a number.
			var res = new CellValue(number);
			cell.CellValue = res;
			return cell;
		}
		#endregion
	}
}
