/*
 * Backs the file menu's backstage. It wires the embedded new, open, print, update and property
 * views to one shared project view model, and it turns focus on the save tabs into saving. Saving
 * runs through Speichere, which decides between doing nothing, prompting, showing a file dialog or
 * overwriting in place. The dialog path ends in the two-argument SpeichereUnter, which writes
 * through Einstellungen and moves the file lock to the new path. SpeichereSicherheitskopie writes
 * a sibling file whose name carries the backup substring, and _keineSicherheitsKopie suppresses it
 * while a real save runs. Assoziiere must run once, after DataContext holds a ProjektViewModel and
 * before any save method.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using Sollavex.Gemeinsam.Allgemein;
using Sollavex.Gemeinsam.Logbuch;
using Sollavex.Gemeinsam.WPF.Sprache;
using DragEventArgs = System.Windows.DragEventArgs;
using Point = System.Windows.Point;
using IsokorbKST.Projekt;

namespace IsokorbKST.View.Steuerelemente
{
    /// <summary>
    /// Ansichttyp für den Inhalt des Menüs, das zu öffnen ist, wenn auf die Schaltfläche 'Datei' geklickt wird.
    /// </summary>
    public partial class Projekt
    {
        /// <summary>
        /// Das Hauptfenster, an dem diese Komponenten assoziiert ist.
        /// </summary>
        private Hauptfenster _hauptfenster;

        /// <summary>
        /// DataContext von Projekt und Untersteuerelemente.
        /// </summary>
        private ViewModels.ProjektViewModel _viewModel;

        /// <summary>
        /// Allein ein Name für die Datei angegeben wird, erst dann wird sie gespeichert.
        /// </summary>
        internal bool echterSpeicherNameVergeben;

        /// <summary>
        /// Ist die Speicherung aufgerufen worden, um die datei nach der Aktion nicht vergeben zu lassen.
        /// </summary>
        internal bool _keineSicherheitsKopie;

        /// <summary>
        /// Pfad und Name der Datei, die offen gehalten wird wegen Zugriffssperre.
        /// </summary>
        internal string _speicherDateiPfad;

        /// <summary>
        /// Zum Sperren der Datei, in der Eigenschaften gespeichert sind, gegen Löschung.  
        /// </summary>
        private FileStream _offeneProjektDatei;

        /// <summary>
        /// AUflisten der Methoden zum Sperren der Datei bzw.Entsperren.  
        /// </summary>
        /// <param name="DateiPfad">Pfad der Datei.</param>
        internal void SperreDatei(string DateiPfad)
        {
            //Alte Datei entsperren, wenn neue Datei.
            if (_speicherDateiPfad != DateiPfad)
            {
                // Closes the handle on the previous file so it is no longer locked once the
                // project moves to another path.
                EntsperreDatei();
                _speicherDateiPfad = DateiPfad;
            }
            //Datei für Löschung sperren:
            try
            {
                // Holding this stream open keeps a write handle on the file, and FileStream's
                // default share mode lets others only read it, so the file cannot be deleted or
                // overwritten elsewhere while the project is open. FileMode.Open fails if the file
                // does not exist, which lands in the catch below.
                _offeneProjektDatei = new FileStream(_speicherDateiPfad, FileMode.Open, FileAccess.Write);
            }
            catch (Exception fehler)
            {
                // A failed lock is only reported; the project stays usable without it.
                Fehler.Info(Properties.Resources.FehlerBeimSperrenDerDatei, fehler, true);
            }
        }

        internal void SperreDatei()
        {
            // Re-locks the last recorded path, for example after EntsperreDatei released it; with
            // no path recorded nothing is locked.
            if (_speicherDateiPfad != "")
            {
                SperreDatei(_speicherDateiPfad);
            }
        }

        internal void EntsperreDatei()
        {
            if (_offeneProjektDatei != null)
            {
                // Closing and nulling the field makes repeated calls harmless and lets SperreDatei
                // open a fresh stream.
                _offeneProjektDatei.Close();
                _offeneProjektDatei.Dispose();
                _offeneProjektDatei = null;
            }
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="Projekt"/>-Klasse.
        /// </summary>
        public Projekt()
        {
            InitializeComponent();
            // Stays false until the first real save through SpeichereUnter(path, false), so a new
            // project is first saved through the file dialog.
            echterSpeicherNameVergeben = false;
        }

        public void Assoziiere(Hauptfenster hauptfenster)
        {
            // A local copy is needed because this cannot be passed by ref.
            var projekt = this;
            _hauptfenster = hauptfenster;
            // DataContext must already hold a ProjektViewModel here; the same instance is handed
            // to every child view so they all share it.
            Drucken.DataContext = (ViewModels.ProjektViewModel) DataContext;
            Drucken.Assoziiere(ref hauptfenster, ref projekt);

            //Projekt Neu:
            ProjektNeu.Assoziiere(ref _hauptfenster, ref projekt);
            ProjektNeu.DataContext = (ViewModels.ProjektViewModel) DataContext;

            //Projekt Öffnen:
            ProjektÖffnen.DataContext = (ViewModels.ProjektViewModel) DataContext;
            ProjektÖffnen.Assoziiere(ref hauptfenster, ref projekt);

            //Programm Updates
            ProgrammUpdate.DataContext = (ViewModels.ProjektViewModel) DataContext;
            ProgrammUpdate.Assoziiere(ref projekt);

            //Projekt Eigenschaften:
            ProjektEigenschaften.DataContext = (ViewModels.ProjektViewModel) DataContext;

            //Projekt Exportieren:
            ProjektExportieren.DataContext = (ViewModels.ProjektViewModel) DataContext;

            //Projekt Speichern 
            ProjektSpeichernBackstageTab.DataContext = (ViewModels.ProjektViewModel) DataContext;

            // Kept in a field because the save methods use it; without Assoziiere they would fail
            // on the null field.
            _viewModel = (ViewModels.ProjektViewModel) DataContext;
            _viewModel.ProjektOrtGeändert += ProjektOrtGeändert;
            // Called once directly so the support contact shows the current value before the first
            // location change.
            ProjektOrtGeändert(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Projekt speichern unter vorgegebenem name.
        /// </summary>
        /// <param name="nachfragen">Rückkopplung vom Benutzer einholen.</param>
        /// <returns>DialogResult entsprechend der Auswahl des Benutzers.</returns>
        public DialogResult Speichere(bool nachfragen)
        {
            // Returns Yes when written, No when nothing was written by choice or because nothing
            // changed, and Cancel when the user aborted or a dialog failed.
            var r = DialogResult.Cancel;

            // Suppresses backups for the whole save; every return path below resets it to false.
            _keineSicherheitsKopie = true;
            // If the current name is a backup file, the name is turned back into the real one and
            // that backup is deleted once the save succeeds, e.g. with substring S the name
            // Plan + S + .ext becomes Plan.ext.
            var sicherheitsKopie = "";
            if (Einstellungen.DateiName.Contains(Properties.Settings.Default.SicherheitsDateiSubstring))
            {
                sicherheitsKopie = Einstellungen.DateiName;
                Einstellungen.DateiName = Einstellungen.DateiName.Replace(Properties.Settings.Default.SicherheitsDateiSubstring, "");
            }

            // A never-saved project on a silent save always goes to the dialog, even when
            // unchanged.
            if (!nachfragen && !echterSpeicherNameVergeben)
            {
                r = SpeichereUnter();
                if (r == DialogResult.Yes && sicherheitsKopie != "")
                {
                    LöscheSicherheitskopie(sicherheitsKopie);
                }
                _keineSicherheitsKopie = false;
                return r;
            }

            // Nachfragen
            var dirty = false;
            if (_viewModel != null)
            {
                dirty = _viewModel.ProjektWurdeGeaendert;
            }

            // Falls das Projekt sich nicht ändert, dann die Datei nicht überschreiben
            if (!dirty)
            {
                // An unchanged project is not rewritten; No tells callers that no save happened.
                r = DialogResult.No;
                _keineSicherheitsKopie = false;
                return r;
            }

            // Das Projekt ist schon geändert, dann fragen
            r = DialogResult.Yes;
            // Only with prompting does the user choose; a silent save of a changed project
            // proceeds as Yes.
            if (nachfragen)
                r = System.Windows.Forms.MessageBox.Show(Lokalisation.GebeLaenderspezifischenText("TextSpeichern"),
                   Lokalisation.GebeLaenderspezifischenText("SpeichernAufruf"), MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);

            if (r == DialogResult.No)
            {
                _keineSicherheitsKopie = false;
                return r;
            }
            if (r == DialogResult.Cancel)
            {
                _keineSicherheitsKopie = false;
                return r;
            }

            // Runs before any branch that writes, so both the file dialog and the direct overwrite
            // see the current state.
            _viewModel.SpeichereProjekt();

            if (Einstellungen.DateiName == "")
            {
                r = SpeichereUnter();
                // A cancelled dialog asks again when prompting; without prompting r becomes Yes
                // and the dialog is simply shown again, so the loop ends only with a successful
                // save or a No or Cancel answer.
                while (r == DialogResult.Cancel)
                {
                    r = DialogResult.Yes;
                    if (nachfragen)
                        r = System.Windows.Forms.MessageBox.Show(Lokalisation.GebeLaenderspezifischenText("TextSpeichern"),
                       Lokalisation.GebeLaenderspezifischenText("SpeichernAufruf"),
                       MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (r == DialogResult.No)
                    {
                        _keineSicherheitsKopie = false;
                        return r;
                    }
                    if (r == DialogResult.Cancel)
                    {
                        _keineSicherheitsKopie = false;
                        return r;
                    }
                    r = SpeichereUnter();
                }

                // Moves the backstage away from the save tab after the dialog path.
                ProjektEigenschaftenBackstageTab.IsSelected = true;
            }
            else
            {
                // Checked again after _viewModel.SpeichereProjekt; when the name was already
                // cleaned at the start, this finds nothing.
                if (Einstellungen.DateiName.Contains(Properties.Settings.Default.SicherheitsDateiSubstring))
                {
                    LöscheSicherheitskopie(Einstellungen.DateiName);
                    Einstellungen.DateiName = Einstellungen.DateiName.Replace(Properties.Settings.Default.SicherheitsDateiSubstring, "");
                }

                // A name exists but was never confirmed by a real save, so the dialog is shown
                // with the same retry loop as above.
                if (!echterSpeicherNameVergeben)
                {
                    r = SpeichereUnter();
                    while (r == DialogResult.Cancel)
                    {
                        r = DialogResult.Yes;
                        if (nachfragen)
                            r = System.Windows.Forms.MessageBox.Show(Lokalisation.GebeLaenderspezifischenText("TextSpeichern"),
                           Lokalisation.GebeLaenderspezifischenText("SpeichernAufruf"),
                           MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        if (r == DialogResult.No)
                        {
                            _keineSicherheitsKopie = false;
                            return r;
                        }
                        if (r == DialogResult.Cancel)
                        {
                            _keineSicherheitsKopie = false;
                            return r;
                        }
                        r = SpeichereUnter();
                    }
                }
                else
                {
                    // With a confirmed name the file is overwritten in place with no dialog;
                    // passing false moves the lock and clears the changed flag.
                    try
                    {
                        r = SpeichereUnter(Einstellungen.DateiName, false);
                    }
                    catch (Exception fehler)
                    {
                        Fehler.Info(Properties.Resources.FehlerBeimSpeichernDesProjektes, fehler, true);
                        SperreDatei();
                        r = DialogResult.Cancel;
                    }
                }
                _hauptfenster.MRibbon.IsApplicationMenuOpen = false;
            }
            if (r == DialogResult.Yes && sicherheitsKopie != "")
            {
                LöscheSicherheitskopie(sicherheitsKopie);
            }
            _keineSicherheitsKopie = false;
            return r;
        }

        /// <summary>
        /// Speichert in einer Datei, die nur die Verbindung enthält.
        /// </summary>
        public void SpeichereSicherheitskopie()
        {
            // Any failure while building the name or writing is only reported.
            try
            {
                // Skipped while a save or save-as has the flag set.
                if (_keineSicherheitsKopie)
                {
                    return;
                }
                var pfadUndDateiname = Einstellungen.DateiName;
                var neuerPfadUndDateiname = "";

                //Verbindung speichern:
                _viewModel.SpeichereProjekt();

                // This call also creates the fallback folder if the last used one is missing.
                var zuletztVerwendeterPfad = GetIsokorbAktuellesSpeichernPfad();

                // A never-named project gets its backup in the last used folder, e.g. folder C:\P\
                // gives C:\P\Verbindung + S + .ext.
                if (pfadUndDateiname == "")
                {
                    pfadUndDateiname = "Verbindung";
                    pfadUndDateiname = zuletztVerwendeterPfad + pfadUndDateiname;
                }
                else
                {
                    // Removes the extension so the substring can go before it: C:\P\Plan.ext
                    // becomes C:\P\Plan, then C:\P\Plan + S + .ext.
                    pfadUndDateiname = pfadUndDateiname.Replace("." + Einstellungen.DateiEndung, "");
                }
                // A name that already carries the substring is not marked twice.
                if (!pfadUndDateiname.Contains(Properties.Settings.Default.SicherheitsDateiSubstring))
                {
                    neuerPfadUndDateiname = pfadUndDateiname + Properties.Settings.Default.SicherheitsDateiSubstring + "." + Einstellungen.DateiEndung;
                }
                else
                {
                    neuerPfadUndDateiname = pfadUndDateiname + "." + Einstellungen.DateiEndung;
                }
                // Passing true leaves the lock, the recent-files list, the window title and the
                // changed flag untouched.
                SpeichereUnter(neuerPfadUndDateiname, true);

            }
            catch (Exception fehler)
            {
                Fehler.Info(Properties.Resources.FehlerBeimSpeichernDerSicherungskopie, fehler, true);
            }
        }

        public void LöscheSicherheitskopie(string dateiName)
        {
            var tmpDateiInfo = new FileInfo(dateiName);
            try
            {
                if (tmpDateiInfo.Exists)
                {
                    tmpDateiInfo.Delete();
                }
                else
                {
                    // A missing file is reported together with its path instead of being thrown.
                    Fehler.Info(Properties.Resources.ExportPfadIstNichtGültig + dateiName);
                }
            }
            catch (IOException fehler)
            {
                // Both catch clauses report the same message, so an IO failure and any other
                // failure are treated alike.
                Fehler.Info(Properties.Resources.FehlerBeimLöschenDerSicherungskopie, fehler, true);
            }
            catch (Exception fehler)
            {
                Fehler.Info(Properties.Resources.FehlerBeimLöschenDerSicherungskopie, fehler, true);
            }
        }


        /// <summary>
        /// Diese Methode ruft einen SaveFileDialog auf, um dem Datei einen Pfad und Namen anzugeben. 
        /// </summary>
        /// <returns> Die Kennzeichnung, ob der Anwender bestätigt hat oder ob er den SaveFileDialog abgebrochen hat.</returns>
        private DialogResult SpeichereUnter()
        {
            var r = DialogResult.Cancel;
            try
            {
                _viewModel.SpeichereProjekt();

                var projektName = "";
                // A confirmed name is offered without the backup substring and extension;
                // otherwise the project's own name, or Verbindung when that is empty.
                if (echterSpeicherNameVergeben)
                {
                    var tmpDateiname = Einstellungen.DateiName.Replace(Properties.Settings.Default.SicherheitsDateiSubstring, "");
                    projektName = Path.GetFileNameWithoutExtension(tmpDateiname);
                }
                else
                {
                    projektName = @"Verbindung";
                    if (_viewModel.ProjektName != "")
                    {
                        projektName = _viewModel.ProjektName;
                    }
                }

                var zuletztVerwendeterPfad = GetIsokorbAktuellesSpeichernPfad();
                // Builds the full suggested path, e.g. C:\P\ + Plan + .ext; only its file-name
                // part becomes the dialog's suggestion.
                var pfadUndDateiname = zuletztVerwendeterPfad + projektName + @"." + Einstellungen.DateiEndung;
                // Both filter entries match only the project extension, and OverwritePrompt asks
                // before replacing an existing file.
                var spwiafsw = new SaveFileDialog
                {
                    FileName = Path.GetFileNameWithoutExtension(pfadUndDateiname),
                    InitialDirectory = zuletztVerwendeterPfad,
                    Filter =
                        Properties.Resources.VerbindungsAufzählungenDesDateityps + @"|*." + Einstellungen.DateiEndung + @"|All files (*.*)|*." + Einstellungen.DateiEndung,
                    FilterIndex = 1,
                    DefaultExt = Einstellungen.DateiEndung,
                    AddExtension = true,
                    OverwritePrompt = true
                };


                // Any result other than OK, including closing the dialog, becomes Cancel.
                if (DialogResult.OK == spwiafsw.ShowDialog())
                {
                    // The typed extension is dropped and the project extension is appended below,
                    // e.g. C:\P\Plan.txt becomes C:\P\Plan.ext.
                    var dateinammeUnko = Path.GetDirectoryName(spwiafsw.FileName) + @"\" +
                                         Path.GetFileNameWithoutExtension(spwiafsw.FileName);

                    // Only the first filter is accepted; choosing the second entry reports an
                    // undefined extension and returns Cancel without saving.
                    switch (spwiafsw.FilterIndex)
                    {
                        case 1:
                            dateinammeUnko = dateinammeUnko + @"." + Einstellungen.DateiEndung;
                            // The backup of the current file is deleted before the project takes
                            // its new name.
                            if (Einstellungen.DateiName.Contains(Properties.Settings.Default.SicherheitsDateiSubstring))
                            {

                                LöscheSicherheitskopie(Einstellungen.DateiName);
                            }

                            r = SpeichereUnter(dateinammeUnko, false);
                            break;
                        default:
                            Fehler.Info(Properties.Resources.DateiEndungIstNichtDefiniert);
                            r = DialogResult.Cancel;
                            break;
                    }
                }
                else
                {
                    r = DialogResult.Cancel;
                }

                // Runs after both OK and Cancel, so the backstage always leaves the save tab.
                ProjektEigenschaftenBackstageTab.IsSelected = true;
                return r;
            }
            catch (Exception fehler)
            {
                // Errors from the view model, the dialog or the write end as Cancel, which makes
                // the retry loops in Speichere ask again.
                Fehler.Info(Properties.Resources.FehlerBeimSpeichernDesProjektes, fehler, true);
                return DialogResult.Cancel;
            }
        }


        /// <summary>
        /// Pfad und Dateiname übergeben, in welche das Dokument Als neue Datei gespeichert wird.
        /// </summary>
        /// <param name="pfadUndDateiname">Name und Pfad der Datei.</param>
        /// <param name="istSicherungskopie">Kontrolle, ob es eine Sicherungsdatei.</param>
        public DialogResult SpeichereUnter(string pfadUndDateiname, bool istSicherungskopie = false)
        {
            // Always Yes; errors from the write are not caught here and reach the caller.
            var r = DialogResult.Yes;

            // Zugriffsperre entfernen
            if (istSicherungskopie == false)
            {
                // Released before writing: if Einstellungen.SpeichereUnter opens the same path for
                // writing, the held handle, shared only for reading, would refuse it.
                EntsperreDatei();
            }

            // Backup copies use this same call; only the steps under the two flag checks tell the
            // two kinds of save apart.
            Einstellungen.SpeichereUnter(pfadUndDateiname);

            // Zugriffssperre für neuen Speicherpfad setzen
            //
            if (istSicherungskopie == false)
            {
                if (!echterSpeicherNameVergeben)
                {
                    // From now on Speichere overwrites this path directly instead of showing a
                    // dialog.
                    echterSpeicherNameVergeben = true;
                }

                ProjektÖffnen.ProjektÖffnenZuletzt.FügeHinzu(pfadUndDateiname);

                _hauptfenster.DocumentName = Datei.GibDateiname(pfadUndDateiname);

                // Clears the changed flag so the next Speichere without changes returns No.
                _viewModel.ProjektWurdeGeaendert = false;

                // Locks the new path; the old handle was already closed above.
                SperreDatei(pfadUndDateiname);
            }
            return r;
        }

        public void Blob(bool dataSaved, string blobEvent)
        {
            try
            {
                // Sends the view model's positions together with whether the save wrote data and
                // the event name; failures are reported, not thrown.
                Einstellungen.Blob(_viewModel.Positionen, dataSaved, blobEvent);
            }
            catch (Exception fehler)
            {
                Fehler.Info(Properties.Resources.FehlerBeimÜbertragen, fehler, true);
            }
        }

        #region Pfad-Aufsuchen

        public string GetIsokorbAktuellesSpeichernPfad()
        {
            string r;
            // Uses the folder of the confirmed file, otherwise the last used folder from the
            // recent-files list.
            if (echterSpeicherNameVergeben)
            {
                r = Path.GetDirectoryName(Einstellungen.DateiName);
            }
            else
            {
                r = ProjektÖffnen.ProjektÖffnenZuletzt.ZuletztVerwendeterSpeicherPfad();
            }

            // Adds the trailing backslash so callers can append a file name directly; an empty
            // result stays empty.
            if (r != "" && !r.EndsWith(@"\"))
            {
                r += @"\";
            }

            // An empty or missing folder falls back to the subfolder IsokorbKST_Rechner in the
            // Documents folder, e.g. ...\Documents\IsokorbKST_Rechner\, which is created when
            // absent.
            if (!Directory.Exists(r))
            {
                var verzeichnis = Environment.GetFolderPath(Environment.SpecialFolder.Personal).ToString();
                r = verzeichnis + @"\IsokorbKST_Rechner\";

                if (!Directory.Exists(r))
                {
                    Directory.CreateDirectory(r);
                }
            }
            return r;
        }

        #endregion

        #region Steuerelemente-Ereignisse

        /// <summary>
        /// Beendet das Programm.
        /// </summary>
        /// <param name="sender">Klasse des Absenders.</param>
        /// <param name="e">übergebene Routinenargumente</param>
        private void OnProgrammAusschaltenClick(object sender, RoutedEventArgs e)
        {
            // The tab is wired to GotFocus, so merely focusing it closes the main window.
            System.Windows.Application.Current.MainWindow.Close();
            if (System.Windows.Application.Current.MainWindow != null)
            {
                _hauptfenster.MRibbon.IsApplicationMenuOpen = false;
            }
        }

        internal void OnBackstageTabClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The tab's x:Name serves as the help topic key; a sender of another type throws
                // here and is reported.
                string tag = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.BackstageTab) sender).Name;
                _hauptfenster.AndockfensterHilfe.GeheZu(tag);
            }
            catch (Exception fehler)
            {
                Fehler.Info(Properties.Resources.UnerwarteterFehler, fehler, true);
            }
        }

        internal void OnProjektSpeichernButtonClick(object sender, RoutedEventArgs e)
        {
            // Fires on focus of the save tab, so entering the tab saves right away without
            // prompting.
            _hauptfenster.AndockfensterHilfe.GeheZu("ProjektSpeichernBackstageTab");

            var existed = Speichere(false);
            // Cancel means nothing was done, so no event is sent; No still sends an event with
            // dataSaved false.
            if (existed != DialogResult.Cancel)
            {
                // Bei Speichern unter änderung wird nicht benötigt. 
                Blob(existed == DialogResult.Yes, "SpeichernAufruf");
            }
        }

        internal void OnProjektSpeichernUnterButtonClick(object sender, RoutedEventArgs e)
        {
            // Set before the dialog so no backup is written while it is open; reset at the end.
            _keineSicherheitsKopie = true;
            _hauptfenster.AndockfensterHilfe.GeheZu("ProjektSpeichernUnterBackstageTab");

            var existed = SpeichereUnter();
            if (existed != DialogResult.Cancel)
            {
                // Bei Speichern unter änderung wird nicht benötigt.
                Blob(existed == DialogResult.Yes, "SpeichernAufruf");
            }

            // Moves selection off the tab whose focus started the save.
            ProjektEigenschaftenBackstageTab.IsSelected = true;
            _keineSicherheitsKopie = false;
        }

        /// <summary>
        /// Wird ausgeführt, wenn sich der Speicherort geändert hat. Die Supportinformationen werden aktualisiert.
        /// </summary>
        /// <param name="sender">Auslöser des Ereignissen.</param>
        /// <param name="eventArgs">Zusatzinformationen über das Ereigniss.</param>
        private void ProjektOrtGeändert(object sender, EventArgs eventArgs)
        {
            // Supportinformationen ändern
            var DateiMail = _viewModel.KSTObject.Email;
            // The support control takes the email stored with the project data.
            Support1.SupportControl1.Email = DateiMail;
        }

        #endregion
    }
}
