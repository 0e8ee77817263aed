/*
 * Keeps the recently opened project paths as one semicolon-separated string in the application
 * settings and mirrors the existing files among them into a shared list of
 * ProjektÖffnenZuletztElement controls. Assoziiere must run first, because Initialisiere and
 * AktualisiereDateiliste fill the list it receives and hand the stored ProjektÖffnen to each new
 * element. FügeHinzu moves or inserts a path at the front, writes the list back to the settings
 * and then rebuilds the controls.
 */
using Sollavex.Gemeinsam.Allgemein;
using IsokorbKST.View.Steuerelemente;
using System.Collections;
using System.Collections.Generic;

namespace IsokorbKST.Projekt
{
    internal class ZuletztGeöffneteDateien
    {
        private List<ProjektÖffnenZuletztElement> _dateiElemente;
        private ProjektÖffnen _projektÖffnen;

        public ArrayList DateienZuletztGeöffnet
        {
            get
            {
                // Split always returns at least one entry, so index 0 exists even for an empty
                // setting. Shorter lists are padded with empty strings up to the maximum, and
                // longer lists are not cut.
                ArrayList res = new ArrayList(
                        Properties.Settings.Default.DateienZuletztGeöffnet.Split(';')
                    );
                if (res.Count < Properties.Settings.Default.DateienZuletztGeöffnetAnzahlMaximum)
                {
                    int num = Properties.Settings.Default.DateienZuletztGeöffnetAnzahlMaximum - res.Count;
                    for (int i = 0; i < num; i++)
                    {
                        res.Add("");
                    }
                }
                return res;

            }
            set
            {
                // The empty padding entries are joined too, so the stored string keeps its full
                // length, e.g. "a;b;;".
                Properties.Settings.Default.DateienZuletztGeöffnet = string.Join(";", value.ToArray());
            }
        }

        public void Assoziiere(ref ProjektÖffnen projektÖffnen, ref List<ProjektÖffnenZuletztElement> dateiElemente)
        {
            _dateiElemente = dateiElemente;
            _projektÖffnen = projektÖffnen;
        }

        public void Initialisiere()
        {
            AktualisiereDateiliste();
        }

        public void AktualisiereDateiliste()
        {
            ArrayList pfade = new ArrayList();
            pfade.AddRange(DateienZuletztGeöffnet);
            // Control i is paired with path i: an element is reused or created for each path that
            // is not empty and whose file exists.
            for (int i = 0; i < pfade.Count; i++)
            {
                string pfadName = (string)pfade[i];
                if (!string.IsNullOrEmpty(pfadName) && Datei.IstDateiVorhanden(pfadName))
                {
                    ProjektÖffnenZuletztElement element;

                    // Falls größer als vorhandene Elemente, neues erstellen.
                    if (i > _dateiElemente.Count - 1)
                    {
                        // A new element gets references to the opener and to this list before it
                        // is added.
                        element = new ProjektÖffnenZuletztElement();
                        ZuletztGeöffneteDateien zuletztGeöffneteDateien = this;
                        element.Assoziiere(ref _projektÖffnen, ref zuletztGeöffneteDateien);
                        // Element hinzufügen.
                        _dateiElemente.Add(element);
                    }
                    else
                    {
                        // vorhandes Element benutzen.
                        element = _dateiElemente[i];
                    }

                    // Element konfigurieren.
                    element.DockPanel.Uid = pfadName;
                    // All three Uids hold the full path, while the visible texts split it into
                    // file name and directory.
                    element.Datei.Text = Datei.GibDateiname(pfadName);
                    element.Datei.Uid = pfadName;
                    element.Pfad.Text = Datei.GibPfad(pfadName);
                    element.Pfad.Uid = pfadName;
                }
                else
                {
                    // The decrement makes the loop check index i again, so elements at that
                    // position keep being removed while the list is still longer than i.
                    if (_dateiElemente.Count > i)
                    {
                        _dateiElemente.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        public void FügeHinzu(string dateiPfadUndName)
        {
            ArrayList pfade = DateienZuletztGeöffnet;
            // A known path only moves to the front, so the count stays the same.
            if (pfade.Contains(dateiPfadUndName))
            {
                // An Pos 0 verschieben.
                pfade.Remove(dateiPfadUndName);
                pfade.Insert(0, dateiPfadUndName);
            }
            else
            {
                // Füge an Pos 0 hinzu
                pfade.Insert(0, dateiPfadUndName);
                // After the insert, index maximum is the entry pushed past the limit. With a
                // maximum of 5, [a,b,c,d,""] plus e gives [e,a,b,c,d].
                pfade.RemoveAt(Properties.Settings.Default.DateienZuletztGeöffnetAnzahlMaximum);
            }
            DateienZuletztGeöffnet = pfade;
            AktualisiereDateiliste();
        }

        public string ZuletztVerwendeterSpeicherPfad()
        {
            ArrayList pfade = DateienZuletztGeöffnet;
            // The first entry is the most recent path, and an empty entry is returned unchanged as
            // "".
            string pfadname = (string)pfade[0];
            if (pfadname != "")
            {
                pfadname = Datei.GibPfad(pfadname);
            }

            return pfadname;
        }
    }
}
