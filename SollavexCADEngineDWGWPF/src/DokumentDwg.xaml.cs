/*
 * Hosts a Windows Forms CAD editor inside a WPF control and ties it to one Teigha drawing database
 * at a time. Initialisiere creates the editor, starts the shared engine services once per process,
 * then VerifiziereProgramm checks fonts and services before setting the static initialised flag.
 * ÖffneDatei loads a DWG or DXF file, makes it the working database and hooks layout switches.
 * Aktiviere passes that database and layout manager on to the editor. The static export methods
 * use the current drawing through a save dialog and report errors to the log instead of throwing.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Sollavex.CAD.EngineDWG.Ansicht;
using Sollavex.CAD.EngineDWG.Datei;
using Sollavex.CAD.EngineDWG.Druck;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus;
using Sollavex.CAD.Format.XAML;
using Sollavex.Einstellung.Programm;
using Sollavex.Gemeinsam.Allgemein;
using Sollavex.Gemeinsam.Basis.Allgemein;
using Sollavex.Gemeinsam.Logbuch;
using Microsoft.Win32;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Exception = System.Exception;

namespace Sollavex.CAD.EngineDWG.WPF
{
	public partial class DokumentDwg : UserControl, IDisposable
	{
		/// <summary>
		/// Static, so every instance shares it. Only VerifiziereProgramm sets it to true, and only
		/// SchliesseService resets it to false.
		/// </summary>
		private static bool istInitialisiert;
		/// <summary>
		/// ÖffneDatei replaces both fields. They stay null until a file has been opened.
		/// </summary>
		private Database dataBase;
		private LayoutManager layoutManager;
		private CADeditorForm cadEditorForm;
		private readonly Befehle befehle;

		/// <summary>
		/// True once Initialisiere has created the editor form, even if engine setup failed
		/// afterwards.
		/// </summary>
		public bool IstGültig
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return CADeditorForm != null; }
		}

		public bool IstGeladen
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				var istGeladen = false;

				// A database counts as loaded only if it is not disposed and has a non-empty file
				// name.
				if (dataBase != null && !dataBase.IsDisposed)istGeladen = !string.IsNullOrEmpty(dataBase.Filename);

				return istGeladen;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IstDateiGeladen(string dateiName)
		{
			var istDateiGeladen = false;

			try
			{
				// Compares case-insensitively by lowering both sides. Any exception, for example a
				// null argument, leaves the result false.
				istDateiGeladen = Zeichnung.DateiPfadUndName.ToLower() == dateiName.ToLower();
			}
			catch (Exception)
			{
				// ignored
			}

			return istDateiGeladen;
		}

		public static bool IstInitialisiert
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return istInitialisiert; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set { istInitialisiert = value; }
		}

		internal Database DataBase
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return dataBase; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { dataBase = value; }
		}

		internal LayoutManager LayoutManager
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return layoutManager; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { layoutManager = value; }
		}

		internal CADeditorForm CADeditorForm
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return cadEditorForm; }
		}

		public Befehle Befehle
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return befehle; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DokumentDwg()
		{
			// Set before InitializeComponent and never replaced, so Befehle is non-null for the
			// control's whole lifetime.
			befehle = new Befehle();



			InitializeComponent();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Initialisiere()
		{
		  try
		  {
			// The editor is created and placed in the WinForms host before the environment check.
			// IstGültig is therefore true even on unsupported systems.
			cadEditorForm = new CADeditorForm();
			winFormsHost.Child = CADeditorForm;


			// Because && binds tighter than ||, an attached debugger bypasses the whole operating
			// system, bitness and framework check.
			if (Betriebssystem.MajorVersion == 6 &&
				Betriebssystem.MinorVersion >= 1 &&
				Betriebssystem.MinorVersion <= 2 &&
				Betriebssystem.Bits == 64 &&
				(Betriebssystem.NetFrameworkVersion >= 4 && Betriebssystem.NetFrameworkVersion <= 4.7) ||
				Debugger.IsAttached
			)
			{
					// Teigha-Objekte laden
					Fehler.Info("Erstelle ServiceObjekte...", false, true);
					// Services live in a process-wide singleton. They are activated and created
					// only on the first successful call, and later instances reuse them.
					if (CADengineService.GibSingleton().Services == null)
					{
						Services.odActivate("YOUR-ODA-USER-INFO", "YOUR-ODA-ACTIVATION-KEY");
						CADengineService.GibSingleton().Services = new Services();
						SystemObjects.DynamicLinker.LoadApp("TD_DgnExport", false, false);
					}

					// Runs only on the supported path. On the other path IstInitialisiert stays
					// unchanged.
					VerifiziereProgramm();
			}
				else
			{
				var os = Betriebssystem.Name;
				var platformenBits = Betriebssystem.Bits + " Bit";
				var netPrfVersion = ".NET-Framework Version: " + Betriebssystem.NetFrameworkVersion;
				Fehler.Info("Nur auf Windows 7, 8, 8.1 und 64 Bit verfügbar", false, true);
			}
		  }
		  catch (FileLoadException fle)
		  {
			// FileLoadException derives from IOException, so its catch must come first to report
			// the file name.
			MessageBox.Show(
				"Folgende Datei konnte nicht geladen werden.\n\nDatei: " + fle.FileName,
				"Kritischer Fehler", MessageBoxButton.OK, MessageBoxImage.Error);
			Fehler.Info(
				"Die Methode Initialisiere() hat einen Fehler erzeugt. Datei: " + fle.FileName,
				fle, true);
		  }
		  catch (IOException ioe)
		  {
			MessageBox.Show(
				"DWG-Engine konnte die Objekte nicht laden.\n\n" + "Der Fehler ist im Logbuch gelistet",
				"Kritischer Fehler", MessageBoxButton.OK, MessageBoxImage.Error);
			Fehler.Info("Die Methode Initialisiere() hat einen Fehler erzeugt. DWG-Engine-Objekte.",
				ioe, true);
		  }
		  catch (Exception exc)
		  {
			MessageBox.Show(
				"Allgemeiner Fehler: CAD-Editor nicht geladen.\n\n" +
				"Der Fehler ist im Logbuch gelistet", "Kritischer Fehler", MessageBoxButton.OK,
				MessageBoxImage.Error);
			Fehler.Info("Die Methode Initialisiere() hat einen Fehler erzeugt.", exc, true);
		  }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void VerifiziereProgramm()
		{
			// Later checks overwrite earlier messages. If both the font directory and the services
			// are missing, only the services message is shown.
			var fehlerText = "";

			Fehler.Info("Überprüfe Programm...", false, true);

			string name = null, pfad = null, version = null;

		  try
		  {
			Programm.Info(Assembly.GetExecutingAssembly(), out name, out pfad, out version);
			Fehler.Info("Das Programm: '" + name + "' liegt hier: '" + pfad + "', " + version, false, true);

			// When the editor reports no control, nothing is checked and the initialised flag
			// stays as it was.
			if (CADeditorForm.IstControlInEditor)
			{
				// The configured font path has a separator appended and environment variables
				// expanded, then it is combined with the program directory.
				var schriftartPfad =
					Gemeinsam.Allgemein.Datei.KombiniereVerzeichnis(Programm.Pfad(),
						Environment.ExpandEnvironmentVariables(
						Gemeinsam.Allgemein.Datei.SetzeVerzeichnisTrennerAmEnde(
						Einstellungen.Programm.EigenschaftenListe.EigenschaftenString["Schriftartpfad"])));

				// DWG-Schnittstelle
				if (string.IsNullOrEmpty(Programm.Pfad()))
				{
					fehlerText = "Es muss ein Programmpfad vorhanden sein: " + schriftartPfad + ".";
				}
					else
				if (!Gemeinsam.Allgemein.Datei.IstVerzeichnisVorhanden(schriftartPfad))
				{
					fehlerText = "In Programm.dll-Pfad: '" + schriftartPfad +
						"' muss ein Schriftartenverzeichnis vorhanden sein!";
				}

				if (CADengineService.GibSingleton() == null)
				{
					fehlerText = "CADengineService.GibSingleton() hat keine erforderliche Referenz!";
				}
					else
				if (CADengineService.GibSingleton().Services == null)
				{
					fehlerText =
						"CADengineService.GibSingleton().Services hat keine erforderliche " +
						"Referenz!";
				}

				// The flag becomes true only when every check above left the text empty.
				if (!string.IsNullOrEmpty(fehlerText))
				{
					MessageBox.Show(fehlerText, "Fehler");
					Fehler.Info(fehlerText);
				}
					else IstInitialisiert = true;
			}
		  }
		  catch (Exception e)
		  {
			Fehler.Info("Initialisierung CadEngine fehlgeschlagen.", e, true);
		  }

			Fehler.Info("Überprüfung Programm beendet.", false, true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Aktiviere()
		{
			// Commands are bound to the editor before it is activated. The database and layout
			// manager come from the last ÖffneDatei, so both are null if no file was opened.
			Befehle.Assoziiere(CADeditorForm);
			CADeditorForm.Aktiviere(dataBase, layoutManager);

			AktiviereModus();

			Befehle.Auswählen_Normal();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Deaktiviere()
		{
		  // Skipped when no named, undisposed database is present.
		  if (IstGeladen)
		  {
		  CADeditorForm.Deaktiviere();
		  }
		}

		/// <summary>
		/// Switches to model space, then selection mode, then the render mode, in that order.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void AktiviereModus()
		{
			LayoutBereich.SetModelSpace();

			CADeditorForm.BearbeitungsModus.AktiviereModus(ModusTyp.Selektieren);

			SetzeRenderModus();
		}

		/// <summary>
		/// Subscribed in ÖffneDatei and unsubscribed there before the layout manager is replaced.
		/// It reinitialises the graphics device with the current database.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LayoutManagerKdSwitched(object obj, LayoutEventArgs e)
		{
			((CADeditorForm) winFormsHost.Child).ReinitGraphDevice(dataBase);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Resize()
		{
			if (CADeditorForm != null) CADeditorForm.WindowResize();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Bitmap GibBitmap(int breite, int höhe)
		{
			return HardCopy.KonvertiereZuBitmap(breite, höhe);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Grid GibXaml(double standardLinienStärke)
		{
			// Zero or negative line widths are rejected before any conversion.
			if (standardLinienStärke <= 0)
				throw new ArgumentOutOfRangeException(
					nameof(standardLinienStärke) + " muss größer null sein!");

			// Reads the process-wide working database, which ÖffneDatei sets, not the dataBase
			// field.
			var datenbank = HostApplicationServices.WorkingDatabase;
			return new XamlDokument().KonvertiereDwgNachXaml(datenbank, standardLinienStärke);
		}

		/// <summary>
		/// Releases only the database. Engine services are released separately through
		/// SchliesseService.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
		  if (dataBase!=null)
		  {
			dataBase.Dispose();
		  }
		}

		/// <summary>
		/// Öffnet eine DWG- oder DXF-Datei.
		/// </summary>
		/// <returns>true, wenn die Datei geladen ist</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool ÖffneDatei(string dateiPfadUndName)
		{
			// Opening the file that is already loaded returns true at once without reading it
			// again.
			var istDateiGeöffnet = IstDateiGeladen(dateiPfadUndName);

			if (!istDateiGeöffnet)
			{
				try
				{
					// The old handler is detached and the working database cleared before the old
					// state is dropped.
					if (layoutManager != null)
					{
						layoutManager.LayoutSwitched -= LayoutManagerKdSwitched;

						HostApplicationServices.WorkingDatabase = null;
						layoutManager = null;
					}

					dataBase = null;
					dataBase = new Database(false,false);

					// The extension is taken as the last four characters, uppercased. For example,
					// "plan.dxf" gives ".DXF". A name shorter than four characters throws, and the
					// catch returns false.
					var erweiterung = dateiPfadUndName.Substring(dateiPfadUndName.Length - 4);
					erweiterung = erweiterung.ToUpper();


					if (erweiterung.EndsWith(".DWG"))dataBase.ReadDwgFile(dateiPfadUndName, FileShare.ReadWrite,
						false, null);
					else if (erweiterung.EndsWith(".DXF"))dataBase.DxfIn(dateiPfadUndName, "");

					if (dataBase != null) istDateiGeöffnet = true;
				}
				catch (Exception)
				{
					istDateiGeöffnet = false;
				}

				if (istDateiGeöffnet)
				{
					// Set here so GibXaml and the export methods work on the newly opened drawing.
					HostApplicationServices.WorkingDatabase = dataBase;

					// The current layout manager is taken after the working database changes.
					// Layout switches then reinitialise the editor graphics.
					layoutManager = LayoutManager.Current;
					layoutManager.LayoutSwitched += LayoutManagerKdSwitched;

					((CADeditorForm) winFormsHost.Child).InitializeGraphics(dataBase);
					CADengineService.GibSingleton().CADeditorForm.InitialisiereZeichnung();
				}
			}

			return istDateiGeöffnet;
		}

		/// <summary>
		/// Disposes the shared services and clears the initialised flag. Exceptions are swallowed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SchliesseService()
		{
		  try
		  {
			if (CADengineService.GibSingleton().Services != null)
			{
				CADengineService.GibSingleton().Services.Dispose();
			}

			IstInitialisiert = false;
		  }
		  catch (Exception)
		  {

		  }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void SetzeRenderModus()
		{
			Ansicht.Ansicht.SetzeRenderModus();
		}

		#region ├ Datei-Methoden ...

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SpeichereAlsPdf(ref string pfad, string dateiName)
		{
			SpeichereAls(ref pfad, dateiName, "pdf");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SpeichereAlsDwg(ref string pfad, string dateiName)
		{
			SpeichereAls(ref pfad, dateiName, "dwg");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SpeichereAlsDxf(ref string pfad, string dateiName)
		{
			SpeichereAls(ref pfad, dateiName, "dxf");
		}

		/// <summary>
		/// Builds a start path, shows a save dialog and writes the current drawing in the chosen
		/// format. On success, speicherpfad is changed to the directory of the chosen file, so the
		/// next export starts there.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void SpeichereAls(ref string speicherpfad, string dateiName, string exportTyp)
		{
		  try
		  {
			string pfadUndName;

			// With no stored path, the dialog starts on the desktop, with dateiName appended after
			// a directory separator.
			if (string.IsNullOrEmpty(speicherpfad))
			{
				pfadUndName = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) +
							  Gemeinsam.Allgemein.Datei.TrennerVerzeichnis + dateiName;
			}
			else
			{
				pfadUndName = speicherpfad;

				// Appends dateiName only when IstPfad accepts the (possibly adjusted) value as a
				// directory path.
				if (Gemeinsam.Allgemein.Datei.IstPfad(ref pfadUndName)) pfadUndName += dateiName;
			}

			if (!string.IsNullOrEmpty(pfadUndName))
			{
				var saveFileDialog = new SaveFileDialog
				{
					Title = "Exportieren als *." + exportTyp.ToUpper(),
					Filter = exportTyp.ToUpper() + " Datei (*." + exportTyp.ToLower() + ")|*." +
							 exportTyp.ToLower(),
					OverwritePrompt = true,
					InitialDirectory = pfadUndName,
					FileName = Path.GetFileNameWithoutExtension(pfadUndName)
				};

				// ShowDialog returns a nullable bool, so cancel and close both skip the export.
				// Format names are compared by uppercasing both sides.
				if (saveFileDialog.ShowDialog() == true)
					if (exportTyp.ToUpper() == "dwg".ToUpper())
					{
						// DWG and DXF use the same call and version and differ only in the two
						// trailing flags.
						Datei.Speichern.Speichere(saveFileDialog.FileName, DwgVersion.AC1027, true, false);
						speicherpfad = Gemeinsam.Allgemein.Datei.GibPfad(saveFileDialog.FileName);
					}
					else if (exportTyp.ToUpper() == "dxf".ToUpper())
					{
						Datei.Speichern.Speichere(saveFileDialog.FileName, DwgVersion.AC1027, false, true);
						speicherpfad = Gemeinsam.Allgemein.Datei.GibPfad(saveFileDialog.FileName);
					}
					else if (exportTyp.ToUpper() == "pdf".ToUpper())
					{
						Datei.SpeichereAls.PDF(saveFileDialog.FileName,
												   "DWG To PDF", "ANSI_full_bleed_A(8.50_x_11.00_Inches)",
												   "Letter", "Drucker.ctb", true, 210, 297,
												   true, true, true, true, true, true, false);
						speicherpfad = Gemeinsam.Allgemein.Datei.GibPfad(saveFileDialog.FileName);
					}
			}
		    else
			{
		      // Reached only when the built path is empty. The stored path is then left unchanged.
		      Fehler.Info("Empfangene Pfadinformation war keine Datei. Initial-Verzeichnis unveändert.");
		    }
		  }
		  catch (Exception e)
		  {
		    Fehler.Info("Beim exportieren der Datei trat ein Fehler auf.", e, true);
		  }
		}

		#endregion
	}
}
