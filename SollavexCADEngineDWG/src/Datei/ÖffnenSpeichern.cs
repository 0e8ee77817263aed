using System;
using System.Windows.Forms;

// Daten
using Sollavex.Einstellung.Programm;
using Sollavex.Gemeinsam.Logbuch;
using Sollavex.Gemeinsam.Allgemein;

// CAD Mgd
using Teigha.DatabaseServices;
using Teigha.Runtime;
using Teigha.Colors;

using Sollavex.CAD.Basis;
using Sollavex.CAD.EngineDWG.Modus;

namespace Sollavex.CAD.EngineDWG.Datei {
	/// <summary>
	/// Opening files: ÖffneDatei always returns false.
	/// </summary>
	internal class Öffnen : CADeditorBasis {

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static Boolean ÖffneDatei(String dateiPfadUndName) {
			return false;
		}

	} // Öffnen

	/// <summary>
	/// Saves the open drawing as DWG or DXF and turns engine errors into editor save errors.
	/// </summary>
	internal class Speichern : CADeditorBasis {

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void Speichere() {
			// Saves the open drawing under its current file name; does nothing without an
			// initialised editor or database.
			if (!IstCADeditorInitialisiert()) {
				return;
			} // if

			Database database = CADengineService.GibSingleton().DataBase;
			if (database != null) {
				Speichere(database.Filename);
			} // if

		} // Speichere

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void Speichere(String dateiName) {
			// Saves as DWG in the version the file was opened with. This overload dereferences
			// DataBase without its own null or initialisation check, so callers must ensure a
			// database exists.
			Speichere(dateiName, CADengineService.GibSingleton().DataBase.OriginalFileVersion, true, false);
		} // Speichere

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void Speichere(String dateiName, DwgVersion dwgVersion, Boolean dwg, Boolean dxf) {
			if (!IstCADeditorInitialisiert()) {
				return;
			} // if

			try {
				Database database = CADengineService.GibSingleton().DataBase;

				if (database != null) {
					// Drawing aids are cleared before writing so they are not stored with the
					// drawing.
					CADeditorForm.BearbeitungsModus.LöscheZeichnungsHilfen();
					CADeditorForm.BearbeitungsModus.ZeichnungSpeichernStart();

					if (dwg) {
						database.SaveAs(dateiName, dwgVersion, true);
					} else if (dxf) {
						// DXF output always uses precision 16 and the requested dwgVersion.
						database.DxfOut(dateiName, 16, dwgVersion);
					} else {
						CADeditorForm.BearbeitungsModus.ZeichnungSpeichernFehler(Fehler.DateiFehler.Unbekannt);
						Fehler.Info("Badasus");
					} // if

					// Waits until the file is fully written before reporting the save as finished
					// and the drawing as unchanged.
					Sollavex.Gemeinsam.Allgemein.Datei.WarteBisDateiFertigGeschrieben(dateiName);
					CADeditorForm.BearbeitungsModus.ZeichnungSpeichernEnde();
					CADeditorForm.BearbeitungsModus.ZeichnungUnGeändert();
				} // if

			} catch (Teigha.Runtime.Exception cadEx) {

				// Maps engine error codes to the user-facing file error shown by the editing mode.
				switch (cadEx.ErrorStatus) {
					case ErrorStatus.UnknownFileType: // static const ErrorStatus eUnknownFileType = 48;
						// The engine reports an unknown file type here; the file system check
						// tells write protection apart from missing rights.
						if (Sollavex.Gemeinsam.Allgemein.Datei.IstSchreibgeschuetzt(dateiName)) {
							CADeditorForm.BearbeitungsModus.ZeichnungSpeichernFehler(Fehler.DateiFehler.Schreibgeschützt);
						} else {
							CADeditorForm.BearbeitungsModus.ZeichnungSpeichernFehler(Fehler.DateiFehler.KeinZugriff);
						} // if
						break;

					case ErrorStatus.FileSharingViolation: // static const ErrorStatus eFileSharingViolation = 53;
						CADeditorForm.BearbeitungsModus.ZeichnungSpeichernFehler(Fehler.DateiFehler.AndereAnwendungSchreibt);
						break;

					case ErrorStatus.KeyAlreadyExists: // static const ErrorStatus eKeyAlreadyExists = 54;
						CADeditorForm.BearbeitungsModus.ZeichnungSpeichernFehler(Fehler.DateiFehler.BereitsVorhanden);
						break;

					default:
						CADeditorForm.BearbeitungsModus.ZeichnungSpeichernFehler(Fehler.DateiFehler.Unbekannt);
						break;
				} // switch

				// A failed save leaves the drawing marked changed, and the exception is rethrown
				// after logging so callers still see the failure.
				CADeditorForm.BearbeitungsModus.ZeichnungGeändert();
				Fehler.Info(cadEx, true);
				throw;

			} catch (System.Exception ex) {
				// Any non-engine failure is reported as a general file problem.
				CADeditorForm.BearbeitungsModus.ZeichnungSpeichernFehler(Fehler.DateiFehler.Unbekannt);
				CADeditorForm.BearbeitungsModus.ZeichnungGeändert();
				Fehler.Info(ex, true);
				throw;
			} // try

		} // Speichere

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void SpeichereUnter() {
			SpeichereUnter(Sollavex.CAD.EngineDWG.Elemente.Zeichnung.DateiPfadUndName);
		} // SpeichereUnter

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void SpeichereUnter(string dateiPfadUndName) {
			// No dialog is shown unless there is a drawing to save.
			if (!IstCADeditorInitialisiert() || CADengineService.GibSingleton().DataBase == null) {
				return;
			} // if

			SaveFileDialog saveFileDialog = new SaveFileDialog {
				FileName = System.IO.Path.GetFileNameWithoutExtension(dateiPfadUndName),
				Filter = "DWG ( *.dwg )|*.dwg|DXF ( *.dxf )|*.dxf",
				FilterIndex = 1,
				DefaultExt = ".dwg",
				AddExtension = true,
				OverwritePrompt = true,
			};

			if (DialogResult.OK != saveFileDialog.ShowDialog(CADeditorForm)) {
				return;
			} // if

			// Rebuilds the path from directory and bare name so the extension always follows the
			// chosen filter, whatever the user typed.
			String dateiName1 = (System.IO.Path.GetDirectoryName(saveFileDialog.FileName) + @"\") + System.IO.Path.GetFileNameWithoutExtension(saveFileDialog.FileName);
			switch (saveFileDialog.FilterIndex) {
				case 1: {
					dateiName1 += ".dwg";
					// DWG keeps the version the drawing was loaded in; DXF below is always written
					// as AC1027.
					Speichere(dateiName1, CADengineService.GibSingleton().DataBase.OriginalFileVersion, true, false);
					return;
				}
				case 2: {
					dateiName1 = dateiName1 + ".dxf";
					Speichere(dateiName1, DwgVersion.AC1027, false, true);
					return;
				}
			} // switch

			// Reached only when the dialog reports a filter index other than the two offered.
			Fehler.Info("Ungültiger Dateitype");

		} // SpeichereUnter

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SpeichereUnter(string dateiPfadUndName, Int32 filterIndex) {
			// filterIndex encodes two choices: remainder by 7 selects the format version, quotient
			// selects DWG (0) or DXF (anything else). Example: 9 gives remainder 2 (AC1021) and
			// quotient 1, so DXF; 3 gives AC1800 as DWG.
			Int32 moduloVersion = filterIndex % 7; // Anzahl Formatstufen

			// Version (Modulo)
			DwgVersion parVersion = DwgVersion.AC1027;
			// Remainder 6 matches no case and keeps the AC1027 default set above; a negative
			// filterIndex gives a negative remainder and also keeps AC1027.
			switch (moduloVersion) {
				case 0:
					parVersion = DwgVersion.AC1009; // Version 12
					break;
				case 1:
					parVersion = DwgVersion.AC1024; // 2010
					break;
				case 2:
					parVersion = DwgVersion.AC1021; // 2007
					break;
				case 3:
					parVersion = DwgVersion.AC1800; // 2004
					break;
				case 4:
					parVersion = DwgVersion.AC1015; // 2000
					break;
				case 5:
					parVersion = DwgVersion.AC1014; // Version 14
					break;
			} // switch

			// Typ (Division 0 = dwg, sonst dxf)
			if (Math.Abs(Math.Truncate(filterIndex / 7d) - 0) < 0.00001) {
				// Only a quotient of exactly 0, meaning filterIndex 0 to 6, saves as DWG.
				Speichere(dateiPfadUndName, parVersion, true, false);
			} else {
				Speichere(dateiPfadUndName, parVersion, false, true);
			} // if

		} // SpeichereUnter

	} // Speichern

	/// <summary>
	/// Exports the drawing to raster, PDF, SVG, Collada and STL files.
	/// </summary>
	internal class SpeichereAls : CADeditorBasis {

		// 96 DPI ist default DPI

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void Bild(String parDateiPfadUndName, Int32 parBreite, Int32 parHöhe, Int32 parFarbtiefe, bool? parPlotstil, System.Drawing.Color parHintergrundfarbe) {
			if (!IstCADeditorInitialisiert()) {
				return;
			} // if

			// The overloads without a database export the engine's current database.
			Bild(parDateiPfadUndName, parBreite, parHöhe, parFarbtiefe, parPlotstil, parHintergrundfarbe, CADengineService.GibSingleton().DataBase);
		} // Bild

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void PDF(String parDateiPfadUndName, String parTitel, String parVerfasser, String parThema, String parStichwörter, Boolean parOrientierung, Int32 parBreite, Int32 parHöhe, Boolean parZeichnungsausschnitt, Boolean parSchriftenEinbetten, Boolean parSchriftenAlsLinien, Boolean parLayerEinbetten, Boolean parGeometrieVereinfachen, Boolean parVerdeckteLinienEntfernen, Boolean parAlleBereiche) {
			if (!IstCADeditorInitialisiert()) {
				return;
			} // if

			PDF(parDateiPfadUndName, parTitel, parVerfasser, parThema, parStichwörter, parOrientierung, parBreite, parHöhe, parZeichnungsausschnitt, parSchriftenEinbetten, parSchriftenAlsLinien, parLayerEinbetten, parGeometrieVereinfachen, parVerdeckteLinienEntfernen, parAlleBereiche, CADengineService.GibSingleton().DataBase);
		} // PDF

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void SVG(String parDateiPfadUndName, Int32 parBreite, Int32 parHöhe, bool? parPlotstil, System.Drawing.Color parHintergrundfarbe) {
			if (!IstCADeditorInitialisiert()) {
				return;
			} // if

			// Only the SVG entry point clears drawing aids before export.
			CADeditorForm.BearbeitungsModus.LöscheZeichnungsHilfen();
			SVG(parDateiPfadUndName, parBreite, parHöhe, parPlotstil, parHintergrundfarbe, CADengineService.GibSingleton().DataBase);
		} // SVG

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void Bild(String parDateiPfadUndName, Int32 parBreite, Int32 parHöhe, Int32 parFarbtiefe, bool? parPlotstil, System.Drawing.Color parHintergrundfarbe, Database dataBase) {

			// The export device comes from a dynamically loaded module; if it cannot be loaded the
			// export silently does nothing.
			using (Teigha.GraphicsSystem.GsModule extDynGsModule = (Teigha.GraphicsSystem.GsModule)SystemObjects.DynamicLinker.LoadModule("WinBitmap.txv", false, true)) {
				if (extDynGsModule == null) {
					return;
				} // if

				using (Teigha.GraphicsSystem.Device device = extDynGsModule.CreateBitmapDevice()) {
					//
					// Set up the bitmap device properties

					using (Dictionary deviceProperties = device.Properties) {
						// parFarbtiefe is passed straight through as the device bitmap format.
						deviceProperties.AtPut("BitmapFormat", new RxVariant(parFarbtiefe));
						deviceProperties.AtPut("DeviceDpi", new RxVariant(96));
					} // using

					// Create the context

					Teigha.GraphicsInterface.ContextForDbDatabase ctx = new Teigha.GraphicsInterface.ContextForDbDatabase(dataBase) {
						PaletteBackground = parHintergrundfarbe
					}; // ContextForDbDatabase

					// Now create the rendering context environment for the device
					// using the relevant settings previously prepared

					Teigha.GraphicsSystem.LayoutHelperDevice lhDevice = Teigha.GraphicsSystem.LayoutHelperDevice.SetupActiveLayoutViews(device, ctx);

					// And set current palette background
					lhDevice.SetLogicalPalette(Teigha.GraphicsSystem.Device.LightPalette);
					// A null plot style counts as no plot generation. Plot generation is set
					// before the background is chosen from it.
					ctx.SetPlotGeneration(parPlotstil ?? false);
					lhDevice.BackgroundColor = ctx.IsPlotGeneration ? System.Drawing.Color.FromArgb(0, 0xFF, 0xFF, 0xFF) : System.Drawing.Color.FromArgb(0, 173, 174, 173);

					// Define the output size ( should specifically be provided in raster images ... )
					System.Drawing.Rectangle rectBounds = new System.Drawing.Rectangle(0, 0, parBreite, parHöhe);
					lhDevice.OnSize(rectBounds);

					// Execute the actual update of all device bitmaps in the main thread
					// Note: time consuming operation
					lhDevice.Update();

					// Save the result to a bitmap file

					try {
						// Write it to a specific extension image file
						Teigha.Export_Import.Export_Import.ExportBitmap(lhDevice, parDateiPfadUndName);
					} catch (Teigha.Runtime.Exception cadEx) {
						// Export errors are logged and not rethrown, so the caller gets no failure
						// signal.
						Fehler.Info(cadEx, true);
					} // try

				} // using

			} // using

		} // Bild

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void PDF(String parDateiPfadUndName, String parTitel, String parVerfasser, String parThema, String parStichwörter, Boolean parOrientierung, Int32 parBreite, Int32 parHöhe, Boolean parZeichnungsausschnitt, Boolean parSchriftenEinbetten, Boolean parSchriftenAlsLinien, Boolean parLayerEinbetten, Boolean parGeometrieVereinfachen, Boolean parVerdeckteLinienEntfernen, Boolean parAlleBereiche, Database parDataBase) {

			using (Teigha.Export_Import.mPDFExportParams pdfParams = new Teigha.Export_Import.mPDFExportParams()) {
				// Initialize PDF parameters.
				pdfParams.Database = parDataBase;

				// Set the Stream object.
				using (FileStreamBuf pFileBuffer = new FileStreamBuf(parDateiPfadUndName, false, FileShareMode.DenyNo, FileCreationDisposition.CreateAlways)) {

					pdfParams.OutputStream = pFileBuffer;
					// The "text as lines" option turns both SHX and TrueType text into geometry.
					// IncludeOffLayers depends on the "all areas" option, not the layer option.
					pdfParams.Flags = (parSchriftenEinbetten ? Teigha.Export_Import.PDFExportFlags.EmbededTTF : 0) | (parSchriftenAlsLinien ? Teigha.Export_Import.PDFExportFlags.SHXTextAsGeometry : 0) | (parSchriftenAlsLinien ? Teigha.Export_Import.PDFExportFlags.TTFTextAsGeometry : 0) | (parGeometrieVereinfachen ? Teigha.Export_Import.PDFExportFlags.SimpleGeomOptimization : 0) | (parZeichnungsausschnitt ? Teigha.Export_Import.PDFExportFlags.ZoomToExtentsMode : 0) | (parLayerEinbetten ? Teigha.Export_Import.PDFExportFlags.EnableLayers : 0) | (parAlleBereiche ? Teigha.Export_Import.PDFExportFlags.IncludeOffLayers : 0);

					// We could also write Title Author etc.
					pdfParams.Title = parTitel;
					pdfParams.Author = parVerfasser;
					pdfParams.Subject = parThema;
					pdfParams.Keywords = parStichwörter;

					//Use hidden line removal
					pdfParams.UseHLR = parVerdeckteLinienEntfernen;

					// Set PDF version to 1.5 for OCG support
					pdfParams.Versions = Teigha.Export_Import.PDFExportVersions.PDFv1_5;

					System.Collections.Specialized.StringCollection layoutsList = new System.Collections.Specialized.StringCollection();

					// Add model space and layouts to export list.

					if (parAlleBereiche) {
						// Every layout in the layout dictionary, including model space, is
						// exported when all areas are requested; otherwise the list stays empty.
						using (DBDictionary layouts = (DBDictionary)parDataBase.LayoutDictionaryId.GetObject(OpenMode.ForRead)) {
							foreach (DBDictionaryEntry entry in layouts) {
								layoutsList.Add(entry.Key);
							} // foreach

						} // using

					} // if

					pdfParams.Layouts = layoutsList;

					// Always have at least one layout
					Int32 numLayouts = System.Math.Max(1, layoutsList.Count);

					// Initialize page parameters. Don't forget to set height and width.

					Teigha.GraphicsSystem.PageParamsCollection pageParams = new Teigha.GraphicsSystem.PageParamsCollection();
					for (Int32 i = 0; i < numLayouts; ++i) {
						Teigha.GraphicsSystem.PageParams oPageParam = new Teigha.GraphicsSystem.PageParams();
						oPageParam.setParams(parBreite, parHöhe);
						pageParams.Add(oPageParam);
					} // for

					pdfParams.PageParams = pageParams;

					// Export the PDF.
					Teigha.Export_Import.Export_Import.ExportPDF(pdfParams);
				} // using

			} // using

		} // PDF

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void SVG(String parDateiPfadUndName, Int32 parBreite, Int32 parHöhe, bool? parPlotstil, System.Drawing.Color parHintergrundfarbe, Database parDataBase) {

			//
			// Load the handler for SVG exporter
			using (Teigha.GraphicsSystem.GsModule extDynGsModule = (Teigha.GraphicsSystem.GsModule)SystemObjects.DynamicLinker.LoadModule("WinSVGExport.txv", false, true)) {
				if (extDynGsModule == null) {
					return;
				} // if

				using (Teigha.GraphicsSystem.Device device = extDynGsModule.CreateDevice()) {
					// The file is created or overwritten; the device writes through this stream,
					// so it must stay open until Update has finished.
					using (FileStreamBuf pFileBuffer = new FileStreamBuf(parDateiPfadUndName, false, FileShareMode.DenyWrite, FileCreationDisposition.CreateAlways)) {
						//
						// Set up the SVG device properties

						using (Dictionary deviceProperties = device.Properties) {

							deviceProperties.AtPut("OutputStream", pFileBuffer);
							deviceProperties.AtPut("TextFormat", new RxVariant(1.0)); // 0 - poly, 1 - glyph, 2 - hatch, 3 - snap
							deviceProperties.AtPut("Output format", new RxVariant(6));
							deviceProperties.AtPut("Output folder", new RxVariant(System.IO.Path.GetDirectoryName(parDateiPfadUndName)));
							deviceProperties.AtPut("Pictures folder", new RxVariant("Pictures"));

							/* inlined non-standard keys for better user experience */
							deviceProperties.AtPut("EmbedRasters", new RxVariant(true));
							deviceProperties.AtPut("EmbedFonts", new RxVariant(true));
						} // using

						// And set current palette background
						device.SetLogicalPalette(Teigha.GraphicsSystem.Device.LightPalette);

						// Create the context
						Teigha.GraphicsInterface.ContextForDbDatabase ctx = new Teigha.GraphicsInterface.ContextForDbDatabase(parDataBase) {
							PaletteBackground = parHintergrundfarbe
						}; // ContextForDbDatabase

						// A null plot style counts as no plot generation.
						ctx.SetPlotGeneration(parPlotstil ?? false);

						// Now create the rendering context environment for the device
						// using the relevant settings previously prepared
						Teigha.GraphicsSystem.LayoutHelperDevice lhDevice = Teigha.GraphicsSystem.LayoutHelperDevice.SetupActiveLayoutViews(device, ctx);

						// Define the desired output size
						System.Drawing.Rectangle rectBounds = new System.Drawing.Rectangle(0, 0, parBreite, parHöhe);
						lhDevice.OnSize(rectBounds);

						// Execute the actual update of all device bitmaps in the main thread
						// Note: time-consuming function
						lhDevice.Update();
					} // using

				} // using

			} // using

		} // SVG

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void STL(String dateiPfadUndName) {
			// STL output is delegated entirely to the point cloud writer.
			PunktWolkeSTL.SpeichereText(dateiPfadUndName);
		} // STL

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void Collada(String parDateiPfadUndName, Int32 parBreite, Int32 parHöhe, bool? parPlotstil, System.Drawing.Color parHintergrundfarbe) {

			// Collada always exports the engine's current database and does no initialisation
			// check.
			Database database = CADengineService.GibSingleton().DataBase;

			//
			// Load the handler for Collada exporter
			using (Teigha.GraphicsSystem.GsModule extDynGsModule = (Teigha.GraphicsSystem.GsModule)SystemObjects.DynamicLinker.LoadModule("ColladaExport.txv", false, true)) {
				if (extDynGsModule == null) {
					return;
				} // if

				using (Teigha.GraphicsSystem.Device device = extDynGsModule.CreateDevice()) {
					// The file is created or overwritten and must stay open until Update has
					// finished, since the device writes through it.
					using (FileStreamBuf pFileBuffer = new FileStreamBuf(parDateiPfadUndName, false, FileShareMode.DenyWrite, FileCreationDisposition.CreateAlways)) {
						//
						// Set up the ColladaExport device properties

						using (Dictionary deviceProperties = device.Properties) {
							deviceProperties.AtPut("OutputStream", pFileBuffer);
							deviceProperties.AtPut("TextFormat", new RxVariant(1.0)); // 0 - poly, 1 - glyph, 2 - hatch, 3 - snap
							deviceProperties.AtPut("Output format", new RxVariant(6));
							deviceProperties.AtPut("Output folder", new RxVariant(System.IO.Path.GetDirectoryName(parDateiPfadUndName)));
							deviceProperties.AtPut("Pictures folder", new RxVariant("Pictures"));

							/* inlined non-standard keys for better user experience */
							deviceProperties.AtPut("EmbedRasters", new RxVariant(true));
							deviceProperties.AtPut("EmbedFonts", new RxVariant(true));
						} // using

						// And set current palette background
						device.SetLogicalPalette(Teigha.GraphicsSystem.Device.LightPalette);

						// Create the context
						Teigha.GraphicsInterface.ContextForDbDatabase ctx = new Teigha.GraphicsInterface.ContextForDbDatabase(database) {
							PaletteBackground = parHintergrundfarbe
						}; // ContextForDbDatabase

						ctx.SetPlotGeneration(parPlotstil ?? false);

						// Now create the rendering context environment for the device
						// using the relevant settings previously prepared
						Teigha.GraphicsSystem.LayoutHelperDevice lhDevice = Teigha.GraphicsSystem.LayoutHelperDevice.SetupActiveLayoutViews(device, ctx);

						// Define the desired output size
						System.Drawing.Rectangle rectBounds = new System.Drawing.Rectangle(0, 0, parBreite, parHöhe);
						lhDevice.OnSize(rectBounds);

						// Execute the actual update of all device bitmaps in the main thread
						// Note: time-consuming function
						lhDevice.Update();
					} // using

				} // using

			} // using

		} // Collada

	} // SpeichereAls

} // NameSpace Sollavex.CAD.EngineDWG.Datei
