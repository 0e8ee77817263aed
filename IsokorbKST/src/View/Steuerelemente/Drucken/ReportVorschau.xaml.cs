/*
 * Builds report previews from XPS template files, shows them in the document viewer and prints
 * them. After the constructor resolves the template paths, Assoziiere must run to supply the print
 * panel and the CAD docking window. The InitialisiereReport methods then read a template, fill a
 * ReportData with translated labels, project values and result tables, and put the generated XPS
 * document into the viewer. During generation the image and viewbox handlers redraw the CAD window
 * in report layers and take bitmaps or XAML grids from it, so the window name active before is
 * buffered for Beende to restore. Drucke sends the viewer's document to the printer named in the
 * print panel, and DruckerDialog uses the viewer's own dialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Printing;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Ixlavio.Calculation.Isokorb.KST.Main;
using System.Drawing;
using Sollavex.Gemeinsam.Logbuch;
using System.IO;
using System.Windows.Xps;
using Sollavex.Druck.Reports;
using Sollavex.Gemeinsam.Allgemein;
using IsokorbKST.ViewModels;
using IsokorbKST.View.Andockfenster;
using System.Globalization;
using System.Drawing.Imaging;
using IsokorbKST.Projekt;
using Sollavex.Gemeinsam.WPF.Sprache;
using KstModulParameter = Ixlavio.Calculation.Isokorb.KST.Main.KstModulParameter;


namespace IsokorbKST.View.Steuerelemente.Drucken
{
    /// <summary>
    /// Interaktionslogik für ReportVorschau.xaml
    /// </summary>
    public partial class ReportVorschau
    {
        /// <summary>
        /// Full path of the template for the general calculation report.
        /// InitialisiereReportAllgemein reads it and switches to the '_oRahmen' variant when
        /// printing without a frame.
        /// </summary>
        public string ReportVorlagenPfad_Allgemein;
        /// <summary>
        /// Full path of the parts list template, used the same way by
        /// InitialisiereReportStueckliste, including the switch to the frameless variant.
        /// </summary>
        public string ReportVorlagenPfad_Stueckliste;
        /// <summary>
        /// Template folder, also handed to each ReportDocument as XamlImagePath.
        /// </summary>
        public string ReportBildPfad;

        /// <summary>
        /// Set by both InitialisiereReport methods before the handlers redraw the CAD window.
        /// Beende resets it to null after redrawing that window, so a second Beende does nothing.
        /// </summary>
        private string _cadFensternameAktiv; // merkt sich den aktuellen Namen des Cad-Fenster im Hintergrund

        /// <summary>
        /// Print panel that supplies the printer selection text and the frame checkbox. It is only
        /// set in Assoziiere, and Drucke and both InitialisiereReport methods read it directly.
        /// </summary>
        private ProjektDrucken _projektDrucken;
        /// <summary>
        /// CAD docking window of the main window. Both report handlers and Beende draw only when it
        /// and its DokumentDwgFenster are not null.
        /// </summary>
        private CAD _andockfensterCAD;
        /// <summary>
        /// XPS document of the last report built. Each InitialisiereReport call replaces it, and
        /// its fixed document sequence is what the viewer shows and Drucke prints.
        /// </summary>
        private XpsDocument _xpsDokument;

        /// <summary>
        /// Standardinitialisierung der Komponente
        /// </summary>
        public ReportVorschau()
        {
            // Pfade der Vorlagen definieren
            ReportVorlagenPfad_Allgemein = Datei.LöseVerzeichnis(Properties.Settings.Default.DruckenPfadVorlage + Properties.Settings.Default.DruckenAktuelleVorlageAllgemein);
            // The folder setting and the template file name are joined by plain string
            // concatenation before the path is resolved.
            ReportVorlagenPfad_Stueckliste = Datei.LöseVerzeichnis(Properties.Settings.Default.DruckenPfadVorlage + Properties.Settings.Default.DruckenAktuelleVorlageStueckliste);
            ReportBildPfad = Datei.LöseVerzeichnis(Properties.Settings.Default.DruckenPfadVorlage);

            // Creates documentViewer from the XAML. The path fields above do not depend on it, so
            // their order relative to this call does not matter.
            InitializeComponent();
        }



        /// <summary>
        /// Links the control to the print panel and to the CAD docking window of the main window.
        /// Both parameters are passed by ref but only read. This must run before any report is
        /// built or printed, because those methods use _projektDrucken directly.
        /// </summary>
        public void Assoziiere(ref Hauptfenster hauptfenster, ref ProjektDrucken projektDrucken)
        {
            // The cast throws InvalidCastException when DataContext is not a ProjektViewModel, so
            // a wrong context shows up here at association. A null context passes the cast
            // unchanged.
            this.DataContext = (ProjektViewModel)DataContext;

            _projektDrucken = projektDrucken;
            _andockfensterCAD = hauptfenster.AndockfensterCAD;
        }



        /// <summary>
        /// Druckt den aktuellen Report
        /// </summary>
        public void Drucke()
        {
            // Declared outside the try so that the catch can name the chosen printer in its
            // message.
            string an = "";
            try
            {
                // The printer name is the text of the printer selection in the print panel. An
                // empty text leads to the 'no valid printer' message in the else branch.
                an = _projektDrucken.duckerAuswahl.Text;
                if (!string.IsNullOrEmpty(an))
                {
                    PrintServer ps = null;
                    string pn = "";

                    // A name without a leading double backslash is taken as a queue on the local
                    // print server under the full name. For example, 'Drucker A' opens queue
                    // 'Drucker A' locally.
                    if (an.StartsWith(@"\\") == false)
                    {
                        ps = new PrintServer();
                        pn = an;
                    }
                    else
                    {
                        // For a network name, the server part ends at the first backslash after
                        // the leading two. With \\srv\Drucker1, IndexOf from index 2 finds 5,
                        // which gives server \\srv and queue name Drucker1.
                        int lastBackslash = an.IndexOf(@"\", 2, StringComparison.Ordinal);
                        if (lastBackslash > 0)
                        {
                            string serverName = an.Substring(0, lastBackslash);
                            pn = an.Substring(lastBackslash + 1, an.Length - lastBackslash - 1);
                            ps = new PrintServer(serverName);
                        }
                        else
                        {
                            // A name such as \\srv with no further backslash gives -1. No server
                            // is created, only this message is shown, and nothing is printed.
                            Fehler.Info("Unbekannte Druckmethode");
                        }
                    }

                    // ps stays null only in the unknown print method case above.
                    if (ps != null)
                    {
                        // Opening the queue throws if the name does not exist on that server. The
                        // catch below then reports it together with the printer name.
                        using (ps)
                        using (PrintQueue pq = new PrintQueue(ps, pn))
                        {
                            XpsDocumentWriter xpsdw = PrintQueue.CreateXpsDocumentWriter(pq);

                            // Prints the document currently shown in the viewer, so a report must
                            // first be built by an InitialisiereReport method. If no document is set,
                            // Document is null here and the resulting exception goes to the catch.
                            DocumentPaginator paginator = documentViewer.Document.DocumentPaginator;
                            // Write is the synchronous variant and sends all pages of the paginator as
                            // one job before Drucke returns.
                            xpsdw.Write(paginator);
                        }
                    }
                }
                else
                {
                    Fehler.Info("Kein gültiger Drucker in der Liste ausgewählt!");
                }
            }
            catch (Exception ex)
            {
                // Every failure ends here and is shown with its exception, including queue lookup,
                // writer creation and writing. The printer name is added when one was read.
                if (!string.IsNullOrEmpty(an))
                {
                    Fehler.Info("Fehler beim Drucken nach: " + an, ex, true);
                }
                else
                {
                    Fehler.Info(ex, true);
                }
            }
        }

        /// <summary>
        /// Öffnet den Druckdialog des Dokumentbetrachters
        /// </summary>
        public void DruckerDialog()
        {
            // Prints the same viewer document, but the printer is chosen in the viewer's dialog.
            // The selection in the print panel is not used here.
            documentViewer.Print();
        }



        /// <summary>
        /// Initialisiert den Report mit angegebenen Sprachabhängigen Regeln (Zahlenformatierung)
        /// Diese Methode muss sich bei Anpassungen am Artikel anpassen
        /// </summary>
        /// <param name="kulturInfo">Regionale Informationen die bei der Zahlenübersetzung genutzt werden sollen</param>
        public void InitialisiereReportAllgemein(CultureInfo kulturInfo)
        {
            // A null list means that only the position currently selected in the model is printed,
            // as a single report.
            InitialisiereReportAllgemein(kulturInfo, null);
        }
        /// <summary>
        /// Initialisiert den Report mit angegebenen Sprachabhängigen Regeln (Zahlenformatierung)
        /// Diese Methode muss sich bei Anpassungen am Artikel anpassen
        /// </summary>
        /// <param name="kulturInfo">Regionale Informationen die bei der Zahlenübersetzung genutzt werden sollen</param>
        /// <param name="positionenZumDruck">Positionen des Projektes die gedruckt werden sollen. Wenn null wird die ausgewählte Position gedruckt.</param>
        public void InitialisiereReportAllgemein(CultureInfo kulturInfo, List<bool> positionenZumDruck)
        {
            // The view model comes from DataContext and is read again by the fill methods and by
            // both handlers during generation.
            ProjektViewModel model = (ProjektViewModel)DataContext;

            // Buffered before the handlers switch the CAD window to report layers, so Beende can
            // redraw this window once the preview is closed.
            _cadFensternameAktiv = model.CadViewModel.FensternameAktiv; // Namen des Fensters puffern

            try
            {
                // Initialisiere ReportDocument-Klasse
                ReportDocument reportDocument = new ReportDocument();
                // The handlers are attached before any document is created from this
                // ReportDocument. They fill CAD views and images from the docking window.
                reportDocument.ViewboxProcessing += ReportDocument_ViewboxProcessing;
                reportDocument.ViewboxError += ReportDocument_ViewboxError;
                reportDocument.ImageProcessing += reportDocument_ImageProcessing;
                reportDocument.ImageError += reportDocument_ImageError;

                string vorlagenPfad = ReportVorlagenPfad_Allgemein;
                // IsChecked is a nullable bool, so only an explicit false selects the frameless
                // template, and an indeterminate null keeps the framed one. For example,
                // Vorlage.xps becomes Vorlage_oRahmen.xps.
                if (_projektDrucken.druckMitRahmen.IsChecked == false)
                {
                    vorlagenPfad = vorlagenPfad.Replace(".xps", "_oRahmen.xps");
                }

                // The whole template is read as text into XamlData. A folder that cannot be found
                // raises DirectoryNotFoundException, which has its own message below. A missing
                // file raises FileNotFoundException, which falls to the general catch.
                StreamReader dataStreamReader = new StreamReader(new FileStream(vorlagenPfad, FileMode.Open, FileAccess.Read));
                reportDocument.XamlData = dataStreamReader.ReadToEnd();
                reportDocument.XamlImagePath = Datei.LöseVerzeichnis(ReportBildPfad);
                dataStreamReader.Close();

                // Label keys that the template needs in translated form. The ContainsKey check
                // below adds each key only once, even if the list holds it twice.
                List<string> LocKeysList = reportDocument.GetLocKeysList();

                // Single report branch: FülleWerte_Allgemein is called with its default position
                // -1, which selects model.KSTObject.
                if (positionenZumDruck == null)
                {
                    ReportData data = new ReportData();
                    // Every ReportData starts with an empty table named Positionen in addition to
                    // the result tables added later.
                    DataTable positionsDaten = new DataTable("Positionen");
                    data.DataTables.Add(positionsDaten);

                    // Übersetze Berichtdaten im gewünschten Kulturkreis
                    foreach (var item in LocKeysList)
                    {
                        // Labels of the general report are translated with
                        // KSTÜbersetzer.FindeSprachOderNormÜbersetzung. The parts list uses
                        // Lokalisation.ÜbersetzeTextInGegebeneKultur instead.
                        if (!data.ReportDocumentLocValues.ContainsKey(item))
                            data.ReportDocumentLocValues.Add(item, KSTÜbersetzer.FindeSprachOderNormÜbersetzung(item, kulturInfo));
                    }

                    // Fülle Textboxen mit Werten
                    data.ReportDocumentValues.Add("Datum", DateTime.Now);
                    // Adds project, position, load, result and note values and the four result
                    // tables for the selected position.
                    FülleWerte_Allgemein(ref data, kulturInfo);

                    _xpsDokument = reportDocument.CreateXpsDocument(data);
                }
                else // mehrere Positionen drucken
                {
                    // Multi-position branch: one ReportData per checked position, all passed to a
                    // single CreateXpsDocument call, so the result is one XPS document.
                    var rep = new List<ReportData>();
                    // positionenZumDruck is indexed by position number, so it needs at least as
                    // many entries as model.Positionen. A shorter list throws
                    // ArgumentOutOfRangeException, which the general catch reports. For example,
                    // [true, false, true] with three positions fills reports for positions 0 and
                    // 2.
                    for (int i = 0; i < model.Positionen.Count; i++)
                    {
                        if (positionenZumDruck[i])
                        {
                            ReportData data = new ReportData();
                            DataTable positionsDaten = new DataTable("Positionen");
                            data.DataTables.Add(positionsDaten);

                            // Übersetze Berichtdaten im gewünschten Kulturkreis
                            foreach (var item in LocKeysList)
                            {
                                if (!data.ReportDocumentLocValues.ContainsKey(item))
                                    data.ReportDocumentLocValues.Add(item, KSTÜbersetzer.FindeSprachOderNormÜbersetzung(item, kulturInfo));
                            }

                            // Fülle Textboxen mit Werten
                            data.ReportDocumentValues.Add("Datum", DateTime.Now);
                            // Passing i makes FülleWerte_Allgemein read model.Positionen[i]
                            // instead of the selected position.
                            FülleWerte_Allgemein(ref data, kulturInfo, i);

                            rep.Add(data);
                        }
                    }

                    _xpsDokument = reportDocument.CreateXpsDocument(rep);
                }

                // The viewer gets the fixed document sequence of the new XPS document. Drucke
                // later prints this same document.
                documentViewer.Document = _xpsDokument.GetFixedDocumentSequence();
                documentViewer.UpdateLayout();
            }
            catch (DirectoryNotFoundException ex)
            {
                Fehler.Info("Der angegebene Pfad der Druckvorlage kann nicht aufgelöst werden! " +
                    @"Wenden Sie sich bitte an einen Systemadministrator um den Pfad auf 'Verwaltung\Drucken' umzusetzen.", ex, true);
            }
            catch (Exception ex)
            {
                Fehler.Info(ex, true);
            }

            // Runs after the try, so the viewer is fitted to its height even when building the
            // report failed.
            documentViewer.FitToHeight(); //Dokument auf Fensterhöhe strecken 
        }

        /// <summary>
        /// Initialisiert den Report mit angegebenen Sprachabhängigen Regeln (Zahlenformatierung)
        /// Diese Methode muss sich bei Anpassungen der Stückliste anpassen
        /// </summary>
        /// <param name="kulturInfo">Regionale Informationen die bei der Zahlenübersetzung genutzt werden sollen</param>
        public void InitialisiereReportStueckliste(CultureInfo kulturInfo)
        {
            // Parts list report: always one ReportData, filled from model-level tables and
            // model.KSTObject rather than from chosen positions.
            ProjektViewModel model = (ProjektViewModel)DataContext;

            _cadFensternameAktiv = model.CadViewModel.FensternameAktiv; // Namen des Fensters puffern

            try
            {
                // Initialisiere ReportDocument-Klasse
                ReportDocument reportDocument = new ReportDocument();
                reportDocument.ViewboxProcessing += ReportDocument_ViewboxProcessing;
                reportDocument.ViewboxError += ReportDocument_ViewboxError;
                reportDocument.ImageProcessing += reportDocument_ImageProcessing;
                reportDocument.ImageError += reportDocument_ImageError;

                // Same frame rule as the general report: only IsChecked equal to false switches to
                // the '_oRahmen' template.
                string vorlagenPfad = ReportVorlagenPfad_Stueckliste;
                if (_projektDrucken.druckMitRahmen.IsChecked == false)
                {
                    vorlagenPfad = vorlagenPfad.Replace(".xps", "_oRahmen.xps");
                }

                // The reading steps and the error cases are the same as in
                // InitialisiereReportAllgemein.
                StreamReader dataStreamReader = new StreamReader(new FileStream(vorlagenPfad, FileMode.Open, FileAccess.Read));
                reportDocument.XamlData = dataStreamReader.ReadToEnd();
                reportDocument.XamlImagePath = Datei.LöseVerzeichnis(ReportBildPfad);
                dataStreamReader.Close();

                List<string> LocKeysList = reportDocument.GetLocKeysList();

                ReportData data = new ReportData();
                DataTable positionsDaten = new DataTable("Positionen");
                data.DataTables.Add(positionsDaten);

                // Übersetze Berichtdaten im gewünschten Kulturkreis
                foreach (var item in LocKeysList)
                {
                    // Parts list labels are translated with
                    // Lokalisation.ÜbersetzeTextInGegebeneKultur, not with KSTÜbersetzer.
                    if (!data.ReportDocumentLocValues.ContainsKey(item))
                        data.ReportDocumentLocValues.Add(item, Lokalisation.ÜbersetzeTextInGegebeneKultur(item, kulturInfo, true));
                }

                // Fülle Textboxen mit Werten
                data.ReportDocumentValues.Add("Datum", DateTime.Now);
                // Adds project and report values and the two parts list tables.
                FülleWerte_Stueckliste(ref data, kulturInfo);

                // The new document replaces _xpsDokument, so after this call Drucke prints the
                // parts list instead of any earlier general report.
                _xpsDokument = reportDocument.CreateXpsDocument(data);
                documentViewer.Document = _xpsDokument.GetFixedDocumentSequence();
                documentViewer.UpdateLayout();
            }
            catch (DirectoryNotFoundException ex)
            {
                Fehler.Info("Der angegebene Pfad der Druckvorlage kann nicht aufgelöst werden! " +
                    @"Wenden Sie sich bitte an einen Systemadministrator um den Pfad auf 'Verwaltung\Drucken' umzusetzen.", ex, true);
            }
            catch (Exception ex)
            {
                Fehler.Info(ex, true);
            }

            documentViewer.FitToHeight(); //Dokument auf Fensterhöhe strecken 
        }



        /// <summary>
        /// Setzt alle Textzeilen und Ergebnistabellen im Report.
        /// </summary>
        /// <param name="data">Reportdaten die ausgefüllt werden sollen</param>
        /// <param name="kultur">Ausgewählte Kultur, wird benötigt um die Werte sprachspezifisch zu setzen</param>
        /// <param name="position">Index der zu druckenden Position. Bei -1 wird die ausgewählte Position verwendet.</param>
        private void FülleWerte_Allgemein(ref ReportData data, CultureInfo kultur, int position = -1)
        {
            // Position -1 takes model.KSTObject. Any other value indexes model.Positionen, so
            // values outside 0 to Count-1 throw.
            ProjektViewModel model = (ProjektViewModel)DataContext;
            KstMain aktuellePosition;

            if (position == -1)
            {
                aktuellePosition = model.KSTObject;
            }
            else
            {
                aktuellePosition = model.Positionen[position];
            }

            // Start der Werte aus anderen Modulen
            // Projekt
            data.ReportDocumentValues.Add("ReportProjektInformation", model.ProjektName);
            data.ReportDocumentValues.Add("ReportProjektBemerkung", model.ProjektBemerkung);
            data.ReportDocumentValues.Add("ReportProjektNr", model.ProjektNummer);

            // Seitenzeichnung
            data.ReportDocumentValues.Add("ReportPositionsname", aktuellePosition.ItemPosName);
            string txtImp = "";
            // A remark of '_' counts as no remark and is printed empty. Any other value, including
            // an empty one, is printed as it is.
            if (aktuellePosition.ItemPosBem != "_")
            {
                txtImp = aktuellePosition.ItemPosBem;
            }
            data.ReportDocumentValues.Add("ReportItemPosBem", txtImp);

            // Hinweise
            string res;
            string hinweise = "";
            // Each hint is translated. An untranslatable hint is logged and printed with a
            // trailing '*'. Empty translations are skipped, and the rest are joined with line
            // breaks. For example, hints translating to 'x', '' and 'y' give 'x', a new line, then
            // 'y'.
            foreach (string item in aktuellePosition.AusdruckHinweise)
            {
                res = "";
                try { res = Lokalisation.ÜbersetzeTextInGegebeneKultur(item, kultur); }
                catch (Exception)
                { Fehler.Info("Hinweis (Ausdruck) nicht übersetzbar:" + item + " (hinzugefügt wurde ein \"*\"-Zeichen vor/hinter dem Text)", true, true); res = item + "*"; }

                if (res != "")
                {
                    if (hinweise != "") { hinweise += Environment.NewLine; }
                    hinweise += res;
                }
            }
            data.ReportDocumentValues.Add("ReportAusdruckHinweis", hinweise);

            // Bericht
            data.ReportDocumentValues.Add("ReportBerichtsnummer", model.Fußzeile1);
            data.ReportDocumentValues.Add("ReportBerichtszeilenumbruch", model.Fußzeile2);
            data.ReportDocumentValues.Add("ReportInformationISOProgrammversion", aktuellePosition.Programmversion);
            data.ReportDocumentValues.Add("ReportProjektort", aktuellePosition.Projektort);

            // ISOKORB-Komponente
            data.ReportDocumentValues.Add("ReportItemAnschlussCode", aktuellePosition.ItemAnschlussCode);
            // The template key ReportItemAnschlussHinweis receives StrAnzahlModule.
            data.ReportDocumentValues.Add("ReportItemAnschlussHinweis", aktuellePosition.StrAnzahlModule);

            // Trägerblech
            data.ReportDocumentValues.Add("ReportItemBezeichnungLangHAT", aktuellePosition.ItemTraegerForm);
            data.ReportDocumentValues.Add("ReportItemTraegerName", aktuellePosition.ItemTraegerName);
            data.ReportDocumentValues.Add("ReportItemTraegerHoehe", aktuellePosition.ItemTraegerHoehe);
            data.ReportDocumentValues.Add("ReportItemTraegerBreite", aktuellePosition.ItemTraegerBreite);
            data.ReportDocumentValues.Add("ReportItemTraegerBreiteStegblech", aktuellePosition.ItemTraegerTflange);
            data.ReportDocumentValues.Add("ReportItemTraegerDickeStegblech", aktuellePosition.ItemTraegerTsteg);

            // Stirnplatte
            data.ReportDocumentValues.Add("ReportItemStPlStahlguete", aktuellePosition.ItemPlMatId);
            data.ReportDocumentValues.Add("ReportItemStPlHoehe", aktuellePosition.ItemStPlHoehe);
            data.ReportDocumentValues.Add("ReportItemStPlBreite", aktuellePosition.ItemStPlBreite);
            // When StplStatus is false, the end plate thickness is printed as 0. For example, a
            // thickness of 15 with StplStatus false shows 0.
            double StplDicke = aktuellePosition.ItemStPlDicke;
            if (!aktuellePosition.StplStatus)
                StplDicke = 0;
            data.ReportDocumentValues.Add("ReportItemStPlDicke", StplDicke);

            // Belastung
            data.ReportDocumentValues.Add("ReportItemLoadLf1My", aktuellePosition.ItemLoadLf1My);
            data.ReportDocumentValues.Add("ReportItemLoadLf1Vz", aktuellePosition.ItemLoadLf1Vz);
            data.ReportDocumentValues.Add("ReportItemLoadLf1Nx", aktuellePosition.ItemLoadLf1Nx);
            data.ReportDocumentValues.Add("ReportItemLoadLf1Mz", aktuellePosition.ItemLoadLf1Mz);
            data.ReportDocumentValues.Add("ReportItemLoadLf1Vy", aktuellePosition.ItemLoadLf1Vy);
            data.ReportDocumentValues.Add("ReportItemLoadLf1Name", aktuellePosition.ItemLoadLf1Name);
            data.ReportDocumentValues.Add("ReportItemLoadLf2My", aktuellePosition.ItemLoadLf2My);
            data.ReportDocumentValues.Add("ReportItemLoadLf2Vz", aktuellePosition.ItemLoadLf2Vz);
            data.ReportDocumentValues.Add("ReportItemLoadLf2Nx", aktuellePosition.ItemLoadLf2Nx);
            data.ReportDocumentValues.Add("ReportItemLoadLf2Mz", aktuellePosition.ItemLoadLf2Mz);
            data.ReportDocumentValues.Add("ReportItemLoadLf2Vy", aktuellePosition.ItemLoadLf2Vy);
            data.ReportDocumentValues.Add("ReportItemLoadLf2Name", aktuellePosition.ItemLoadLf2Name);

            // Bolzen
            data.ReportDocumentValues.Add("ReportItemBolzenGewinde", aktuellePosition.StrModulGewinde);
            data.ReportDocumentValues.Add("ReportItemBolzenDurchmesser", aktuellePosition.ModulBreite);
            data.ReportDocumentValues.Add("ReportItemBolzenLaenge", aktuellePosition.StrModulhöhe);
            data.ReportDocumentValues.Add("ReportItemAbstandUeberStirnplatte", aktuellePosition.ModulTiefe);
            data.ReportDocumentValues.Add("ReportItemGewindeLochabstand", aktuellePosition.GSAbstand);

            // Einheiten
            data.ReportDocumentValues.Add("ReportEinheitLaenge", model.EinheitenViewModel.Laenge.CulturContent(kultur));
            data.ReportDocumentValues.Add("ReportEinheitKraft", model.EinheitenViewModel.Kraft.CulturContent(kultur));
            data.ReportDocumentValues.Add("ReportEinheitMoment", model.EinheitenViewModel.Moment.CulturContent(kultur));

            // Ergebnisse
            data.ReportDocumentValues.Add("ReportErgebnisAusnutzungLf1", Math.Round(aktuellePosition.GesamtAusnutzungLf1, 2).ToString(KST_Main.StrNumberFormat));
            data.ReportDocumentValues.Add("ReportErgebnisAusnutzungLf2", Math.Round(aktuellePosition.GesamtAusnutzungLf2, 2).ToString(KST_Main.StrNumberFormat)); ;

            // A load case counts as present only if its flag is set and its total utilisation is
            // above zero.
            bool lf1Vorh = aktuellePosition.Lf1Vorhanden && aktuellePosition.GesamtAusnutzungLf1 > 0;
            bool lf2Vorh = aktuellePosition.Lf2Vorhanden && aktuellePosition.GesamtAusnutzungLf2 > 0;

            // The Lf1 and Lf2 asterisks mark a missing case, and the total gets one only when
            // neither case is present. All three are set when NachweisOk is false. For example,
            // Lf1 at 0.6, Lf2 absent and NachweisOk true give '', '*' and ''.
            string tmp = "";
            if (!(lf1Vorh) || !(aktuellePosition.NachweisOk))
                tmp = "*";
            data.ReportDocumentValues.Add("ReportErgebnisAusnutzungLf1Sternchen", tmp);

            tmp = "";
            if (!(lf2Vorh) || !(aktuellePosition.NachweisOk))
                tmp = "*";
            data.ReportDocumentValues.Add("ReportErgebnisAusnutzungLf2Sternchen", tmp);

            tmp = "";
            if (!(lf1Vorh || lf2Vorh) || !(aktuellePosition.NachweisOk))
                tmp = "*";
            data.ReportDocumentValues.Add("ReportErgebnisAusnutzungGesamtSternchen", tmp);


            List<List<KstModulParameter.KstModulData>> ergebnis;
            DataTable tableEinzel, tableGesamt, tableSumme, tableNachweis;

            // Ergebnistabelle einmalig für jede Krafteinwirkung erstellen
            ergebnis = aktuellePosition.GetAnschlussErgLf1Liste();
            tableEinzel = ErgebnisViewModel.CreateLastFallErgebnissDataTable(ergebnis, model.Einheiten, kultur);
            tableEinzel.TableName = "tableErgebnisseEinzelCalculate";
            // The header table has one row per column of the result table. Each column name is
            // translated into the chosen culture in the loop below.
            tableGesamt = ErstelleÜberschriftenTabelle(tableEinzel);
            foreach (DataRow r in tableGesamt.Rows)
                r[0] = Lokalisation.ÜbersetzeTextInGegebeneKultur(r[0].ToString(), kultur);

            ergebnis = aktuellePosition.GetAnschlussErgLf2Liste();
            tableSumme = ErgebnisViewModel.CreateLastFallErgebnissDataTable(ergebnis, model.Einheiten, kultur);
            tableSumme.TableName = "tableErgebnisseEinzelCalculate2";
            tableNachweis = ErstelleÜberschriftenTabelle(tableSumme);
            foreach (DataRow r in tableNachweis.Rows)
                r[0] = Lokalisation.ÜbersetzeTextInGegebeneKultur(r[0].ToString(), kultur);

            // Weiter Textzeilen für die Ergebnistabelle setzen
            tmp = "";
            // Title of the anchor rod check, with the force unit in brackets in the chosen
            // culture.
            tmp = Lokalisation.ÜbersetzeTextInGegebeneKultur("Einzelnachweis Ankerstab", kultur) + " [" + model.EinheitenViewModel.Kraft.CulturContent(kultur) + "]";
            data.ReportDocumentValues.Add("ReportErgebnisAusnutzungTitle1", tmp);
            tmp = Lokalisation.ÜbersetzeTextInGegebeneKultur("Lastfall 1; ständig / vorübergehend", kultur);
            data.ReportDocumentValues.Add("ReportErgebnisAusnutzungTitle2", tmp);
            tmp = Lokalisation.ÜbersetzeTextInGegebeneKultur("Lastfall 2; außergewöhnlich", kultur);
            data.ReportDocumentValues.Add("ReportErgebnisAusnutzungTitle3", tmp);

            // Tabelle für LF 1 und LF 2
            data.DataTables.Add(tableGesamt);
            data.DataTables.Add(tableEinzel);
            data.DataTables.Add(tableNachweis);
            data.DataTables.Add(tableSumme);

            // Weitere Hinweise
            tmp = "";
            // With AltenNamenAnzeigen, a translated note with a leading '*' comes first, followed
            // by a line break.
            if (aktuellePosition.AltenNamenAnzeigen)
            {
                tmp = "*" + Lokalisation.ÜbersetzeTextInGegebeneKultur("Hinweis: Namenstyp geändert", kultur) + Environment.NewLine;
            }
            // Standard names come from NormTranslator without the culture argument. Only the
            // connecting words are translated into kultur.
            tmp += NormTranslator.GetNormTranslation("DIN EN") + " " + Lokalisation.ÜbersetzeTextInGegebeneKultur("und", kultur);
            tmp += Environment.NewLine;
            tmp += NormTranslator.GetNormTranslation("DIN") + " " + Lokalisation.ÜbersetzeTextInGegebeneKultur("Gültigkeitstext", kultur);
            data.ReportDocumentValues.Add("ReportPositionNormHinweis", tmp);
        }

        /// <summary>
        /// Fills the parts list values. The project and report text comes from the model, and the
        /// program version and place come from model.KSTObject. Each of the two tables gets the
        /// name under which it is added.
        /// </summary>
        private void FülleWerte_Stueckliste(ref ReportData data, CultureInfo kultur)
        {
            ProjektViewModel model = (ProjektViewModel)DataContext;

            // Start der Werte im Dokument
            // Projekt
            data.ReportDocumentValues.Add("Reportge5002_cbProjektBezeichnung", model.ProjektName);
            data.ReportDocumentValues.Add("Reportge5002_pbProjektBemerkung", model.ProjektBemerkung);
            data.ReportDocumentValues.Add("Reportge5002_cbProjektNr", model.ProjektNummer);

            // Bericht
            data.ReportDocumentValues.Add("Reportge5002_cbBerichtsnummer", model.Fußzeile1);
            data.ReportDocumentValues.Add("Reportge5002_cbBerichtsnummerUmbruch", model.Fußzeile2);
            data.ReportDocumentValues.Add("Reportge5002_cbProgrammversion", model.KSTObject.Programmversion);
            data.ReportDocumentValues.Add("Reportge5002_cbProjektort", model.KSTObject.Projektort);
            
            // Stückliste
            DataTable stlDaten = model.StücklisteTabelle(kultur);
            stlDaten.TableName = "tableStEinzelbauteile";
            data.DataTables.Add(stlDaten);
            // The variable is reused, and the first table is already added, so it keeps its own
            // name while the sum table gets tableStSummen.
            stlDaten = model.StücklisteSummenTabelle(kultur);
            stlDaten.TableName = "tableStSummen";
            data.DataTables.Add(stlDaten);
        }

        /// <summary>
        /// Redraws the CAD window under the name buffered when a report was built, which undoes the
        /// report layers drawn by the handlers. It does nothing if no report was built since the
        /// last call or if the CAD window is missing, and clearing the buffer limits it to one
        /// redraw.
        /// </summary>
        public void Beende()
        {
            if (_andockfensterCAD != null && _andockfensterCAD.DokumentDwgFenster != null && _cadFensternameAktiv != null)
            {
                var model = (ProjektViewModel)DataContext;
                model.CadViewModel.ZeichneNeu(_cadFensternameAktiv);
                _cadFensternameAktiv = null;
            }
        }

        /// <summary>
        /// Macht aus einer Ergebnistabelle eine Überschriftentabelle
        /// </summary>
        /// <param name="datenTabelle">Eingang: Datentabelle aus GetSummenArrayData (((für mehrere Anschlusscode)))</param>
        /// <returns>gibt die Überschriftentabelle zurück</returns>
        private DataTable ErstelleÜberschriftenTabelle(DataTable datenTabelle)
        {
            // The table has one unnamed column, and each row of it holds one header text.
            System.Data.DataTable überschriftenTabelle = new System.Data.DataTable();
            überschriftenTabelle.Columns.Add();

            DataRow row;
            string tmpStr;
            foreach (DataColumn item in datenTabelle.Columns)
            {
                row = überschriftenTabelle.NewRow();
                tmpStr = item.ColumnName;
                // Removes the suffixes _0 to _8 from the column name in order, so a '_9' suffix
                // stays. For example, 'Zug_3' becomes 'Zug', while 'A_12' loses '_1' and becomes
                // 'A2'.
                for (int i = 0; i < 9; i++)
                {
                    tmpStr = tmpStr.Replace("_" + i.ToString(), "");
                }
                row[0] = tmpStr;
                überschriftenTabelle.Rows.Add(row);
            }

            // The name is the source table name plus 'Headline', for example
            // tableErgebnisseEinzelCalculate2Headline.
            überschriftenTabelle.TableName = datenTabelle.TableName + "Headline";
            return überschriftenTabelle;
        }

        /// <summary>
        /// Will be called if an image check fails.
        /// This event is useful to logging the image name. Or to handle an exception occurred.
        /// </summary>
        private void reportDocument_ImageError(object sender, ImageErrorEventArgs e)
        {
            // Marks the image error as handled.
            e.Handled = true;//Suppress exceptions
        }

        /// <summary>
        /// Supplies the CAD images of the report. It only acts while the control is visible;
        /// otherwise image sources are not set here.
        /// </summary>
        private void reportDocument_ImageProcessing(object sender, Sollavex.Druck.Reports.ImageEventArgs e)
        {
            if (IsVisible == true)
            {
                ProjektViewModel model = (ProjektViewModel)DataContext;
                Bitmap bitmap = null;

                if (!string.IsNullOrEmpty(e.Image.Name))
                {
                    // Two image names are accepted for each picture. The side drawing is captured
                    // at 1000 by 500 and the plan at 1000 by 800.
                    if (e.Image.Name == "PositionZeichnung_Seite1" || e.Image.Name == "reportPositionsZeichnng_Seite1")
                    {
                        if (_andockfensterCAD != null && _andockfensterCAD.DokumentDwgFenster != null)
                        {
                            // The redraw switches the CAD window to the report drawing before
                            // capturing. The window keeps that state until Beende redraws the
                            // buffered name.
                            model.CadViewModel.ZeichneNeu("reportDruckZeichnung"); // CadLayer der Zeichnung anpassen (umschalten u.ä.)
                            bitmap = _andockfensterCAD.DokumentDwgFenster.GibBitmap(1000, 500);
                        }
                    }
                    else if (e.Image.Name == "PositionPlan" || e.Image.Name == "reportPositionsPlanung")
                    {
                        if (_andockfensterCAD != null && _andockfensterCAD.DokumentDwgFenster != null)
                        {
                            model.CadViewModel.ZeichneNeu("reportDruckPlanung");
                            bitmap = _andockfensterCAD.DokumentDwgFenster.GibBitmap(1000, 800);
                        }
                    }
                    else
                    {
                        // An unknown name, or an empty name in the branch below, only logs a
                        // message. No bitmap is made, and the image keeps its template content.
                        Fehler.Info("Bild .Name: ReportDocument_ImageProcessing: was bitte willst du mir denn hier für ein Bildname schicken?: " + e.Image.Name);
                    }
                }
                else
                {
                    Fehler.Info("Bild .Name leer: ReportDocument_ImageProcessing: was bitte ist das denn für ein unbekannter name?");
                }

                if (bitmap != null)
                {
                    var mem = new MemoryStream();

                    // The bitmap is saved as BMP into memory and decoded into a BitmapImage. The
                    // position must be reset to 0 after Save, or decoding would start at the end
                    // of the stream.
                    bitmap.Save(mem, ImageFormat.Bmp);
                    mem.Position = 0;
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    image.StreamSource = mem;
                    image.EndInit();

                    e.Image.Source = image;
                }
            }
        }

        /// <summary>
        /// Marks the viewbox error as handled.
        /// </summary>
        private void ReportDocument_ViewboxError(object sender, ViewboxErrorEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Fills the CAD viewboxes of the template with XAML drawings, one view per viewbox name.
        /// Each view first redraws the CAD window with its own layer, side and angle.
        /// </summary>
        private void ReportDocument_ViewboxProcessing(object sender, ViewboxEventArgs e)
        {
            ProjektViewModel model = (ProjektViewModel)DataContext;

            // hinterlegen der richtigen Zeichnung 
            Grid zeichnungGrid = null;

            // For imperial length units the factor becomes 1/25.4, about 0.03937, and GibXaml
            // receives that instead of 1.0.
            double einheitenFaktor = 1.0;
            if (model.EinheitenViewModel.Laenge.EinheitenSystem == Models.Einheiten.EinheitenModel.EinheitenSystem.imperial) // Fucking USA!!! ... Wann erbarmen sie sich endlich metrisch zu rechnen?
            {
                einheitenFaktor /= 25.4;
            }

            if (e.Viewbox != null)
            {
                object winkelObj;
                // The angle is read from the values of the ReportData currently being processed
                // and passed as text to every redraw below.
                e.ReportDocument.CurrentData.ReportDocumentValues.TryGetValue("ProjektWinkel", out winkelObj);
                string winkel = winkelObj.ToString();

                // The isometric view uses the 3D layer with the angle only. The other three views
                // use the 2D layer with the front, side or top view.
                if (e.Viewbox.Name == "pCADIsometrischeAnsicht")
                {
                    if (_andockfensterCAD != null && _andockfensterCAD.DokumentDwgFenster != null)
                    {
                        string layerSicht = "3D";
                        model.CadViewModel.ZeichneNeu(layerSicht, winkel);
                        zeichnungGrid = _andockfensterCAD.DokumentDwgFenster.GibXaml(einheitenFaktor);
                    }
                }
                else if (e.Viewbox.Name == "pCADVorderseite")
                {
                    if (_andockfensterCAD != null && _andockfensterCAD.DokumentDwgFenster != null)
                    {
                        model.CadViewModel.ZeichneNeu("2D", CADViewModel.SeitenAnsicht.Vorn, winkel);
                        zeichnungGrid = _andockfensterCAD.DokumentDwgFenster.GibXaml(einheitenFaktor);
                    }
                }
                else if (e.Viewbox.Name == "pCADSeitlich")
                {
                    if (_andockfensterCAD != null && _andockfensterCAD.DokumentDwgFenster != null)
                    {
                        model.CadViewModel.ZeichneNeu("2D", CADViewModel.SeitenAnsicht.Seitlich, winkel);
                        zeichnungGrid = _andockfensterCAD.DokumentDwgFenster.GibXaml(einheitenFaktor);
                    }
                }
                else if (e.Viewbox.Name == "pCADVonOben")
                {
                    if (_andockfensterCAD != null && _andockfensterCAD.DokumentDwgFenster != null)
                    {
                        model.CadViewModel.ZeichneNeu("2D", CADViewModel.SeitenAnsicht.Oben, winkel);
                        zeichnungGrid = _andockfensterCAD.DokumentDwgFenster.GibXaml(einheitenFaktor);
                    }
                }
                else
                {
                    Fehler.Info("ReportDocument_ViewboxProcessing: Was bitte viewboxname schickst du denn hier? " + e.Viewbox.Name);
                }
            }
            else
            {
                Fehler.Info("ReportDocument_ViewboxProcessing: keine Viewbox mitgegeben?");
            }


            // The viewbox content is replaced only when a drawing was produced. Otherwise the
            // template's own content stays, and Uid marks the viewbox as holding a report drawing.
            if (e.Viewbox != null && zeichnungGrid != null)
            {
                e.Viewbox.Child = zeichnungGrid;
                e.Viewbox.Uid = "zeichnunginreport";
            }
        }
    }
}
