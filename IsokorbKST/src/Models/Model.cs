/*
 * Keeps the state of a beam connection design project as private fields that copy the values of
 * the current calculation object, KSTObject, which is one entry of the observable Projekt
 * collection. Each public Setze method writes its value into KSTObject and calls
 * AktualisiereEigenschaftenUndErgebnis. That call copies every value back, raises
 * EigenschaftenGeändert when any copy changed, restarts the autosave timer and then raises
 * ErgebnisGeändert. Switching positions swaps KSTObject for another collection entry and runs the
 * same refresh. Saving writes each position as keyed values into the shared settings project, and
 * loading reads those keys back or takes finished objects from the reader for older files.
 */
using Sollavex.Gemeinsam.Logbuch;
using Sollavex.Gemeinsam.WPF.Sprache;
using Ixlavio.Calculation.Isokorb.KST.Isokorb;
using Ixlavio.Calculation.Isokorb.KST.Main;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;

using System.Reflection;
using System.Windows;
using System.Windows.Threading;

namespace IsokorbKST.Models
{
    /// <summary>
    /// Only KSTObject and the entries of Projekt hold calculation data; every other field is a copy
    /// that callers read through the getters. Code that changes KSTObject directly must then call
    /// AktualisiereEigenschaftenUndErgebnis, or the copies, the events and the autosave timer will
    /// not follow the new values.
    /// </summary>
    public class Model
    {
        /// <summary>
        /// Details zu den Bemessungsergebnissen eines einzelnen KSTs.
        /// </summary>
        public KstMain KSTObject { get; private set; }

        /// <summary>
        /// Variable, die den Namen des Projektes enthaelt.
        /// </summary>
        private string _projektName;

        /// <summary>
        /// Eigenschaft, die den Namen des Projektes enthaelt.
        /// </summary>
        public string ProjektName
        {
            // Set only by SetzeProjektName or by a load. The setter rejects the empty string, so
            // after Initialisiere the name stays empty until a non-empty one is given.
            get
            {
                return _projektName;
            }
        }

        /// <summary>
        /// Variable, die die Bemerkungen zum Projekt enthaelt.
        /// </summary>
        private string _projektBemerkung;

        /// <summary>
        /// Eigenschaft, die die Bemerkungen zum Projekt enthaelt.
        /// </summary>
        public string ProjektBemerkung
        {
            get
            {
                return _projektBemerkung;
            }
        }

        /// <summary>
        /// Variable, die die Nummer des Projektes enthaelt.
        /// </summary>
        private string _projektNummer;

        /// <summary>
        /// Eigenschaft, die die Nummer des Projektes enthaelt.
        /// </summary>
        public string ProjektNummer
        {
            get
            {
                return _projektNummer;
            }
        }

        /// <summary>
        /// Variable, die den Nutzer des Projektes enthaelt.
        /// </summary>
        private string _projektNutzer;

        /// <summary>
        /// Eigenschaft, die die den Nutzer des Projektes enthaelt.
        /// </summary>
        public string ProjektNutzer
        {
            get
            {
                return _projektNutzer;
            }
        }

        /// <summary>
        /// Variable, die den Dateinamen des Projektes enthaelt.
        /// </summary>
        private string _projektDateiName;

        /// <summary>
        /// Eigenschaft, die den Dateinamen des Projektes enthaelt.
        /// </summary>
        public string ProjektDateiName
        {
            get
            {
                // Holds the full path given to SetzeProjektEigenschaften. It is null for a project
                // that was never loaded, and the older-format load leaves it as it was.
                return _projektDateiName;
            }
        }

        /// <summary>
        /// Variable, das Datum, wann die Datei von diesem Projekt erstellt wurde, enthaelt.
        /// </summary>
        private string _projektDateiDatumErstellt;

        /// <summary>
        /// Eigenschaft, das Datum, wann die Datei von diesem Projekt erstellt wurde, enthaelt.
        /// </summary>
        public string ProjektDateiDatumErstellt
        {
            // Text produced from FileInfo.CreationTime in the current culture when a loaded file
            // exists. The older-format load sets it to null, and a path that no longer exists
            // leaves the earlier value.
            get
            {
                return _projektDateiDatumErstellt;
            }
        }

        /// <summary>
        /// Variable, das Datum, wann die Datei von diesem Projekt zum letzten mal geändert wurde, enthaelt.
        /// </summary>
        private string _projektDateiDatumGeändert;

        /// <summary>
        /// Eigenschaft, das Datum, wann die Datei von diesem Projekt zum letzten mal geändert wurde, enthaelt.
        /// </summary>
        public string ProjektDateiDatumGeändert
        {
            // Same source and rules as the creation date, but taken from LastWriteTime, so it
            // shows the state of the file at load time and not of the project held in memory.
            get
            {
                return _projektDateiDatumGeändert;
            }
        }

        /// <summary>
        /// Variable, welches die GUID des Projektes enthält.
        /// </summary>
        private string _projektGUID;

        /// <summary>
        /// Eigenschaft, welches die GUID des Projektes enthält.
        /// </summary>
        public string ProjektGUID
        {
            get
            {
                // Lazy creation means the getter never returns null, even if something cleared the
                // field. Initialisiere already assigns a fresh GUID, and SetzeProjektEigenschaften
                // replaces it with the one stored in the loaded project.
                if (_projektGUID == null)
                    _projektGUID = Guid.NewGuid().ToString();
                return _projektGUID;
            }
        }

        private string _kstMainVersion;

        public string KstMainVersion
        {
            get => _kstMainVersion;
        }


        /// <summary>
        /// Variable die den Namen der aktuellen Position des Projektes enthaelt.
        /// </summary>
        private string _positionsName;

        /// <summary>
        /// Eigenschaft die den Namen der aktuellen Position des Projektes enthaelt.
        /// </summary>
        public string Positionsname
        {
            get
            {
                return _positionsName;
            }
        }

        /// <summary>
        /// Variable, die die Bemerkungen zur aktuellen Position enthaelt.
        /// </summary>
        private string _positionsBemerkung;

        /// <summary>
        /// Eigenschaft, die die Bemerkungen zur aktuellen Position enthaelt.
        /// </summary>
        public string PositionsBemerkung
        {
            get
            {
                return _positionsBemerkung;
            }
        }

        /// <summary>
        /// Variable, die die Anzahl der Kerne der aktuellen Position enthaelt.
        /// </summary>
        private int _positionsAnzahl;

        /// <summary>
        /// Eigenschaft, die die Anzahl der Kerne der aktuellen Position enthaelt.
        /// </summary>
        public int PositionsAnzahl
        {
            // Copied from KSTObject.ItemPosNo in Initialisiere and by each refresh, so after a
            // position switch it holds the count of the position that is now current.
            get
            {
                return _positionsAnzahl;
            }
        }

        /// <summary>
        /// Variable, die den Namen der neu hinzuzufuegenden Position enthaelt.
        /// </summary>
        private string _neuePositionName;

        /// <summary>
        /// Eigenschaft, die den Namen der neu hinzuzufuegenden Position enthaelt.
        /// </summary>
        public string NeuePositionName
        {
            // Last name given to SetzeNeuePosition, or the default position name of the
            // calculation object after Initialisiere; a null argument to that setter is stored as
            // "Pos1".
            get
            {
                return _neuePositionName;
            }
        }

        /// <summary>
        /// Variable, die angibt, ob eine Position kopiert werden soll.
        /// </summary>
        private bool _positionKopieren;

        /// <summary>
        /// Eigenschaft, die angibt, ob eine Position kopiert werden soll.
        /// </summary>
        public bool PositionKopieren
        {
            // False between calls: SetzePositionKopieren sets it to true only while a copy is made
            // and resets it on both success and failure.
            get
            {
                return _positionKopieren;
            }
        }

        /// <summary>
        /// Variable, die angibt, ob eine Position geloescht werden soll.
        /// </summary>
        private bool _positionLöschen;

        /// <summary>
        /// Eigenschaft, die angibt, ob eine Position geloescht werden soll.
        /// </summary>
        public bool PositionLöschen
        {
            // Stays false, because SetzePositionLöschen resets it after each deletion; each call
            // with true therefore deletes again.
            get
            {
                return _positionLöschen;
            }
        }

        /// <summary>
        /// Variable, die den Positionsindex der aktuellen Position enthaelt.
        /// </summary>
        private int _indexAktuellePosition;

        /// <summary>
        /// Eigenschaft, die den Positionsindex der aktuellen Position enthaelt.
        /// </summary>
        public int IndexAktuellePosition
        {
            // Index into Projekt that AktuellePositionBearbeiten uses to pick KSTObject. It is set
            // to 0 by ErstelleNeuesProjekt and by both load paths.
            get
            {
                return _indexAktuellePosition;
            }
        }

        /// <summary>
        /// Variable, die den Namen des Fensters enthaelt.
        /// </summary>
        private string _fensterName;

        /// <summary>
        /// Eigenschaft, die den Namen des Fensters enthaelt.
        /// </summary>
        public string Fenstername
        {
            get
            {
                return _fensterName;
            }
        }

        /// <summary>
        /// Variable, die angibt, ob das Programm automatisch das Projekt speichern soll.
        /// </summary>
        private bool _automatischesSpeichern;

        /// <summary>
        /// Eigenschaft, die angibt, ob das Programm automatisch das Projekt speichern soll.
        /// </summary>
        public bool AutomatischesSpeichern
        {
            // Kept in step with the timer only by SetzeAutomatischesSpeichern;
            // AktualisiereEigenschaften reads it to decide whether a change restarts the timer.
            get
            {
                return _automatischesSpeichern;
            }
        }

        /// <summary>
        /// Variable, die das Einheitensystem enthaelt.
        /// </summary>
        private Models.Einheiten.EinheitenModel.EinheitenSystem _einheitenSystem;

        /// <summary>
        /// Variable, die angibt, ob das Schwingungskriterium nicht erfuellt wird.
        /// </summary>
        private bool _schwingungNichtGut;

        /// <summary>
        /// Variable, die ob der Nachweis vom Lastfall 1 erfuellt wurde.
        /// </summary>
        private bool _nachweisLf1Ok;

        /// <summary>
        /// Eigenschaft, die ob der Nachweis vom Lastfall 1 erfuellt wurde.
        /// </summary>
        public bool NachweisLf1Ok
        {
            // Check results have no setter. They are copied from KSTObject on every refresh, and a
            // flip counts as a change that raises EigenschaftenGeändert.
            get
            {
                return _nachweisLf1Ok;
            }
        }

        /// <summary>
        /// Variable, die ob der Nachweis vom Lastfall 2 erfuellt wurde.
        /// </summary>
        private bool _nachweisLf2Ok;

        /// <summary>
        /// Eigenschaft, die ob der Nachweis vom Lastfall 2 erfuellt wurde.
        /// </summary>
        public bool NachweisLf2Ok { get => _nachweisLf2Ok; }

        /// <summary>
        /// Variable, die ob der Nachweis der Stirnplatte erfuellt wurde.
        /// </summary>
        private bool _nachweisStirnplatteOk;

        /// <summary>
        /// Eigenschaft, die ob der Nachweis der Stirnplatte erfuellt wurde.
        /// </summary>
        public bool NachweisStirnplatteOk { get => _nachweisStirnplatteOk; }

        /// <summary>
        /// Variable, die ob die Berechnung der minimalen konstruktiven Momente erfuellt wurde.
        /// </summary>
        private bool _nachweisMPOk;

        /// <summary>
        /// Eigenschaft, die ob die Berechnung der minimalen konstruktiven Momente erfuellt wurde.
        /// </summary>
        public bool NachweisMPOk { get => _nachweisMPOk; }

        /// <summary>
        /// Variable zur Kommunikation mit dem Ergebnisdatengrid.
        /// </summary>
        public ObservableCollection<Ergebniselement> Ergebnis { get; private set; }

        /// <summary>
        /// Alle KSTs eines Projektes innerhalb eines Treesource zum refreshen.
        /// </summary>
        public ObservableCollection<KstMain> Projekt { get; private set; }

        /// <summary>
        /// Variable die die möglichen Trägerformen enthaelt.
        /// </summary>
        private List<string> _trägerFormListe;

        /// <summary>
        /// Variable die die aktuelle Trägerform enthaelt.
        /// </summary>
        private string _trägerForm;

        /// <summary>
        /// Variable die enthält ob ein Listenträger benutzt wird.
        /// </summary>
        private bool _istListenTraeger;

        /// <summary>
        /// Variable die die möglichen Trägertypen enthaelt.
        /// </summary>
        private List<string> _trägerTypListe;

        /// <summary>
        /// Variable die den aktuelle Trägertyp enthaelt.
        /// </summary>
        private string _trägerTyp;

        /// <summary>
        /// Variable die die möglichen Trägernamen enhaelt.
        /// </summary>
        private List<string> _trägerNameListe;

        /// <summary>
        /// Variable die den Namen des aktuellen Trägers enthaelt.
        /// </summary>
        private string _trägerName;

        /// <summary>
        /// Variable die den Trägerstegblechhaken des Trägers enthaelt.
        /// </summary>
        private double _hnTräger;

        /// <summary>
        /// Variable die die Höhe des Trägers enthaelt.
        /// </summary>
        private double _höheTräger;

        /// <summary>
        /// Variable die die Breite des Trägers enthaelt.
        /// </summary>
        private double _breiteTräger;

        /// <summary>
        /// Variable die die Flansche des Trägers enthaelt.
        /// </summary>
        private double _flangeTräger;

        /// <summary>
        /// Variable die die Stegbreite des Trägers enthaelt.
        /// </summary>
        private double _stegTräger;

        /// <summary>
        /// Variable die den Ausrundungsradius des Trägers enthaelt.
        /// </summary>
        private double _rTräger;

        /// <summary>
        /// Variable die den Abstand der Schlitze des Trägers enthaelt.
        /// </summary>
        private double _uTräger;

        /// <summary>
        /// Variable die die Höhe der Stirnplatte enthaelt.
        /// </summary>
        private double _höheStirnplatte;

        /// <summary>
        /// Variable die die Breite der Stirnplatte enthaelt.
        /// </summary>
        private double _breiteStirnplatte;

        /// <summary>
        /// Variable die die Dicke der Stirnplatte enthaelt.
        /// </summary>
        private double _dickeStirnplatte;

        /// <summary>
        /// Variable die den Anstand der beiden Schraubenreihen zum Trägerstegblech enthaelt.
        /// </summary>
        private double _htStirnplatte;

        /// <summary>
        /// Variable die den Abstand der 4 Schraubenreihen enthaelt.
        /// </summary>
        private double _hbStirnplatte;

        /// <summary>
        /// Variable die die möglichen Stirnplattenmaterialien enthaelt.
        /// </summary>
        private List<string> _materialListe;

        /// <summary>
        /// Variable die das aktuelle Stirnplattenmaterial enthaelt.
        /// </summary>
        private string _material;

        /// <summary>
        /// Variable die enthält ob nur eine Querkraft aber kein Moment benutzt werden kann
        /// </summary>
        private bool _hinweisNurQuerkraft;

        /// <summary>
        /// Variable die für Lastfall2 enthält ob nur eine Querkraft aber kein Moment benutzt werden kann   
        /// </summary>
        private bool _hinweisNurQuerkraftLf2;

        /// <summary>
        /// Variable die das aktuelle konstruktive Moment des Lastfalles 1 enthaelt.
        /// Sprachvariante von z.B. "KONSTR_Moment (Überprüfung mit Mindestmoment) in kNm"
        /// </summary>
        private double _konstruktMomentLf1;

        /// <summary>
        /// Variable die das aktuelle konstruktive Moment des Lastfalles 2 enthaelt.
        /// Sprachvariante von z.B. "KONSTR_Moment (Überprüfung mit Mindestmoment) in kNm"
        /// </summary>
        private double _konstruktMomentLf2;


        /// <summary>
        /// Variable die die aktuelle Moment um Y des Lastfalles 1 enthaelt.
        /// </summary>
        private double _momentYLastfall1;

        /// <summary>
        /// Variable die die aktuelle Querkraft um Z des Lastfalles 1 enthaelt.
        /// </summary>
        private double _querkraftZLastfall1;

        /// <summary>
        /// Variable die die aktuelle Normalkraft des Lastfalles 1 enthaelt.
        /// </summary>
        private double _normalkraftLastfall1;

        /// <summary>
        /// Variable die die aktuelle Moment um Z des Lastfalles 1 enthaelt.
        /// </summary>
        private double _momentZLastfall1;

        /// <summary>
        /// Variable die die aktuelle Querkraft um Y des Lastfalles 1 enthaelt.
        /// </summary>
        private double _querkraftYLastfall1;

        /// <summary>
        /// Variable die die aktuelle Moment um X des Lastfalles 1 enthaelt.
        /// </summary>
        private double _momentXLastfall1;

        /// <summary>
        /// Variable die den Namen des Lastfalles 1 enthaelt.
        /// </summary>
        private string _lastfall1Name;


        /// <summary>
        /// Variable die die aktuelle Moment um Y des Lastfalles 2 enthaelt.
        /// </summary>
        private double _momentYLastfall2;

        /// <summary>
        /// Variable die die aktuelle Querkraft um Z des Lastfalles 2 enthaelt.
        /// </summary>
        private double _querkraftZLastfall2;

        /// <summary>
        /// Variable die die aktuelle Normalkraft des Lastfalles 2 enthaelt.
        /// </summary>
        private double _normalkraftLastfall2;

        /// <summary>
        /// Variable die die aktuelle Moment um Z des Lastfalles 2 enthaelt.
        /// </summary>
        private double _momentZLastfall2;

        /// <summary>
        /// Variable die die aktuelle Querkraft um Y des Lastfalles 2 enthaelt.
        /// </summary>
        private double _querkraftYLastfall2;

        /// <summary>
        /// Variable die die aktuelle Moment um X des Lastfalles 2 enthaelt.
        /// </summary>
        private double _momentXLastfall2;

        /// <summary>
        /// Variable die den Namen des Lastfalles 2 enthaelt.
        /// </summary>
        private string _lastfall2Name;

        /// <summary>
        /// Variable die enthält, ob mit Erdbeben gerechnet wird
        /// </summary>
        private bool _erdbeben;

        /// <summary>
        /// Variable die enthält ob die AnschlussArt manuell gewählt wurde
        /// </summary>
        private bool _istAnschlussManuell;

        /// <summary>
        /// Variable die die aktuelle Anschlussart enthaelt.
        /// </summary>
        private string _anschlussTyp;

        /// <summary>
        /// Variable die die möglichen Anordnungen an der Stirnplatte enthaelt.
        /// </summary>
        private List<string> _anordnungsListe;

        /// <summary>
        /// Variable die die aktuelle Anordnung an der Stirnplatte enthaelt.
        /// </summary>
        private string _anordnungModul;

        /// <summary>
        /// Variable die die möglichen Spalten enthaelt.
        /// </summary>
        private List<int> _spaltenListe;

        /// <summary>
        /// Variable die die aktuelle Spalteanzahl enthaelt.
        /// </summary>
        private int _spalten;

        /// <summary>
        /// Variable die die möglichen Anordnungen nach Ixlavio Bombodur® TWP enthaelt.
        /// </summary>
        private List<string> _kstTypenListe;

        /// <summary>
        /// Variable die die aktuelle Anordnunge nach Ixlavio Bombodur® TWP enthaelt.
        /// </summary>
        private string _kstTyp;

        /// <summary>
        /// Variable die enthält, ob der Stanzkonus des Stahlkerns abgeschnitten wird
        /// </summary>
        private bool _mitAbgeschnittenemDämmkörper;

        /// <summary>
        /// Variable die den Achsabstand zum Träger  der Außenreihe (Horizontal)  enthaelt.
        /// </summary>
        private double _bo1AchsabstandAußen;

        /// <summary>
        /// Variable die den Achsabstand zum Träger  der Innenreihe 1 (Horizontal)  enthaelt.
        /// </summary>
        private double _bi1AchsabstandInnen;

        /// <summary>
        /// Variable die den Achsabstand zum Träger  der Innenreihe 2 (Horizontal) enthaelt.
        /// </summary>
        private double _bi2AchsabstandInnen;

        /// <summary>
        /// Variable die den Achsabstand zum Träger  der Innenreihe 3  (Horizontal) enthaelt.
        /// </summary>
        private double _bi3AchsabstandInnen;

        /// <summary>
        /// Variable die den Achsabstand zum Träger der Innenreihe (Vertikal) enthaelt.
        /// </summary>
        private double _ba1Achsabstand;

        /// <summary>
        /// Variable die die möglichen Projektorte enthaelt.
        /// </summary>
        private List<string> _projektOrtListe;

        /// <summary>
        /// Eigenschaft, die alle Projektorte als Key enthält und als Object die dazugehörige Kultur
        /// </summary>
        public Dictionary<string, string> ProjektOrtKulturen { get; private set; }

        /// <summary>
        /// Variable die den aktuellen Projektort enthaelt.
        /// </summary>
        private string _projektOrt;

        /// <summary>
        /// Variable die die aktuelle Zulassung enthaelt.
        /// </summary>
        private string _zulassung;

        /// <summary>
        /// Timer, der das automatische Speichern steuert.
        /// </summary>
        internal DispatcherTimer _aktivitätsTimer;

        /// <summary>
        /// Eigenschaft die die Zulassung enthält
        /// </summary>
        public string Zulassung
        {
            get
            {
                return _zulassung;
            }
        }

        /// <summary>
        /// Eigenschaft, die die Anschlussart enthaelt.
        /// </summary>
        public string AnschlussTyp
        {
            // Holds the text form of a KstAnschlussTyp value taken from
            // KSTObject.ItemAnschlussAuto. SetzeAnschlussTypWennIstManuell derives
            // IstAnschlussManuell from it by comparing with the Manuell name.
            get
            {
                return _anschlussTyp;
            }
        }

        #region Events

        /// <summary>
        /// Tritt auf, wenn ein Ergebnis geändert wurde
        /// </summary>
        public event EventHandler ErgebnisGeändert;

        /// <summary>
        /// Tritt auf, wenn eine Eigenschaft geändert wurde
        /// </summary>
        public event EventHandler EigenschaftenGeändert;

        /// <summary>
        /// Tritt auf, wenn die kopierte Position gewechselt wird
        /// </summary>
        public event EventHandler AktuellePositionGeändert;

        #endregion

        /// <summary>
        /// Eigenschaft, die den Achsabstand zum Träger  der Außenreihe (Horizontal)  enthaelt.
        /// </summary>
        public double Bo1AchsabstandAußen
        {
            get
            {
                return _bo1AchsabstandAußen;
            }
        }

        /// <summary>
        /// Eigenschaft, die den Achsabstand zum Träger  der Innenreihe 1 (Horizontal)  enthaelt.
        /// </summary>
        public double Bi1AchsabstandInnen
        {
            get
            {
                return _bi1AchsabstandInnen;
            }
        }

        /// <summary>
        /// Eigenschaft, die den Achsabstand zum Träger  der Innenreihe 2 (Horizontal) enthaelt.
        /// </summary>
        public double Bi2AchsabstandInnen
        {
            get
            {
                return _bi2AchsabstandInnen;
            }
        }

        /// <summary>
        /// Eigenschaft, die den Achsabstand zum Träger  der Innenreihe 3  (Horizontal) enthaelt.
        /// </summary>
        public double Bi3AchsabstandInnen
        {
            get
            {
                return _bi3AchsabstandInnen;
            }
        }

        /// <summary>
        /// Eigenschaft, die den Achsabstand zum Träger der Innenreihe (Vertikal) enthaelt.
        /// </summary>
        public double Ba1Achsabstand
        {
            get
            {
                return _ba1Achsabstand;
            }
        }

        /// <summary>
        /// Eigenschaft, die angibt, ob das Schwingungskriterium erfuellt wird.
        /// </summary>
        public bool SchwingungNichtGut
        {
            get
            {
                return _schwingungNichtGut;
            }
        }

        /// <summary>
        /// Eigenschaft, die den Trägerstegblechhaken des Trägers enthaelt.
        /// </summary>
        public double HnTräger
        {
            // Geometry setters such as SetzeHnTräger reject negative input, so this value stays at
            // zero or above unless the calculation object reports something else back.
            get
            {
                return _hnTräger;
            }
        }

        /// <summary>
        /// Eigenschaft, die die Höhe des Trägers enthaelt.
        /// </summary>
        public double HöheTräger
        {
            get
            {
                return _höheTräger;
            }
        }

        /// <summary>
        /// Eigenschaft, die die Breite des Trägers enthaelt.
        /// </summary>
        public double BreiteTräger
        {
            get
            {
                return _breiteTräger;
            }
        }

        /// <summary>
        /// Eigenschaft, die die Flansche des Trägers enthaelt.
        /// </summary>
        public double FlangeTräger
        {
            get
            {
                return _flangeTräger;
            }
        }

        /// <summary>
        /// Eigenschaft, die die Stegbreite des Trägers enthaelt.
        /// </summary>
        public double StegTräger
        {
            get
            {
                return _stegTräger;
            }
        }

        /// <summary>
        /// Eigenschaft, die den Ausrundungsradius des Trägers enthaelt.
        /// </summary>
        public double RTräger
        {
            get
            {
                return _rTräger;
            }
        }

        /// <summary>
        /// Eigenschaft, die den Abstand der Schlitze des Trägers enthaelt.
        /// </summary>
        public double UTräger
        {
            get
            {
                return _uTräger;
            }
        }

        /// <summary>
        /// Eigenschaft, die die Höhe der Stirnplatte enthaelt.
        /// </summary>
        public double HöheStirnplatte
        {
            get
            {
                return _höheStirnplatte;
            }
        }

        /// <summary>
        /// Eigenschaft, die die Breite der Stirnplatte enthaelt.
        /// </summary>
        public double BreiteStirnplatte
        {
            get
            {
                return _breiteStirnplatte;
            }
        }

        /// <summary>
        /// Eigenschaft, die die Dicke der Stirnplatte enthaelt.
        /// </summary>
        public double DickeStirnplatte
        {
            get
            {
                return _dickeStirnplatte;
            }
        }

        /// <summary>
        /// Eigenschaft, die den Anstand der beiden Schraubenreihen zum Trägerstegblech enthaelt.
        /// </summary>
        public double HtStirnplatte
        {
            get
            {
                return _htStirnplatte;
            }
        }

        /// <summary>
        /// Eigenschaft, die den Abstand der 4 Schraubenreihen enthaelt.
        /// </summary>
        public double HbStirnplatte
        {
            get
            {
                return _hbStirnplatte;
            }
        }

        /// <summary>
        /// Eigenschaft die die möglichen Trägerformen enthaelt.
        /// </summary>
        public List<string> TrägerFormListe
        {
            // Replaced only by SetzeTrägerFormListe. The refresh never compares this list with
            // KSTObject, so it keeps the list from Initialisiere until that setter is called.
            get
            {
                return _trägerFormListe;
            }
        }

        /// <summary>
        /// Eigenschaft die die aktuelle Trägerform enthaelt.
        /// </summary>
        public string Trägerform
        {
            get
            {
                return _trägerForm;
            }
        }
        /// <summary>
        /// Eigenschaft die enthält, ob ein Listenträger benutzt wird
        /// </summary>
        public bool IstListenTraeger
        {
            get
            {
                return _istListenTraeger;
            }
        }

        /// <summary>
        /// Eigenschaft die die möglichen Trägertypen enthaelt.
        /// </summary>
        public List<string> TrägerTypListe
        {
            // Follows KSTObject.ItemTraegerTypList. The refresh replaces it whenever the
            // calculation object hands out a different list instance, and SetzeTrägerForm fetches
            // it right after a form change.
            get
            {
                return _trägerTypListe;
            }
        }

        /// <summary>
        /// Eigenschaft die den aktuellen Trägertyp enthaelt.
        /// </summary>
        public string TrägerTyp
        {
            get
            {
                return _trägerTyp;
            }
        }

        /// <summary>
        /// Eigenschaft die die möglichen Trägernamen enhaelt.
        /// </summary>
        public List<string> TrägerNameListe
        {
            // Replaced when the beam type changes, both in SetzeTrägerTyp and inside the refresh,
            // so the offered names always belong to the current type.
            get
            {
                return _trägerNameListe;
            }
        }

        /// <summary>
        /// Eigenschaft, die den Namen des aktuellen Träger enthaelt.
        /// </summary>
        public string TrägerName
        {
            get
            {
                return _trägerName;
            }
        }

        /// <summary>
        /// Eigenschaft, die die möglichen Stirnplattenmaterialien enthaelt.
        /// </summary>
        public List<string> MaterialListe
        {
            get
            {
                return _materialListe;
            }
        }

        /// <summary>
        /// Eigenschaft, die das aktuelle Stirnplattenmaterial enthaelt.
        /// </summary>
        public string Material
        {
            // Starts as S235, because Initialisiere forces that value into KSTObject before
            // copying it. A null material from KSTObject is ignored by the refresh, so a non-null
            // value is kept.
            get
            {
                return _material;
            }
        }

        /// <summary>
        /// Eigenschaft, die enthält ob nur eine Querkraft aber kein Moment benutzt werden kann
        /// </summary>
        public bool HinweisNurQuerkraft
        {
            // Derived by the calculation object and copied on each refresh. A change counts as a
            // property change, so listeners learn about it even when no input changed.
            get => _hinweisNurQuerkraft;
        }

        /// <summary>
        /// Eigenschaft, die enthält ob nur eine Querkraft aber kein Moment benutzt werden kann 
        /// im Falle von Lastfall2 
        /// </summary>
        public bool HinweisNurQuerkraftLf2
        {
            get => _hinweisNurQuerkraftLf2;
        }

        /// <summary>
        /// Minimum moment of load case 1 as computed by KSTObject.KonstrMomentLf1. There is no
        /// setter: the value only moves when the calculation object reports a new one during a
        /// refresh.
        /// </summary>
        public double KonstruktMomentLf1
        {
            get => _konstruktMomentLf1;
        }

        /// <summary>
        /// Load case 2 counterpart of KonstruktMomentLf1, refreshed from KSTObject.KonstrMomentLf2
        /// in the same pass.
        /// </summary>
        public double KonstruktMomentLf2
        {
            get => _konstruktMomentLf2;
        }

        /// <summary>
        /// Eigenschaft, die die aktuelle Moment um Y des Lastfalles 1 enthaelt.
        /// </summary>
        public double MomentYLastfall1
        {
            get
            {
                return _momentYLastfall1;
            }
        }

        /// <summary>
        /// Eigenschaft, die die aktuelle Querkraft um Z des Lastfalles 1 enthaelt.
        /// </summary>
        public double QuerkraftZLastfall1
        {
            get
            {
                return _querkraftZLastfall1;
            }
        }

        /// <summary>
        /// Eigenschaft, die die aktuelle Normalkraft des Lastfalles 1 enthaelt.
        /// </summary>
        public double NormalkraftLastfall1
        {
            get
            {
                return _normalkraftLastfall1;
            }
        }

        /// <summary>
        /// Eigenschaft, die die aktuelle Moment um Z des Lastfalles 1 enthaelt.
        /// </summary>
        public double MomentZLastfall1
        {
            get
            {
                return _momentZLastfall1;
            }
        }

        /// <summary>
        /// Eigenschaft, die die aktuelle Querkraft um Y des Lastfalles 1 enthaelt.
        /// </summary>
        public double QuerkraftYLastfall1
        {
            get
            {
                return _querkraftYLastfall1;
            }
        }

        /// <summary>
        /// Eigenschaft, die die aktuelle Moment um X des Lastfalles 1 enthaelt.
        /// </summary>
        public double MomentXLastfall1
        {
            get
            {
                return _momentXLastfall1;
            }
        }

        /// <summary>
        /// Eigenschaft, die den Namen des Lastfalles 1 enthaelt.
        /// </summary>
        public string ItemLoadLf1Name
        {
            // May be null if KSTObject has no name. The string overload of VergleicheEigenschaft
            // handles null on either side during the refresh.
            get => _lastfall1Name;
        }
        /// <summary>
        /// Eigenschaft, die die aktuelle Moment um Y des Lastfalles 2 enthaelt.
        /// </summary>
        public double MomentYLastfall2
        {
            get
            {
                return _momentYLastfall2;
            }
        }

        /// <summary>
        /// Eigenschaft, die die aktuelle Querkraft um Z des Lastfalles 2 enthaelt.
        /// </summary>
        public double QuerkraftZLastfall2
        {
            get
            {
                return _querkraftZLastfall2;
            }
        }

        /// <summary>
        /// Eigenschaft, die die aktuelle Normalkraft des Lastfalles 2 enthaelt.
        /// </summary>
        public double NormalkraftLastfall2
        {
            get
            {
                return _normalkraftLastfall2;
            }
        }

        /// <summary>
        /// Eigenschaft, die die aktuelle Moment um Z des Lastfalles 2 enthaelt.
        /// </summary>
        public double MomentZLastfall2
        {
            get
            {
                return _momentZLastfall2;
            }
        }

        /// <summary>
        /// Eigenschaft, die die aktuelle Querkraft um Y des Lastfalles 2 enthaelt.
        /// </summary>
        public double QuerkraftYLastfall2
        {
            get
            {
                return _querkraftYLastfall2;
            }
        }

        /// <summary>
        /// Eigenschaft, die die aktuelle Moment um X des Lastfalles 2 enthaelt.
        /// </summary>
        public double MomentXLastfall2
        {
            get
            {
                return _momentXLastfall2;
            }
        }

        /// <summary>
        /// Eigenschaft, die den Namen des Lastfalles 2 enthaelt.
        /// </summary>
        public string ItemLoadLf2Name
        {
            get => _lastfall2Name;
        }

        /// <summary>
        /// Eigenschaft, die enthält, ob mit Erdbeben gerechnet wird
        /// </summary>
        public bool Erdbeben
        {
            // Defaults to false for positions loaded from files that lack the Erdbeben key.
            get => _erdbeben;
        }

        /// <summary>
        /// Eigenschaft, die die enhält ob die AnschlussArt manuell gewählt wurde
        /// </summary>
        public bool IstAnschlussManuell
        {
            // Derived from the connection type string by SetzeAnschlussTypWennIstManuell.
            // SetzeIstAnschlussManuell additionally forces it to its argument after the refresh.
            get
            {
                return _istAnschlussManuell;
            }
        }

        /// <summary>
        /// Eigenschaft, die die möglichen Anordnungen an der Stirnplatte enthaelt.
        /// </summary>
        public List<string> AnordnungsListe
        {
            get
            {
                return _anordnungsListe;
            }
        }

        /// <summary>
        /// Eigenschaft, die die aktuelle Anordnung an der Stirnplatte enthaelt.
        /// </summary>
        public string AnordnungModul
        {
            // Written only through KSTObject.ItemAnschlussCode. The field follows through the
            // refresh, which compares the strings with Equals and so needs a non-null field.
            get
            {
                return _anordnungModul;
            }
        }

        /// <summary>
        /// Eigenschaft, die die möglichen Spalten enthaelt.
        /// </summary>
        public List<int> SpaltenListe
        {
            // Replaced by the refresh when KSTObject supplies a different, non-null list instance;
            // such a swap alone raises no event.
            get
            {
                return _spaltenListe;
            }
        }

        /// <summary>
        /// Eigenschaft, die die aktuelle Spalteanzahl enthaelt.
        /// </summary>
        public int Spalten
        {
            // SetzeSpalten accepts only counts above zero, so values set through the model are at
            // least 1.
            get
            {
                return _spalten;
            }
        }

        /// <summary>
        /// Eigenschaft, die die möglichen Anordnungen nach Ixlavio Bombodur® TWP enthaelt.
        /// </summary>
        public List<string> KstTypenListe
        {
            get
            {
                return _kstTypenListe;
            }
        }

        /// <summary>
        /// Eigenschaft, die die aktuelle Anordnunge nach Ixlavio Bombodur® TWP enthaelt.
        /// </summary>
        public string KstTyp
        {
            // Compared with the != operator during the refresh, so two equal strings in different
            // instances count as the same type.
            get
            {
                return _kstTyp;
            }
        }

        /// <summary>
        /// Eigenschaft, die enthält, ob der Stanzkonus des Stahlkerns abgeschnitten wird
        /// </summary>
        public bool MitAbgeschnittenemDämmkörper
        {
            get
            {
                return _mitAbgeschnittenemDämmkörper;
            }
        }
        
        /// <summary>
        /// Eigenschaft, die die möglichen Projektorte enthaelt.
        /// </summary>
        public List<string> ProjektOrtListe
        {
            get
            {
                return _projektOrtListe;
            }
        }

        /// <summary>
        /// Eigenschaft, die den aktuellen Projektort enthaelt.
        /// </summary>
        public string ProjektOrt
        {
            // All positions share the location: SetzeProjektOrt writes it into every entry of
            // Projekt, and new positions inherit it from the previous KSTObject.
            get
            {
                return _projektOrt;
            }
        }

        /// <summary>
        /// Variable welche das Modelobjekt enthält.
        /// </summary>
        private Models.Einheiten.EinheitenModel _einheitenModel;

        /// <summary>
        /// Eigenschaft welche das EinheitenModelt enthält.
        /// </summary>
        public Models.Einheiten.EinheitenModel EinheitenModel
        {
            // Created in the constructor after Initialisiere, so it is still null during that
            // first initialisation; later calls of Initialisiere find it set.
            get
            {
                return _einheitenModel;
            }
        }

        /// <summary>
        /// Der ResourceManager für Temporäre Textblöcke wie KST bezeichnung
        /// </summary>
        private Sollavex.Gemeinsam.WPF.Sprache.LänderSprachen _LaenderSprachenModel;

        /// <summary>
        /// Der PropertyManager für Temporäre Textblöcke wie KST bezeichnung
        /// </summary>
        public Sollavex.Gemeinsam.WPF.Sprache.LänderSprachen LaenderSprachenModel
        {
            // Built once from the supported-language string in the application settings; nothing
            // in this class replaces it afterwards.
            get
            {
                return _LaenderSprachenModel;
            }
        }

        public Model()
        {
            // The collection is created once here. ErstelleNeuesProjekt and the loads clear and
            // refill this same instance; only SetzeProjekt swaps the reference.
            this.Projekt = new ObservableCollection<KstMain>();
            // Runs while _einheitenSystem still holds the enum default, so the first calculation
            // object takes entry 0 of ProjectEinheitList. It also reads ProjektOrt_Kultur from the
            // settings to choose the starting location.
            Initialisiere();

            // The timer is created enabled and starts counting at once, which matches
            // _automatischesSpeichern being true after Initialisiere.
            InitialisiereAktivitätsTimer();
            _einheitenModel = new Models.Einheiten.EinheitenModel();
            // The supported-language setting is passed on unchanged; parsing it is left to
            // LänderSprachen.
            String UnterstütztesteSprachen = Properties.Settings.Default.UnterstuetzteSparachen;
            _LaenderSprachenModel = new Sollavex.Gemeinsam.WPF.Sprache.LänderSprachen(UnterstütztesteSprachen);
        }
        /// <summary>
        /// Setzt das Projekt
        /// </summary>
        public void SetzeProjekt(ObservableCollection<KstMain> projekt)
        {
            // Only the reference changes. KSTObject, _indexAktuellePosition and the field copies
            // stay as they were until SetzeIndexAktuellePosition or a refresh is called.
            this.Projekt = projekt;
        }

        /// <summary>
        /// Initialisiert den Timer.
        /// </summary>
        private void InitialisiereAktivitätsTimer()
        {
            // ApplicationIdle priority queues Tick behind all higher-priority dispatcher work, so
            // a tick may come later than 30 s while the UI is busy. The field is internal, so code
            // in the same assembly can subscribe to Tick.
            _aktivitätsTimer = new DispatcherTimer(DispatcherPriority.ApplicationIdle)
            {
                Interval = System.TimeSpan.FromSeconds(30),  // alle 30sek
                IsEnabled = true
            };
        }

        /// <summary>
        /// Erstellt ein Dictionary aus Kulur des Ortes und dem Ort (Keys: z.B. "de-DE" und entsprechend Object "Mannheim")
        /// </summary>
        private Dictionary<string, string> LadeProjektOrtKulturenDictionary()
        {
            Dictionary<string, string> kulturenDictionary = new Dictionary<string, string>();
            // A throwaway calculation object serves as a lookup: assigning Projektort makes it
            // report the matching Kultur, and the object is dropped after the loop.
            KstMain kst = new KstMain();

            foreach (var projektort in kst.ProjektortListe)
            {
                try
                {
                    kst.Projektort = projektort;
                    // Key is the culture and value the location. If two locations report the same
                    // culture, Add throws for the second one, the catch handles it, and only the
                    // first location can be reached through that culture.
                    kulturenDictionary.Add(kst.Kultur, projektort);
                }
                catch (Exception)
                {
                    // A failure is only logged. The location stays out of the dictionary, so
                    // ErstelleNeuesKSTObjekt cannot select it by culture, but the location list
                    // still offers it.
                    Fehler.Info("Änderung der Normen im Programm nicht möglich, da in der Programmeinstellung ungenutzt: " + projektort);
                }
                
            }

            return kulturenDictionary;
        }

        /// <summary>
        /// Setzt eine Kultur als die neue Standardkultur 
        /// </summary>
        private void SetzeAlsStandardProjektOrtKultur(string ProjektOrtKultur)
        {
            // Writes the culture into the user settings and into the shared norm translator in one
            // step, so new projects and norm texts follow the same location. Settings.Save is not
            // called here.
            IsokorbKST.Properties.Settings.Default.ProjektOrt_Kultur = ProjektOrtKultur;
            IsokorbKST.Projekt.NormTranslator.Instance.KulturDesc = ProjektOrtKultur;
        }

        /// <summary>
        /// Initialisiert das Modell durch setzen von Standardwerten.
        /// </summary>
        private void Initialisiere()
        {

            // Resets the metadata to empty strings but leaves the file name, the file dates and
            // _einheitenSystem untouched, so a new project keeps the unit system in use.
            _projektName = "";
            _projektBemerkung = "";
            _projektNummer = "";
            _projektNutzer = "";
            // A fresh GUID is also pushed into the shared settings project, so the in-memory
            // project object and this model carry the same identity.
            _projektGUID = Guid.NewGuid().ToString();
            IsokorbKST.Projekt.Einstellungen.Projekt.ProjektGUID = ProjektGUID;

            // Order matters: the culture dictionary must exist before ErstelleNeuesKSTObjekt looks
            // up the stored culture. An unknown culture yields a null location from TryGetValue.
            string KulturString = Properties.Settings.Default.ProjektOrt_Kultur;
            ProjektOrtKulturen = LadeProjektOrtKulturenDictionary();
            KSTObject = ErstelleNeuesKSTObjekt(KulturString);
            // The location list and the current location are copied from the new object rather
            // than from the dictionary, so they show what the calculation object accepted.
            _projektOrtListe = KSTObject.ProjektortListe;
            _projektOrt = KSTObject.Projektort;
            // The culture written back is the one the new object reports. If the stored culture
            // could not be matched, the settings receive that object's culture instead.
            SetzeAlsStandardProjektOrtKultur(KSTObject.Kultur);

            _neuePositionName = KSTObject.ItemPosName;
            _positionKopieren = false;
            _positionLöschen = false;

            // The name, remark and count of the current position start equal to those of the new
            // calculation object; the name is also used as the name of the next new position.
            _positionsName = KSTObject.ItemPosName;
            _positionsBemerkung = KSTObject.ItemPosBem;
            _positionsAnzahl = KSTObject.ItemPosNo;

            _automatischesSpeichern = true;

            // Each list is copied together with its selected value, so the getters offer choices
            // that match the current calculation object.
            _trägerFormListe = KSTObject.ItemTraegerFormList;
            _trägerForm = KSTObject.ItemTraegerForm;

            _istListenTraeger = KSTObject.ItemTraegerListBenutzt;

            _trägerTypListe = KSTObject.ItemTraegerTypList;
            _trägerTyp = KSTObject.ItemTraegerTyp;

            _trägerNameListe = KSTObject.ItemTraegerNameList;
            _trägerName = KSTObject.ItemTraegerName;

            _hnTräger = KSTObject.ItemTraegerHn;
            _höheTräger = KSTObject.ItemTraegerHoehe;
            _breiteTräger = KSTObject.ItemTraegerBreite;
            _flangeTräger = KSTObject.ItemTraegerTflange;
            _stegTräger = KSTObject.ItemTraegerTsteg;
            _rTräger = KSTObject.ItemTraegerR;
            _uTräger = KSTObject.ItemTraegerUu;

            _höheStirnplatte = KSTObject.ItemStPlHoehe;
            _breiteStirnplatte = KSTObject.ItemStPlBreite;
            _dickeStirnplatte = KSTObject.ItemStPlDicke;
            _htStirnplatte = KSTObject.ItemStPlHt;
            _hbStirnplatte = KSTObject.ItemPlHb;

            // The list is copied before the material is forced, so the getter still offers all
            // materials that KSTObject lists.
            _materialListe = KSTObject.ItemPlMatIdList;
            KSTObject.ItemPlMatId = "S235"; // ist immer S235
            _material = KSTObject.ItemPlMatId;

            // Hints and minimum moments are calculation outputs; copying them now lets the first
            // refresh compare against real values instead of defaults.
            _hinweisNurQuerkraft = KSTObject.HinweisNurQuerkraft;
            _hinweisNurQuerkraftLf2 = KSTObject.HinweisNurQuerkraftLf2;
            _konstruktMomentLf1 = KSTObject.KonstrMomentLf1;
            _konstruktMomentLf2 = KSTObject.KonstrMomentLf2;


            // Six force and moment components per load case, copied component by component; the
            // refresh compares each one separately.
            _momentYLastfall1 = KSTObject.ItemLoadLf1My;
            _querkraftZLastfall1 = KSTObject.ItemLoadLf1Vz;
            _normalkraftLastfall1 = KSTObject.ItemLoadLf1Nx;
            _momentZLastfall1 = KSTObject.ItemLoadLf1Mz;
            _querkraftYLastfall1 = KSTObject.ItemLoadLf1Vy;
            _momentXLastfall1 = KSTObject.ItemLoadLf1Mx;
            _lastfall1Name = KSTObject.ItemLoadLf1Name;

            _momentYLastfall2 = KSTObject.ItemLoadLf2My;
            _querkraftZLastfall2 = KSTObject.ItemLoadLf2Vz;
            _normalkraftLastfall2 = KSTObject.ItemLoadLf2Nx;
            _momentZLastfall2 = KSTObject.ItemLoadLf2Mz;
            _querkraftYLastfall2 = KSTObject.ItemLoadLf2Vy;
            _momentXLastfall2 = KSTObject.ItemLoadLf2Mx;
            _lastfall2Name = KSTObject.ItemLoadLf2Name;

            _erdbeben = KSTObject.Erdbeben;

            // The manual flag is derived from the type string rather than read from KSTObject, so
            // both agree after initialisation.
            _anschlussTyp = KSTObject.ItemAnschlussAuto;
            SetzeAnschlussTypWennIstManuell(_anschlussTyp);
            _anordnungsListe = KSTObject.ItemAnschlussCodeList;

            _anordnungModul = KSTObject.ItemAnschlussCode;

            // The column list and the current column count are copied together; SetzeSpalten later
            // accepts any count above zero without checking it against this list.
            _spaltenListe = KSTObject.ItemAnschlussSpalteList;
            _spalten = KSTObject.ItemAnschlussSpalte;

            _kstTypenListe = KSTObject.ItemAnschlussM16Oder22List;
            _kstTyp = KSTObject.ItemAnschlussM16Oder22;

            _mitAbgeschnittenemDämmkörper = KSTObject.ItemAnschlussOhneDaemm;

            // Bolt axis distances; their setters reject negative values and the refresh copies
            // them back from KSTObject.
            _bo1AchsabstandAußen = KSTObject.ItemAnschlussBout1;
            _bi1AchsabstandInnen = KSTObject.ItemAnschlussBin1;
            _bi2AchsabstandInnen = KSTObject.ItemAnschlussBin2;
            _bi3AchsabstandInnen = KSTObject.ItemAnschlussBin3;
            _ba1Achsabstand = KSTObject.ItemAnschlussA1;

            // Check results start from the state of the fresh object, so the first later refresh
            // reports a change only if the calculation moves them.
            _nachweisLf1Ok = KSTObject.NachweisLf1OK;
            _nachweisLf2Ok = KSTObject.NachweisLf2OK;
            _nachweisStirnplatteOk = KSTObject.ItemStPlNachweisSTPLOK;
            _nachweisMPOk = KSTObject.NachweisOk;

            // A fixed text is stored; SetzeFenstername replaces it later.
            _fensterName = "WindowstitleDefault";
        }

        public void ErstelleNeuesProjekt()
        {
            // Clearing first makes the KSTObject created by Initialisiere the only entry, because
            // FügePositionZuProjektHinzu adds exactly that object.
            this.Projekt.Clear();
            Initialisiere();
            FügePositionZuProjektHinzu();
            // Index 0 matches the single entry just added, so a later AktuellePositionBearbeiten
            // finds KSTObject equal to Projekt[0] and does nothing.
            _indexAktuellePosition = 0;
            // Initialisiere raises no events, so this explicit event is the only signal that every
            // copied value was reset.
            SendeEigenschaftenGeändertEvent();
        }

        /// <summary>
        /// Aktualisiert alle Eigenschaften auf die Werte des aktuellen KST.
        /// </summary>
        public void AktualisiereEigenschaftenUndErgebnis()
        {
            // Properties first, then results, so ErgebnisGeändert listeners see copies that
            // already match KSTObject. This can re-enter itself through SetzeTrägerTypListe and
            // SetzeTrägerNameListe, which call it again from inside the refresh.
            AktualisiereEigenschaften();
            AktualisiereErgebnisGrid();
        }


        /// <summary>
        /// Setzt die Projekteigenschaften auf die Inhalte der angegebenen Datei (nur falls diese ein gültiges Projekt enthaelt!)
        /// </summary>
        /// <param name="dateiUndPfad">Pfad und Dateiname</param>
        public void SetzeProjektEigenschaften(string dateiUndPfad)
        {
            // Reads the metadata from the shared settings project, which must already hold the
            // parsed file; the path is only recorded and used for the file dates.
            _projektName = IsokorbKST.Projekt.Einstellungen.Projekt.Name;
            _projektBemerkung = IsokorbKST.Projekt.Einstellungen.Projekt.Beschreibung;
            _projektNummer = IsokorbKST.Projekt.Einstellungen.Projekt.ID;
            _projektNutzer = IsokorbKST.Projekt.Einstellungen.Projekt.Nutzer;
            _projektGUID = IsokorbKST.Projekt.Einstellungen.Projekt.ProjektGUID;
            _projektDateiName = dateiUndPfad;
            // The stored int is cast to the enum without a range check. It later serves as index
            // into ProjectEinheitList, so stored values must follow that list's order.
            _einheitenSystem = (Models.Einheiten.EinheitenModel.EinheitenSystem)IsokorbKST.Projekt.Einstellungen.Projekt.EinheitenSystem;

            // For a path that does not exist, both date fields keep their previous values.
            if (System.IO.File.Exists(dateiUndPfad))
            {
                FileInfo fi = new System.IO.FileInfo(dateiUndPfad);
                // Dates are stored as text in the current culture, so parsing or comparing them
                // needs that same culture.
                _projektDateiDatumErstellt = fi.CreationTime.ToString(CultureInfo.CurrentCulture);
                _projektDateiDatumGeändert = fi.LastWriteTime.ToString(CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Setzt die Projekteigenschaften auf die Inhalte nach alter Verbinder-xml Datei (nur falls diese ein gültiges Projekt enthaelt!)
        /// </summary>
        /// <param name="dateiUndPfad">Pfad und Dateiname</param>
        public void SetzeProjektEigenschaftenAusAlterDatei(string dateiUndPfad, KstMain KstPosition)
        {
            // Older files carry the project data on each calculation object; the caller passes the
            // first one. The user field is filled from ProjektBearbeiter there.
            _projektName = KstPosition.KstProjekt.ProjektName;
            _projektBemerkung = KstPosition.KstProjekt.ProjektBemerkung;
            _projektNummer = KstPosition.KstProjekt.ProjektNummer;
            _projektNutzer = KstPosition.KstProjekt.ProjektBearbeiter;
            // Dates are cleared rather than read from the file; file name, GUID and unit system
            // keep their current values.
            _projektDateiDatumErstellt = null;
            _projektDateiDatumGeändert = null;
        }

        /// <summary>
        /// Aktualisiert die Eigenschaften anhand der Werte des aktuellen KST
        /// </summary>
        private void AktualisiereEigenschaften()
        {
            // Example of the pattern below: if height and width both change, the height call
            // returns true and the width call still runs, because it stands left of || änderung
            // and is evaluated first.
            bool änderung = false;
            //Träger
            änderung = VergleicheEigenschaft(ref _hnTräger, KSTObject.ItemTraegerHn);
            // Each call sits left of the || so it always runs and copies its value. With the
            // operands swapped, the first change found would short-circuit every later comparison
            // and leave those fields stale.
            änderung = VergleicheEigenschaft(ref _höheTräger, KSTObject.ItemTraegerHoehe) || änderung;
            änderung = VergleicheEigenschaft(ref _breiteTräger, KSTObject.ItemTraegerBreite) || änderung;
            änderung = VergleicheEigenschaft(ref _flangeTräger, KSTObject.ItemTraegerTflange) || änderung;
            änderung = VergleicheEigenschaft(ref _stegTräger, KSTObject.ItemTraegerTsteg) || änderung;
            änderung = VergleicheEigenschaft(ref _rTräger, KSTObject.ItemTraegerR) || änderung;
            änderung = VergleicheEigenschaft(ref _uTräger, KSTObject.ItemTraegerUu) || änderung;
            // The bool goes through the generic overload, where bool.Equals compares values.
            änderung = VergleicheEigenschaft(ref _istListenTraeger, KSTObject.ItemTraegerListBenutzt) || änderung;

            //Stirnplatte
            änderung = VergleicheEigenschaft(ref _höheStirnplatte, KSTObject.ItemStPlHoehe) || änderung;
            // End plate values follow the same pattern; the hb distance comes from ItemPlHb, which
            // has no StPl in its name.
            änderung = VergleicheEigenschaft(ref _breiteStirnplatte, KSTObject.ItemStPlBreite) || änderung;
            änderung = VergleicheEigenschaft(ref _dickeStirnplatte, KSTObject.ItemStPlDicke) || änderung;
            änderung = VergleicheEigenschaft(ref _htStirnplatte, KSTObject.ItemStPlHt) || änderung;
            änderung = VergleicheEigenschaft(ref _hbStirnplatte, KSTObject.ItemPlHb) || änderung;


            //Lastfall1
            änderung = VergleicheEigenschaft(ref _hinweisNurQuerkraft, KSTObject.HinweisNurQuerkraft) || änderung;
            // Hints and minimum moments are outputs of the calculation. Counting them as changes
            // means a recalculation alone raises EigenschaftenGeändert.
            änderung = VergleicheEigenschaft(ref _hinweisNurQuerkraftLf2, KSTObject.HinweisNurQuerkraftLf2) || änderung;
            änderung = VergleicheEigenschaft(ref _konstruktMomentLf1, KSTObject.KonstrMomentLf1) || änderung;
            änderung = VergleicheEigenschaft(ref _konstruktMomentLf2, KSTObject.KonstrMomentLf2) || änderung;

            // For double, Equals treats 0.0 and -0.0 as equal and NaN as equal to NaN, so neither
            // case counts as a change.
            änderung = VergleicheEigenschaft(ref _momentYLastfall1, KSTObject.ItemLoadLf1My) || änderung;
            änderung = VergleicheEigenschaft(ref _querkraftZLastfall1, KSTObject.ItemLoadLf1Vz) || änderung;
            änderung = VergleicheEigenschaft(ref _normalkraftLastfall1, KSTObject.ItemLoadLf1Nx) || änderung;
            änderung = VergleicheEigenschaft(ref _momentZLastfall1, KSTObject.ItemLoadLf1Mz) || änderung;
            änderung = VergleicheEigenschaft(ref _querkraftYLastfall1, KSTObject.ItemLoadLf1Vy) || änderung;
            änderung = VergleicheEigenschaft(ref _momentXLastfall1, KSTObject.ItemLoadLf1Mx) || änderung;

            //Lastfall2
            änderung = VergleicheEigenschaft(ref _momentYLastfall2, KSTObject.ItemLoadLf2My) || änderung;
            // Load case 2 is handled exactly like load case 1, component by component.
            änderung = VergleicheEigenschaft(ref _querkraftZLastfall2, KSTObject.ItemLoadLf2Vz) || änderung;
            änderung = VergleicheEigenschaft(ref _normalkraftLastfall2, KSTObject.ItemLoadLf2Nx) || änderung;
            änderung = VergleicheEigenschaft(ref _momentZLastfall2, KSTObject.ItemLoadLf2Mz) || änderung;
            änderung = VergleicheEigenschaft(ref _querkraftYLastfall2, KSTObject.ItemLoadLf2Vy) || änderung;
            änderung = VergleicheEigenschaft(ref _momentXLastfall2, KSTObject.ItemLoadLf2Mx) || änderung;

            // Names use the string overload because either side may be null.
            änderung = VergleicheEigenschaft(ref _lastfall1Name, KSTObject.ItemLoadLf1Name) || änderung;
            änderung = VergleicheEigenschaft(ref _lastfall2Name, KSTObject.ItemLoadLf2Name) || änderung;
            // The earthquake flag is compared like the other bools through the generic overload.
            änderung = VergleicheEigenschaft(ref _erdbeben, KSTObject.Erdbeben) || änderung;

            //Position
            änderung = VergleicheEigenschaft(ref _positionsName, KSTObject.ItemPosName) || änderung;
            änderung = VergleicheEigenschaft(ref _positionsBemerkung, KSTObject.ItemPosBem) || änderung;
            änderung = VergleicheEigenschaft(ref _positionsAnzahl, KSTObject.ItemPosNo) || änderung;

            //anschluss
            if (KSTObject.ItemAnschlussM16Oder22List != null && _kstTypenListe != KSTObject.ItemAnschlussM16Oder22List)
            {
                // List swaps compare references and leave änderung alone, so a new list by itself
                // raises no event. A null list from KSTObject keeps the previous one.
                _kstTypenListe = KSTObject.ItemAnschlussM16Oder22List;
            }

            // The column count is an int and goes through the generic overload like the doubles.
            änderung = VergleicheEigenschaft(ref _spalten, KSTObject.ItemAnschlussSpalte) || änderung;
            // The != operator compares string values, so an equal string in a new instance is not
            // a change, while a null from KSTObject is copied and counted.
            if (_kstTyp != KSTObject.ItemAnschlussM16Oder22)
            {
                _kstTyp = KSTObject.ItemAnschlussM16Oder22;
                änderung = true;
            }
            // The axis distances follow the same left-of-|| pattern as the geometry values.
            änderung = VergleicheEigenschaft(ref _mitAbgeschnittenemDämmkörper, KSTObject.ItemAnschlussOhneDaemm) || änderung;
            änderung = VergleicheEigenschaft(ref _bo1AchsabstandAußen, KSTObject.ItemAnschlussBout1) || änderung;
            änderung = VergleicheEigenschaft(ref _bi1AchsabstandInnen, KSTObject.ItemAnschlussBin1) || änderung;
            änderung = VergleicheEigenschaft(ref _bi2AchsabstandInnen, KSTObject.ItemAnschlussBin2) || änderung;
            änderung = VergleicheEigenschaft(ref _bi3AchsabstandInnen, KSTObject.ItemAnschlussBin3) || änderung;
            änderung = VergleicheEigenschaft(ref _ba1Achsabstand, KSTObject.ItemAnschlussA1) || änderung;

            //Nachweise
            änderung = VergleicheEigenschaft(ref _nachweisLf1Ok, KSTObject.NachweisLf1OK) || änderung;
            // Check results count like inputs, so a recalculation that flips only a check still
            // restarts the timer.
            änderung = VergleicheEigenschaft(ref _nachweisLf2Ok, KSTObject.NachweisLf2OK) || änderung;
            änderung = VergleicheEigenschaft(ref _nachweisStirnplatteOk, KSTObject.ItemStPlNachweisSTPLOK) || änderung;
            änderung = VergleicheEigenschaft(ref _nachweisMPOk, KSTObject.NachweisOk) || änderung;

            //otherstuff
            if (_trägerForm != KSTObject.ItemTraegerForm)
            {
                // Compared with != like the KST type, so null on either side is handled without an
                // exception.
                _trägerForm = KSTObject.ItemTraegerForm;
                änderung = true;
            }
            // _trägerTyp must not be null, since Equals is called on it. SetzeTrägerNameListe
            // re-enters this method, but _trägerTyp is already updated at that point, so the inner
            // pass skips this branch and the recursion stops after one level.
            if (!_trägerTyp.Equals(KSTObject.ItemTraegerTyp))
            {
                _trägerTyp = KSTObject.ItemTraegerTyp;
                SetzeTrägerNameListe(KSTObject.ItemTraegerNameList);
                änderung = true;
            }

            //listen
            if (KSTObject.ItemAnschlussCodeList != null && _anordnungsListe != KSTObject.ItemAnschlussCodeList)
            {
                // Reference comparison; a different non-null list replaces the stored one without
                // counting as a change.
                _anordnungsListe = KSTObject.ItemAnschlussCodeList;
            }
            // Same rule for the column list: swapped when the instance differs, never cleared to
            // null.
            if (KSTObject.ItemAnschlussSpalteList != null && _spaltenListe != KSTObject.ItemAnschlussSpalteList)
            {
                _spaltenListe = KSTObject.ItemAnschlussSpalteList;
            }
            // A null name from KSTObject keeps the current name instead of clearing it.
            if (KSTObject.ItemTraegerName != null && _trägerName != KSTObject.ItemTraegerName)
            {
                _trägerName = KSTObject.ItemTraegerName;
                änderung = true;
            }
            // A null material from KSTObject is ignored; _material itself must be non-null because
            // Equals is called on it.
            if (KSTObject.ItemPlMatId != null && !_material.Equals(KSTObject.ItemPlMatId))
            {
                _material = KSTObject.ItemPlMatId;
                änderung = true;
            }
            // A changed connection type also recomputes IstAnschlussManuell, so the manual flag
            // follows types set inside the calculation object.
            if (!_anschlussTyp.Equals(KSTObject.ItemAnschlussAuto))
            {
                _anschlussTyp = KSTObject.ItemAnschlussAuto;
                SetzeAnschlussTypWennIstManuell(_anschlussTyp);
                änderung = true;
            }
            // _anordnungModul must be non-null; a null code from KSTObject is copied and counts as
            // a change.
            if (!_anordnungModul.Equals(KSTObject.ItemAnschlussCode))
            {
                _anordnungModul = KSTObject.ItemAnschlussCode;
                änderung = true;
            }
            // Reference comparison. A different list goes to SetzeTrägerTypListe, which stores it
            // and re-enters this method; the inner pass finds equal references and goes no deeper.
            // This branch sets no änderung itself.
            if (!_trägerTypListe.Equals(KSTObject.ItemTraegerTypList))
            {
                SetzeTrägerTypListe(KSTObject.ItemTraegerTypList);
            }
            // _projektOrt must be non-null here, since Equals is called on it.
            if (!_projektOrt.Equals(KSTObject.Projektort))
            {
                _projektOrt = KSTObject.Projektort;
                änderung = true;
            }

            // Only a real difference raises EigenschaftenGeändert and touches the timer; a refresh
            // that finds nothing new is silent.
            if (änderung)
            {
                SendeEigenschaftenGeändertEvent();
                if (_automatischesSpeichern)
                {
                    // Stop followed by Start restarts the interval, so the tick comes 30 s after
                    // the latest change. Example: edits at 0 s and 20 s move the next tick from 30
                    // s to 50 s.
                    _aktivitätsTimer.Stop();
                    _aktivitätsTimer.Start();
                }
            }
        }

        /// <summary>
        /// Aktualisiert das Ergebnisgrid.
        /// </summary>
        public void AktualisiereErgebnisGrid()
        {
            // Only raises the event; no result data is computed here, so listeners read what they
            // need from KSTObject.
            SendeErgebnisGeändertEvent();
        }

        /// <summary>
        /// Vergleicht und setzt wenn behördlich aktualisierung betroffen einen Wert (Value Version mit T als Wertetype)
        /// </summary>
        private bool VergleicheEigenschaft<T>(ref T ziel, T quelle) where T : struct
        {
            // Returns true only when it overwrote the target. For double, Equals counts NaN as
            // equal to NaN and 0.0 as equal to -0.0, so those pairs leave the target unchanged.
            if (!ziel.Equals(quelle))
            {
                ziel = quelle;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reference Version für test auf null Problematik
        /// Vergleicht und setzt wenn behördlich aktualisierung betroffen
        /// </summary>
        private bool VergleicheEigenschaft(ref string ziel, string quelle)
        {
            // Both null: no change, false.
            if ((ziel == null) && (quelle == null))
            {
                return false;
            }
            else if (!(ziel != null || quelle == null) || ((ziel != null) &&(quelle == null)))
            {
                // Exactly one side is null, e.g. ziel null and quelle "LF1", or ziel "LF1" and
                // quelle null; quelle is copied and true returned. The first part of the condition
                // covers a null ziel, the second a null quelle.
                ziel = quelle;
                return true;
            }
            else
            {
                // Both non-null: string.Equals compares ordinally and case-sensitively, so "lf1"
                // against "LF1" counts as a change.
                if (!ziel.Equals(quelle))
                {
                    ziel = quelle;
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Fügt die aktuelle Position des Projektes hinzu.
        /// </summary>
        public void FügePositionZuProjektHinzu()
        {
            // Adds the KSTObject reference itself at the end, so later edits to KSTObject show in
            // that entry. _indexAktuellePosition is not changed here.
            this.Projekt.Add(KSTObject);
        }

        /// <summary>
        /// Ändert die Referenz auf das KST-Objekt und aktualisiert die Eigenschaften.
        /// </summary>
        private void AktuellePositionBearbeiten()
        {
            // With an empty collection nothing happens and KSTObject stays. The index is used
            // without a bounds check, so callers must keep it below Projekt.Count.
            if (this.Projekt.Count != 0)
                if (KSTObject != this.Projekt[_indexAktuellePosition])
                {
                    // The refresh runs only when the reference differs, so selecting the position
                    // that is already current raises no events.
                    KSTObject = this.Projekt[_indexAktuellePosition];
                    AktualisiereEigenschaftenUndErgebnis();
                }
        }

        /// <summary>
        /// NeuesKST instanzieren und als KOmmunikationsobjekt festlegen
        /// </summary>
        public KstMain ErstelleNeuesKSTObjekt(string projektOrtKultur)
        {
            // Each call builds an independent calculation object; this method does not add it to
            // Projekt.
            KstMain neuesKST = new KstMain();


            // TryGetValue leaves the out variable null when the culture is not a key, and that
            // null is then assigned as the location.
            ProjektOrtKulturen.TryGetValue(projektOrtKultur, out string projektOrtKulturDe);

            neuesKST.Projektort = projektOrtKulturDe; // wichtigsten axiome initialisieren
            // The unit entry is picked by position in ProjectEinheitList, so the numeric enum
            // values must line up with that list's order.
            neuesKST.ProjectEinheit = neuesKST.ProjectEinheitList[(int)_einheitenSystem];
            return neuesKST;
        }
        
        /// <summary>
        /// Laedt das Projekt aus der angegebenen Datei
        /// </summary>
        /// <param name="dateiUndPfad">Pfad und Name der zu ladenden Datei</param>
        public void LadeProjektAusXML(string dateiUndPfad)
        {
            // Clearing first means the previous positions are gone even if loading a later
            // position throws; the collection then holds only what was read before the failure.
            this.Projekt.Clear();
            // Metadata and _einheitenSystem must be read first, because each new position takes
            // its unit entry from that value.
            SetzeProjektEigenschaften(dateiUndPfad);
            for (int i = 0; i < IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe.Count; i++)
            {
                KstMain neuePosition = new KstMain();
                // Listeners are detached while the stored values are assigned one by one and
                // attached again once the position is complete, so listener-driven updates do not
                // run between single assignments.
                neuePosition.EntferneAlleListener();
                // The unit entry comes from the list of the current KSTObject, so KSTObject must
                // exist at this point.
                neuePosition.ProjectEinheit = KSTObject.ProjectEinheitList[(int)_einheitenSystem];
                // The loop index doubles as index into PositionsListe, so the positions load in
                // stored order.
                LadePosition(neuePosition, i);
                this.Projekt.Add(neuePosition);
                neuePosition.FügeAlleListenerHinzu();
            }

            // The unit model is switched once after the loop rather than per position.
            _einheitenModel.ChangeUnitSystem(_einheitenSystem);
            // Needs at least one position: with an empty PositionsListe, Projekt[0] throws
            // ArgumentOutOfRangeException before the index is set.
            SetzeAlsStandardProjektOrtKultur(this.Projekt[0].Kultur);
            // first position will be set as current position, exceptionlast was thrown because of missing projectlocation
            SetzeIndexAktuellePosition(0);
        }

        /// <summary>
        /// Laedt das Projekt in Alter verbindxml Version aus der angegebenen Datei
        /// </summary>
        /// <param name="dateiUndPfad">Pfad und Name der zu ladenden Datei</param>
        public bool LadeProjektAusAlterDatei(string dateiUndPfad)
        {
            // Starts as null so the finally block can tell whether the reader returned at all.
            List<KstMain> ListeKstMains = null;
            try
            {
                // A reader exception is not caught here; the finally block runs and the exception
                // then continues to the caller.
                ListeKstMains = Ixlavio.Calculation.Isokorb.KST.Main.KSTDateiEinlesen.DateiEinlesen.HoleKstMainObjekteausAlterDatei(dateiUndPfad);
            }
            finally
            {
                // After an exception ListeKstMains is still null, so the current project stays
                // untouched. An empty list is handled like a failed read.
                bool istListeAusgelesen = (ListeKstMains != null) && (ListeKstMains.Count > 0);
                if (istListeAusgelesen)
                {
                    this.Projekt.Clear();
                    // The first position carries the project data, so it is handed over before the
                    // positions are added.
                    SetzeProjektEigenschaftenAusAlterDatei(dateiUndPfad, ListeKstMains[0]);
                    foreach (var neuePosition in ListeKstMains)
                    {
                        // Positions are taken as the reader built them; unlike the XML load, no
                        // unit entry is assigned and no listeners are touched here.
                        this.Projekt.Add(neuePosition);
                    }
                    // first position will be set as current position, exceptionlast was thrown because of missing projectlocation
                    SetzeIndexAktuellePosition(0);
                }
            }
            // Reached only without an exception; true means the collection was replaced.
            return (ListeKstMains != null) && (ListeKstMains.Count > 0);
        }
        /// <summary>
        /// Speichert das Projekt in einer XML-Datei
        /// </summary>
        public void SpeichereProjektInXML()
        {
            // Fills only the shared settings project in memory; this method does no file I/O
            // itself. With no settings project nothing happens.
            if (IsokorbKST.Projekt.Einstellungen.Projekt != null)
            {
                // Rebuilding from scratch keeps the stored list as long as Projekt, so deleted
                // positions disappear from it.
                IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe.Clear();
                IsokorbKST.Projekt.Einstellungen.Projekt.Name = _projektName;
                IsokorbKST.Projekt.Einstellungen.Projekt.Beschreibung = _projektBemerkung;
                IsokorbKST.Projekt.Einstellungen.Projekt.ID = _projektNummer;
                IsokorbKST.Projekt.Einstellungen.Projekt.Nutzer = _projektNutzer;
                // Only the version of the entry assembly is kept; the other outputs are discarded.
                Sollavex.Gemeinsam.Basis.Allgemein.Programm.Info(Assembly.GetEntryAssembly(),
                out _, out var version, out _);
                //aktuelle version in xml speichern fals es in ein anderes vorhandenes Projekt geht
                IsokorbKST.Projekt.Einstellungen.Projekt.Version = version;
                // The enum is stored as int; SetzeProjektEigenschaften casts it back.
                IsokorbKST.Projekt.Einstellungen.Projekt.EinheitenSystem = (int)this._einheitenSystem;

                for (int i = 0; i < this.Projekt.Count; i++)
                {
                    IsokorbKST.Projekt.Position neuePosition = new IsokorbKST.Projekt.Position();
                    // IDs are the list index as text, "0", "1" and so on, so they are renumbered
                    // on every save.
                    neuePosition.ID = i.ToString();
                    IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe.Add(neuePosition);
                    // Must follow the Add, because SpeicherePosition indexes PositionsListe with
                    // the same i.
                    SpeicherePosition(i);
                }
            }
        }

        /// <summary>
        /// Speichert die angegebenen Position des Projektes in einer XML-Datei
        /// </summary>
        /// <param name="index">index der Position</param>
        public void SpeicherePosition(int index)
        {
            // These keys are what LadePosition reads back. A value that is added or renamed needs
            // the same key in both places, or loading will not find it. index must be valid for
            // both Projekt and PositionsListe.
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].Name = this.Projekt[index].ItemPosName;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenString["Projektort"] = this.Projekt[index].Projektort;
            // Bool values go into EigenschaftenBool, each under a key without the Item prefix of
            // the property name.
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenBool["TraegerListBenutzt"] = this.Projekt[index].ItemTraegerListBenutzt;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenBool["AnschlussOhneDaemm"] = this.Projekt[index].ItemAnschlussOhneDaemm;

            // Beam geometry as doubles; the keys TraegerTFlange and TraegerTSteg differ in case
            // from the property names, and LadePosition uses the same spelling.
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["TraegerHn"] = this.Projekt[index].ItemTraegerHn;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["TraegerHoehe"] = this.Projekt[index].ItemTraegerHoehe;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["TraegerBreite"] = this.Projekt[index].ItemTraegerBreite;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["TraegerTFlange"] = this.Projekt[index].ItemTraegerTflange;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["TraegerTSteg"] = this.Projekt[index].ItemTraegerTsteg;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["TraegerR"] = this.Projekt[index].ItemTraegerR;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["TraegerUu"] = this.Projekt[index].ItemTraegerUu;

            // Load case 1 as six doubles and a name; the name may be null and is written as it is.
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["LoadLf1My"] = this.Projekt[index].ItemLoadLf1My;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["LoadLf1Vz"] = this.Projekt[index].ItemLoadLf1Vz;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["LoadLf1Nx"] = this.Projekt[index].ItemLoadLf1Nx;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["LoadLf1Mz"] = this.Projekt[index].ItemLoadLf1Mz;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["LoadLf1Vy"] = this.Projekt[index].ItemLoadLf1Vy;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["LoadLf1Mx"] = this.Projekt[index].ItemLoadLf1Mx;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenString["LoadLf1Name"] = this.Projekt[index].ItemLoadLf1Name;

            // Load case 2 mirrors load case 1 key by key with Lf2 in place of Lf1.
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["LoadLf2My"] = this.Projekt[index].ItemLoadLf2My;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["LoadLf2Vz"] = this.Projekt[index].ItemLoadLf2Vz;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["LoadLf2Nx"] = this.Projekt[index].ItemLoadLf2Nx;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["LoadLf2Mz"] = this.Projekt[index].ItemLoadLf2Mz;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["LoadLf2Vy"] = this.Projekt[index].ItemLoadLf2Vy;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["LoadLf2Mx"] = this.Projekt[index].ItemLoadLf2Mx;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenString["LoadLf2Name"] = this.Projekt[index].ItemLoadLf2Name;
            // Stored so LadePosition can restore it; files without this key load it as false.
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenBool["Erdbeben"] = this.Projekt[index].Erdbeben;

            // Bolt axis distances, read back under the same keys.
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["AnschlussBout1"] = this.Projekt[index].ItemAnschlussBout1;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["AnschlussBin1"] = this.Projekt[index].ItemAnschlussBin1;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["AnschlussBin2"] = this.Projekt[index].ItemAnschlussBin2;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["AnschlussBin3"] = this.Projekt[index].ItemAnschlussBin3;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["AnschlussA1"] = this.Projekt[index].ItemAnschlussA1;

            // Key StPlHb holds ItemPlHb; LadePosition maps it back the same way.
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["StPlHoehe"] = this.Projekt[index].ItemStPlHoehe;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["StPlBreite"] = this.Projekt[index].ItemStPlBreite;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["StPlDicke"] = this.Projekt[index].ItemStPlDicke;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["StPlHt"] = this.Projekt[index].ItemStPlHt;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenDouble["StPlHb"] = this.Projekt[index].ItemPlHb;
            
            // The core count and the column count are the only int values.
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenInt["PosNo"] = this.Projekt[index].ItemPosNo;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenInt["AnschlussSpalte"] = this.Projekt[index].ItemAnschlussSpalte;

            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenString["AnschlussM16Oder22"] = this.Projekt[index].ItemAnschlussM16Oder22;
            // The position name is stored twice, as Position.Name and under PosName; LadePosition
            // assigns both, and the PosName value wins.
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenString["PosName"] = this.Projekt[index].ItemPosName;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenString["PosBem"] = this.Projekt[index].ItemPosBem;
            // The Norm key holds ProjectNorm, the value SetzeInJederPositionDieZulassung writes.
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenString["Norm"] = this.Projekt[index].ProjectNorm;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenString["TraegerForm"] = this.Projekt[index].ItemTraegerForm;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenString["TraegerTyp"] = this.Projekt[index].ItemTraegerTyp;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenString["TraegerName"] = this.Projekt[index].ItemTraegerName;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenString["AnschlussAuto"] = this.Projekt[index].ItemAnschlussAuto;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenString["AnschlussCode"] = this.Projekt[index].ItemAnschlussCode;
            IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index].EigenschaftenString["PlMatId"] = this.Projekt[index].ItemPlMatId;
        }

        /// <summary>
        /// Laedt eine Position aus einer XML-Datei
        /// </summary>
        /// <param name="neuePosition">Das KST-Object welches geladen werden soll</param>
        /// <param name="index">index der Position</param>
        private void LadePosition(KstMain neuePosition, int index)
        {
            // index must be valid for PositionsListe; the caller loops over its Count.
            IsokorbKST.Projekt.Position position = IsokorbKST.Projekt.Einstellungen.Projekt.PositionsListe[index];

            // Overwritten further down by the PosName value, so that key decides the final name.
            neuePosition.ItemPosName = position.Name;
            // The location is assigned before the other values, as in ErstelleNeuesKSTObjekt.
            neuePosition.Projektort = position.EigenschaftenString["Projektort"];
            neuePosition.ItemAnschlussOhneDaemm = position.EigenschaftenBool["AnschlussOhneDaemm"];
            neuePosition.ItemTraegerListBenutzt = position.EigenschaftenBool["TraegerListBenutzt"];
            // Geometry keys are read without ContainsKey, so every stored position must contain
            // them.
            neuePosition.ItemTraegerHn = position.EigenschaftenDouble["TraegerHn"];
            neuePosition.ItemTraegerHoehe = position.EigenschaftenDouble["TraegerHoehe"];
            neuePosition.ItemTraegerBreite = position.EigenschaftenDouble["TraegerBreite"];
            neuePosition.ItemTraegerTflange = position.EigenschaftenDouble["TraegerTFlange"];
            neuePosition.ItemTraegerTsteg = position.EigenschaftenDouble["TraegerTSteg"];
            neuePosition.ItemTraegerR = position.EigenschaftenDouble["TraegerR"];
            neuePosition.ItemTraegerUu = position.EigenschaftenDouble["TraegerUu"];
            neuePosition.ItemLoadLf1My = position.EigenschaftenDouble["LoadLf1My"];
            neuePosition.ItemLoadLf1Vz = position.EigenschaftenDouble["LoadLf1Vz"];
            neuePosition.ItemLoadLf1Nx = position.EigenschaftenDouble["LoadLf1Nx"];
            neuePosition.ItemLoadLf1Mz = position.EigenschaftenDouble["LoadLf1Mz"];
            neuePosition.ItemLoadLf1Vy = position.EigenschaftenDouble["LoadLf1Vy"];
            neuePosition.ItemLoadLf1Mx = position.EigenschaftenDouble["LoadLf1Mx"];
            // Load case names and the earthquake flag are optional and checked with ContainsKey,
            // so files without them still load. A missing first name keeps the KstMain default, a
            // missing second name becomes "-" and a missing flag false.
            if (position.EigenschaftenString.ContainsKey("LoadLf1Name"))
                neuePosition.ItemLoadLf1Name = position.EigenschaftenString["LoadLf1Name"];
            neuePosition.ItemLoadLf2My = position.EigenschaftenDouble["LoadLf2My"];
            neuePosition.ItemLoadLf2Vz = position.EigenschaftenDouble["LoadLf2Vz"];
            neuePosition.ItemLoadLf2Nx = position.EigenschaftenDouble["LoadLf2Nx"];
            neuePosition.ItemLoadLf2Mz = position.EigenschaftenDouble["LoadLf2Mz"];
            neuePosition.ItemLoadLf2Vy = position.EigenschaftenDouble["LoadLf2Vy"];
            neuePosition.ItemLoadLf2Mx = position.EigenschaftenDouble["LoadLf2Mx"];
            // Unlike the first name, the second one gets an explicit placeholder when absent.
            if (position.EigenschaftenString.ContainsKey("LoadLf2Name"))
                neuePosition.ItemLoadLf2Name = position.EigenschaftenString["LoadLf2Name"];
            else
                neuePosition.ItemLoadLf2Name = "-";
            if (position.EigenschaftenBool.ContainsKey("Erdbeben"))
                neuePosition.Erdbeben = position.EigenschaftenBool["Erdbeben"];
            else
                neuePosition.Erdbeben = false;


            // Connection distances and plate sizes are required keys, like the beam geometry.
            neuePosition.ItemAnschlussBout1 = position.EigenschaftenDouble["AnschlussBout1"];
            neuePosition.ItemAnschlussBin1 = position.EigenschaftenDouble["AnschlussBin1"];
            neuePosition.ItemAnschlussBin2 = position.EigenschaftenDouble["AnschlussBin2"];
            neuePosition.ItemAnschlussBin3 = position.EigenschaftenDouble["AnschlussBin3"];
            neuePosition.ItemAnschlussA1 = position.EigenschaftenDouble["AnschlussA1"];
            neuePosition.ItemStPlHoehe = position.EigenschaftenDouble["StPlHoehe"];
            neuePosition.ItemStPlBreite = position.EigenschaftenDouble["StPlBreite"];
            neuePosition.ItemStPlDicke = position.EigenschaftenDouble["StPlDicke"];
            neuePosition.ItemStPlHt = position.EigenschaftenDouble["StPlHt"];
            neuePosition.ItemPlHb = position.EigenschaftenDouble["StPlHb"];


            // Int keys; PosNo restores the core count written from ItemPosNo.
            neuePosition.ItemPosNo = position.EigenschaftenInt["PosNo"];
            neuePosition.ItemAnschlussSpalte = position.EigenschaftenInt["AnschlussSpalte"];

            // String keys come last, after all numbers are in place.
            neuePosition.ItemAnschlussM16Oder22 = position.EigenschaftenString["AnschlussM16Oder22"];
            neuePosition.ItemPosName = position.EigenschaftenString["PosName"];
            neuePosition.ItemPosBem = position.EigenschaftenString["PosBem"];
            neuePosition.ProjectNorm = position.EigenschaftenString["Norm"];
            // Form, then type, then name: the setters of this model show that the form determines
            // the type list and the type determines the name list.
            neuePosition.ItemTraegerForm = position.EigenschaftenString["TraegerForm"];
            neuePosition.ItemTraegerTyp = position.EigenschaftenString["TraegerTyp"];
            neuePosition.ItemTraegerName = position.EigenschaftenString["TraegerName"];
            neuePosition.ItemPlMatId = position.EigenschaftenString["PlMatId"];
            // The connection type is assigned before the arrangement code, in the same order the
            // save writes them.
            neuePosition.ItemAnschlussAuto = position.EigenschaftenString["AnschlussAuto"];
            neuePosition.ItemAnschlussCode = position.EigenschaftenString["AnschlussCode"];
        }

        /// <summary>
        /// Setzt das automatischen Speichern auf den angegebenen Wert. Ist der Parameter 'true', wird ein Timer aktiviert, der alle 30 Sekunden
        /// das Projekt automatisch speichert. Ist der Parameter 'false', so wird der Timer deaktiviert.
        /// </summary>
        /// <param name="automatischesSpeichern">
        /// Wert der dem Parameter zugewiesen werden soll
        /// </param>
        public bool SetzeAutomatischesSpeichern(bool automatischesSpeichern)
        {
            // Returns true only when the flag actually changes; passing the current value leaves
            // the timer as it is.
            if (automatischesSpeichern != _automatischesSpeichern)
            {
                if (!automatischesSpeichern)
                {
                    _aktivitätsTimer.Stop();
                }
                else
                {
                    // Start restarts the 30 s interval, so the first save tick comes 30 s after
                    // autosave is switched on.
                    _aktivitätsTimer.Start();
                }
                _automatischesSpeichern = automatischesSpeichern;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ändert das EinheitsSystem und aktualisiert die Eigenschaften.
        /// </summary>
        public void SetzeEinheitenSystem(Models.Einheiten.EinheitenModel.EinheitenSystem system)
        {
            // The field must be set first, because the next line uses it as index into
            // ProjectEinheitList.
            _einheitenSystem = system;
            KSTObject.ProjectEinheit = KSTObject.ProjectEinheitList[(int)_einheitenSystem];
            // Every position receives the unit entry of the current position, so the whole project
            // uses one unit system.
            foreach (KstMain temp in this.Projekt)
            {
                temp.ProjectEinheit = KSTObject.ProjectEinheit;
            }
            // The unit model follows the same system, so unit labels and calculation objects
            // match.
            _einheitenModel.ChangeUnitSystem(system);
            // The refresh comes last, so the copies are read again after the unit change.
            AktualisiereEigenschaftenUndErgebnis();
        }
        

        /// <summary>
        /// Setzt die mögliche Trägerform und aktualisiert die Eigenschaften
        /// </summary>
        /// <param name="trägerFormListe">Der Wert der die mögliche Trägerform setzen soll</param>
        public bool SetzeTrägerFormListe(List<string> trägerFormListe)
        {
            // A null list is rejected. List Equals compares references, so a different list with
            // the same entries still counts as new and triggers a refresh.
            if (trägerFormListe != null)
                if (!trägerFormListe.Equals(_trägerFormListe))
                {
                    _trägerFormListe = trägerFormListe;
                    AktualisiereEigenschaftenUndErgebnis();

                    return true;
                }
            return false;
        }

        /// <summary>
        /// Setzt die Trägerfom und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="trägerForm">Der Wert der die Trägerform setzen soll</param>
        public bool SetzeTrägerForm(string trägerForm)
        {
            // trägerForm must not be null. Only KSTObject is written; the refresh then sees the
            // new form and raises EigenschaftenGeändert. The type list is fetched right after, so
            // it belongs to the new form.
            if (!trägerForm.Equals(_trägerForm))
            {
                KSTObject.ItemTraegerForm = trägerForm;
                SetzeTrägerTypListe(KSTObject.ItemTraegerTypList);
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Setzt die mögliche Trägertypen und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="trägerTypListe">Der Wert der die möglichen Trägerstypen setzen soll</param>
        public bool SetzeTrägerTypListe(List<string> trägerTypListe)
        {
            // Equals is called on the field first, so _trägerTypListe must not be null; a null
            // argument passes that test and is then rejected.
            if (!_trägerTypListe.Equals(trägerTypListe))
                if (trägerTypListe != null)
                {
                    _trägerTypListe = trägerTypListe;
                    // This also runs from inside AktualisiereEigenschaften; the nested refresh
                    // finds the stored list identical and stops there.
                    AktualisiereEigenschaftenUndErgebnis();
                    return true;
                }
            return false;
        }

        /// <summary>
        /// Setzt die Listenträgerschaft und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="istListenTraeger">Der Wert der die Listenträgerschaft setzen soll</param>
        public bool SetzeIstListenTräger(bool istListenTraeger)
        {
            // Only KSTObject is written; the field follows through the refresh, which sees the
            // difference and raises the event.
            if (!istListenTraeger.Equals(_istListenTraeger))
            {
                KSTObject.ItemTraegerListBenutzt = istListenTraeger;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Setzt den Trägertyp und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="trägerTyp">Der Wert der den Trägerstyp setzten soll</param>
        public bool SetzeTrägerTyp(string trägerTyp)
        {
            // Same order as for the form: type, then that type's name list, then refresh. The
            // refresh sees the type change too and calls SetzeTrägerNameListe again, which returns
            // false when KSTObject hands out the same list instance.
            if (!trägerTyp.Equals(_trägerTyp))
            {
                KSTObject.ItemTraegerTyp = trägerTyp;
                SetzeTrägerNameListe(KSTObject.ItemTraegerNameList);
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Setzt die mögliche Trägernamen und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="trägerNameListe">Der Wert der die möglichen Trägernamen setzen soll</param>
        public bool SetzeTrägerNameListe(List<string> trägerNameListe)
        {
            // Same rules as the type list: the field must be non-null, a null argument is rejected
            // and a new instance with equal entries counts as a change.
            if (!_trägerNameListe.Equals(trägerNameListe))
                if (trägerNameListe != null)
                {
                    _trägerNameListe = trägerNameListe;
                    AktualisiereEigenschaftenUndErgebnis();
                    return true;
                }

            return false;
        }

        /// <summary>
        /// Setzt den Trägernamen und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="trägerName">Der Wert der den Trägernamen setzen soll</param>
        public bool SetzeTrägerName(string trägerName)
        {
            // trägerName must not be null. The field updates through the refresh, which keeps the
            // old name if KSTObject reports null.
            if (!trägerName.Equals(_trägerName))
            {
                KSTObject.ItemTraegerName = trägerName;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt den Trägerstegblechhaken und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="hnTräger">Der angegebene Wert wird auf den Trägerstegblechhaken gesetzt.</param>
        public bool SetzeHnTräger(double hnTräger)
        {
            // Negative input and the current value are rejected, e.g. -5 or an unchanged 12.0
            // return false with nothing written; NaN also fails the >= 0 test. The field is set
            // before KSTObject, so the refresh raises an event only if the calculation reports
            // back another value or changes other copies.
            if (!hnTräger.Equals(_hnTräger) && hnTräger >= 0)
            {
                _hnTräger = hnTräger;
                KSTObject.ItemTraegerHn = hnTräger;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt die Höhe des Trägers und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="höheTräger">Der angegebene Wert wird auf die Höhe des Trägers gesetzt.</param>
        public bool SetzeHöheTräger(double höheTräger)
        {
            // Same rule as for hn: negative or unchanged input returns false, and the field is
            // written before KSTObject.
            if (!höheTräger.Equals(_höheTräger) && höheTräger >= 0)
            {
                _höheTräger = höheTräger;
                KSTObject.ItemTraegerHoehe = höheTräger;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Setzt die Breite des Trägers und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="breiteTräger">Der angegebene Wert wird auf die Breite des Trägers gesetzt.</param>
        public bool SetzeBreiteTräger(double breiteTräger)
        {
            // Width follows the hn pattern; a width of 0 is accepted because the test is >= 0.
            if (!breiteTräger.Equals(_breiteTräger) && breiteTräger >= 0)
            {
                _breiteTräger = breiteTräger;
                KSTObject.ItemTraegerBreite = breiteTräger;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt die Flänge des Trägers und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="flangeTräger">Der angegebene Wert wird auf die Flänge des Trägers gesetzt.</param>
        public bool SetzeFlangeTräger(double flangeTräger)
        {
            // Flange thickness follows the hn pattern, written to ItemTraegerTflange.
            if (!flangeTräger.Equals(_flangeTräger) && flangeTräger >= 0)
            {
                _flangeTräger = flangeTräger;
                KSTObject.ItemTraegerTflange = flangeTräger;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt die Stegbreite des Trägers und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="stegTräger">Der angegebene Wert wird auf die Stegbreite des Trägers gesetzt.</param>
        public bool SetzeStegTräger(double stegTräger)
        {
            // Web thickness follows the hn pattern, written to ItemTraegerTsteg.
            if (!stegTräger.Equals(_stegTräger) && stegTräger >= 0)
            {
                _stegTräger = stegTräger;
                KSTObject.ItemTraegerTsteg = stegTräger;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Setzt den Ausrundungsradius des Trägers und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="rTräger">Der angegebene Wert wird auf den Ausrundungsradius des Trägers gesetzt.</param>
        public bool SetzeRTräger(double rTräger)
        {
            // The fillet radius follows the hn pattern; 0 is accepted.
            if (!rTräger.Equals(_rTräger) && rTräger >= 0)
            {
                _rTräger = rTräger;
                KSTObject.ItemTraegerR = rTräger;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt den Abstand der Schlitze des Trägers und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="uTräger">Der angegebene Wert wird auf den Abstand der Schlitze des Trägers gesetzt.</param>
        public bool SetzeUTräger(double uTräger)
        {
            // The slot distance follows the hn pattern, written to ItemTraegerUu.
            if (!uTräger.Equals(_uTräger) && uTräger >= 0)
            {
                _uTräger = uTräger;
                KSTObject.ItemTraegerUu = uTräger;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt die Höhe der Stirnplatte und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="höheStirnplatte">Der angegebene Wert wird auf die Höhe der Stirnplatte gesetzt.</param>
        public bool SetzeHöheStirnplatte(double höheStirnplatte)
        {
            // End plate height uses the same negative-and-unchanged check as the beam geometry.
            if (!höheStirnplatte.Equals(_höheStirnplatte) && höheStirnplatte >= 0)
            {
                _höheStirnplatte = höheStirnplatte;
                KSTObject.ItemStPlHoehe = höheStirnplatte;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Setzt die Breite der Stirnplatte und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="breiteStirnplatte">Der angegebene Wert wird auf die Bteite der Stirnplatte gesetzt.</param>
        public bool SetzeBreiteStirnplatte(double breiteStirnplatte)
        {
            // End plate width follows the same check.
            if (!breiteStirnplatte.Equals(_breiteStirnplatte) && breiteStirnplatte >= 0)
            {
                _breiteStirnplatte = breiteStirnplatte;
                KSTObject.ItemStPlBreite = breiteStirnplatte;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Setzt die Dicke der Stirnplatte und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="dickeStirnplatte">Der angegebene Wert wird auf die Dicke der Stirnplatte gesetzt.</param>
        public bool SetzeDickeStirnplatte(double dickeStirnplatte)
        {
            // End plate thickness follows the same check; 0 passes.
            if (!dickeStirnplatte.Equals(_dickeStirnplatte) && dickeStirnplatte >= 0)
            {
                _dickeStirnplatte = dickeStirnplatte;
                KSTObject.ItemStPlDicke = dickeStirnplatte;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt den Anstand der beiden Schraubenreihen zum Trägerstegblech und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="htStirnplatte">Der angegebene Wert wird auf den Anstand der beiden Schraubenreihen zum Trägerstegblech gesetzt.</param>
        public bool SetzeHtStirnplatte(double htStirnplatte)
        {
            // ht follows the same check and is written to ItemStPlHt.
            if (!htStirnplatte.Equals(_htStirnplatte) && htStirnplatte >= 0)
            {
                _htStirnplatte = htStirnplatte;
                KSTObject.ItemStPlHt = htStirnplatte;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt den Abstand der 4 Schraubenreihen und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="hbStirnplatte">Der angegebene Wert wird auf den Abstand der 4 Schraubenreihen gesetzt.</param>
        public bool SetzeHbStirnplatte(double hbStirnplatte)
        {
            // hb follows the same check and is written to ItemPlHb, the value saved under StPlHb.
            if (!hbStirnplatte.Equals(_hbStirnplatte) && hbStirnplatte >= 0)
            {
                _hbStirnplatte = hbStirnplatte;
                KSTObject.ItemPlHb = hbStirnplatte;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt die mögliche Stirnplattenmaterialien und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="materialListe">Der Wert der die möglichen Stirnplattenmaterialien setzen soll</param>
        public bool SetzeMaterialListe(List<string> materialListe)
        {
            // A null list is rejected; any other list instance replaces the stored one and
            // refreshes, even with the same entries.
            if (materialListe != null)
                if (!materialListe.Equals(_materialListe))
                {
                    _materialListe = materialListe;
                    AktualisiereEigenschaftenUndErgebnis();
                    return true;
                }

            return false;
        }

        /// <summary>
        /// Setzt die Stirnplattenmaterial und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="material">Der Wert der die Stirnplattenmaterial setzen soll</param>
        public bool SetzeMaterial(string material)
        {
            // material must not be null. Unlike the form, the field is written too, so the refresh
            // sees no difference for the material itself.
            if (!material.Equals(_material))
            {
                _material = material;
                KSTObject.ItemPlMatId = material;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Setzt das aktuelle Momente um Y des Lastfalles 1 und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="momentY">Der angegebene Wert wird auf das Moment um Y des Lastfalles 1 gesetzt.</param>
        public bool SetzeMomentYLastfall1(double momentY)
        {
            // Loads have no sign check: negative values are accepted, and only an unchanged value
            // returns false.
            if (!momentY.Equals(_momentYLastfall1))
            {
                _momentYLastfall1 = momentY;
                KSTObject.ItemLoadLf1My = momentY;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt die aktuelle Querkraft um Z des Lastfalles 1 und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="querkraft">Der angegebene Wert wird auf die Querkraft um Z des Lastfalles 1 gesetzt.</param>
        public bool SetzeQuerkraftZLastfall1(double querkraft)
        {
            // Same rule as the moment: any sign, only an equal value is rejected.
            if (!querkraft.Equals(_querkraftZLastfall1))
            {
                _querkraftZLastfall1 = querkraft;
                KSTObject.ItemLoadLf1Vz = querkraft;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt die aktuelle Normalkraft des Lastfalles 1 und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="normalkraft">Der angegebene Wert wird auf die Normalkraft des Lastfalles 1 gesetzt.</param>
        public bool SetzeNormalkraftLastfall1(double normalkraft)
        {
            // The normal force may be negative as well; the field is set before KSTObject.
            if (!normalkraft.Equals(_normalkraftLastfall1))
            {
                _normalkraftLastfall1 = normalkraft;
                KSTObject.ItemLoadLf1Nx = normalkraft;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt das aktuelle Momente um Z des Lastfalles 1 und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="momentZ">Der angegebene Wert wird auf das Moment um Z des Lastfalles 1 gesetzt.</param>
        public bool SetzeMomentZLastfall1(double momentZ)
        {
            // Same pattern for the moment about Z.
            if (!momentZ.Equals(_momentZLastfall1))
            {
                _momentZLastfall1 = momentZ;
                KSTObject.ItemLoadLf1Mz = momentZ;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt die aktuelle Querkraft um Y des Lastfalles 1 und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="querkraft">Der angegebene Wert wird auf die Querkraft um Y des Lastfalles 1 gesetzt.</param>
        public bool SetzeQuerkraftYLastfall1(double querkraft)
        {
            // Same pattern for the shear force in Y.
            if (!querkraft.Equals(_querkraftYLastfall1))
            {
                _querkraftYLastfall1 = querkraft;
                KSTObject.ItemLoadLf1Vy = querkraft;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt das aktuelle Momente um X des Lastfalles 1 und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="momentX">Der angegebene Wert wird auf das Moment um X des Lastfalles 1 gesetzt.</param>
        public bool SetzeMomentXLastfall1(double momentX)
        {
            // Same pattern for the moment about X.
            if (!momentX.Equals(_momentXLastfall1))
            {
                _momentXLastfall1 = momentX;
                KSTObject.ItemLoadLf1Mx = momentX;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt das aktuelle Momente um Y des Lastfalles 2 und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="momentY">Der angegebene Wert wird auf das Moment um Y des Lastfalles 2 gesetzt.</param>
        public bool SetzeMomentYLastfall2(double momentY)
        {
            // Load case 2 setters match those of load case 1, writing the Lf2 properties.
            if (!momentY.Equals(_momentYLastfall2))
            {
                _momentYLastfall2 = momentY;
                KSTObject.ItemLoadLf2My = momentY;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt die aktuelle Querkraft um Z des Lastfalles 2 und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="querkraft">Der angegebene Wert wird auf die Querkraft um Z des Lastfalles 2 gesetzt.</param>
        public bool SetzeQuerkraftZLastfall2(double querkraft)
        {
            // Same rule for the shear force in Z of load case 2.
            if (!querkraft.Equals(_querkraftZLastfall2))
            {
                _querkraftZLastfall2 = querkraft;
                KSTObject.ItemLoadLf2Vz = querkraft;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Setzt die aktuelle Normalkraft des Lastfalles 2 und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="normalkraft">Der angegebene Wert wird auf die Normalkraft des Lastfalles 2 gesetzt.</param>
        public bool SetzeNormalkraftLastfall2(double normalkraft)
        {
            // Same rule for the normal force of load case 2.
            if (!normalkraft.Equals(_normalkraftLastfall2))
            {
                _normalkraftLastfall2 = normalkraft;
                KSTObject.ItemLoadLf2Nx = normalkraft;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt das aktuelle Momente um Z des Lastfalles 2 und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="momentZ">Der angegebene Wert wird auf das Moment um Z des Lastfalles 2 gesetzt.</param>
        public bool SetzeMomentZLastfall2(double momentZ)
        {
            // Same rule for the moment about Z of load case 2.
            if (!momentZ.Equals(_momentZLastfall2))
            {
                _momentZLastfall2 = momentZ;
                KSTObject.ItemLoadLf2Mz = momentZ;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt die aktuelle Querkraft um Y des Lastfalles 2 und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="querkraft">Der angegebene Wert wird auf die Querkraft um Y des Lastfalles 2 gesetzt.</param>
        public bool SetzeQuerkraftYLastfall2(double querkraft)
        {
            // Same rule for the shear force in Y of load case 2.
            if (!querkraft.Equals(_querkraftYLastfall2))
            {
                _querkraftYLastfall2 = querkraft;
                KSTObject.ItemLoadLf2Vy = querkraft;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt das aktuelle Momente um X des Lastfalles 2 und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="momentX">Der angegebene Wert wird auf das Moment um X des Lastfalles 2 gesetzt.</param>
        public bool SetzeMomentXLastfall2(double momentX)
        {
            // Same rule for the moment about X of load case 2.
            if (!momentX.Equals(_momentXLastfall2))
            {
                _momentXLastfall2 = momentX;
                KSTObject.ItemLoadLf2Mx = momentX;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt Namen des Lastfalles 1
        /// </summary>
        /// <param name="value">Der Wert der den Namen des Lastfalles 1 setzen soll</param>
        public bool SetzeLastfall1Name(string value)
        {
            // value must not be null. Unlike the project data setters, an empty string is accepted
            // as a name.
            if (!value.Equals(_lastfall1Name))
            {
                _lastfall1Name = value;
                KSTObject.ItemLoadLf1Name = value;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Setzt Namen des Lastfalles 2
        /// </summary>
        /// <param name="value">Der Wert der den Namen des Lastfalles 2 setzen soll</param>
        public bool SetzeLastfall2Name(string value)
        {
            // Same rule as the first name: non-null required, empty accepted.
            if (!value.Equals(_lastfall2Name))
            {
                _lastfall2Name = value;
                KSTObject.ItemLoadLf2Name = value;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Setzt den boolean der enthält ob mit Erdbeben gerechnet wird
        /// </summary>
        /// <param name="value">Der Wert der den Boolean setzen soll.</param>
        public bool SetzeErdbeben(bool value)
        {
            // The field and KSTObject are both written before the refresh, so the earthquake value
            // itself raises no change event.
            if (!value.Equals(_erdbeben))
            {
                _erdbeben = value;
                KSTObject.Erdbeben = value;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt den boolean der enthält ob die AnschlussArt manuell gewählt wurde und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="istManuell">Der Wert der den Boolean setzen soll.</param>
        public void SetzeIstAnschlussManuell(bool istManuell)
        {
            // Goes through SetzeAnschlussTyp with the enum name, whose refresh already recomputes
            // the flag from the type string.
            if (istManuell)
            {
                SetzeAnschlussTyp(KstAnschlussTyp.Manuell.ToString());
            }
            else
            {
                SetzeAnschlussTyp(KstAnschlussTyp.Automatisch.ToString());
            }
            // This assignment then forces the flag to the argument, even if the calculation object
            // kept another type.
            _istAnschlussManuell = istManuell;
        }

        /// <summary>
        /// Bestimmt das ob die Anschlusstype manuell ist an der hand des Types
        /// </summary>
        /// <param name="anschlussTyp">Der Wert der den Anschlusstyp setzen soll.</param>
        public void SetzeAnschlussTypWennIstManuell(string anschlussTyp)
        {
            // null leaves the flag unchanged; any other string that is not the Manuell name, such
            // as the Automatisch name, clears it. The comparison is ordinal and case-sensitive.
            if (anschlussTyp != null)
            {
                if (anschlussTyp.Equals(KstAnschlussTyp.Manuell.ToString()))
                {
                    _istAnschlussManuell = true;
                }
                else
                {
                    _istAnschlussManuell = false;
                }
            }
        }
        /// <summary>
        /// Setzt die möglichen Anschlusstyp and aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="anschlussTyp">Der Wert der den Anschlusstyp setzen soll.</param>
        public bool SetzeAnschlussTyp(string anschlussTyp)
        {
            // There is no equality check: every non-null value is written and refreshed, and true
            // is returned even if the type was already set.
            if (anschlussTyp != null)
            {
                KSTObject.ItemAnschlussAuto = anschlussTyp;
                AktualisiereEigenschaftenUndErgebnis();

                return true;
            }

            return false;
        }


        /// <summary>
        /// Setzt die mögliche Anordnung and aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="anordnungListe">Der Wert der die möglichen Anordnung setzen soll.</param>
        public bool SetzeAnordnungsListe(List<string> anordnungListe)
        {
            // Same null and reference rules as the other list setters.
            if (anordnungListe != null)
                if (!anordnungListe.Equals(_anordnungsListe))
                {
                    _anordnungsListe = anordnungListe;
                    AktualisiereEigenschaftenUndErgebnis();
                    return true;
                }
            return false;
        }

        /// <summary>
        /// Setzt die Anordnung und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="anordnungModul">Der Wert der die Anordnung setzen soll.</param>
        public bool SetzeAnordnungModul(string anordnungModul)
        {
            // Like SetzeAnschlussTyp, any non-null code is written and refreshed without comparing
            // it to the current one.
            if (anordnungModul != null)
            {
                KSTObject.ItemAnschlussCode = anordnungModul;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt die möglichen Spalten und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="spaltenListe">Der Wert der die möglichen Spalten setzen soll.</param>
        public bool SetzeSpaltenListe(List<int> spaltenListe)
        {
            // A null list is rejected; another instance replaces the stored list and refreshes.
            if (spaltenListe != null)
                if (!spaltenListe.Equals(_spaltenListe))
                {
                    _spaltenListe = spaltenListe;
                    AktualisiereEigenschaftenUndErgebnis();

                    return true;
                }

            return false;
        }

        /// <summary>
        /// Setzt die Spaltenanzahl und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="spalten">Der Wert der die Spaltenanzahl setzen soll.</param>
        public bool SetzeSpalten(int spalten)
        {
            // Counts of zero and below are rejected, e.g. 0 returns false. The field is set before
            // KSTObject, as with the geometry values.
            if (spalten > 0)
            {
                if (spalten != _spalten) // Kein doppelter Aufruf
                {
                    _spalten = spalten;
                    KSTObject.ItemAnschlussSpalte = spalten;
                    AktualisiereEigenschaftenUndErgebnis();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Setzt die möglichen Anordnung von nach Ixlavio Bombodur® TWP und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="kstTypenListe">Der Wert der die Anzorndungen von nach Ixlavio Bombodur® TWP setzen soll.</param>
        public bool SetzeKstTypenListe(List<string> kstTypenListe)
        {
            // Same null and reference rules as the other list setters.
            if (kstTypenListe != null)
                if (!kstTypenListe.Equals(_kstTypenListe))
                {
                    _kstTypenListe = kstTypenListe;
                    AktualisiereEigenschaftenUndErgebnis();

                    return true;
                }
            return false;
        }

        /// <summary>
        /// Setzt die Typ  von nach Ixlavio Bombodur® TWP und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="kstTyp">Der Wert der die  Typ  von nach Ixlavio Bombodur® TWP setzen soll.</param>
        public bool SetzeKstTyp(string kstTyp)
        {
            // Only the empty string and the current value are rejected. Only KSTObject is written,
            // so the refresh finds the change through the != comparison.
            if (kstTyp != "" && kstTyp != _kstTyp)
            {
                KSTObject.ItemAnschlussM16Oder22 = kstTyp;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt ob der Stanzkonus des Stahlkerns abgeschnitten wird und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="mitAbgeschnittenemDämmkörper">Der Wert der ob der Stanzkonus des Stahlkerns abgeschnitten wird setzen soll.</param>
        public bool SetzeMitAbgeschnittenemDämmkörper(bool mitAbgeschnittenemDämmkörper)
        {
            // Only KSTObject is written; the refresh copies the flag back and counts it as a
            // change.
            if (mitAbgeschnittenemDämmkörper != _mitAbgeschnittenemDämmkörper)
            {
                KSTObject.ItemAnschlussOhneDaemm = mitAbgeschnittenemDämmkörper;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt den Achsabstand zum Träger  der Außenreihe (Horizontal) und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="bo1AchsabstandAußen">Der angegebene Wert wird auf den Achsabstand zum Träger  der Außenreihe (Horizontal)  gesetzt.</param>
        public bool SetzeBo1AchsabstandAußen(double bo1AchsabstandAußen)
        {
            // Axis distances use the geometry rule: negative or unchanged input returns false, and
            // the field is written before KSTObject.
            if (!bo1AchsabstandAußen.Equals(_bo1AchsabstandAußen) && bo1AchsabstandAußen >= 0)
            {
                _bo1AchsabstandAußen = bo1AchsabstandAußen;
                KSTObject.ItemAnschlussBout1 = bo1AchsabstandAußen;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt den Achsabstand zum Träger  der Innenreihe 1 (Horizontal) und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="bi1AchsabstandInnen">Der angegebene Wert wird auf den Achsabstand zum Träger  der Innenreihe 1 (Horizontal)  gesetzt.</param>
        public bool SetzeBi1AchsabstandInnen(double bi1AchsabstandInnen)
        {
            // Same rule for inner row 1, written to ItemAnschlussBin1.
            if (!bi1AchsabstandInnen.Equals(_bi1AchsabstandInnen) && bi1AchsabstandInnen >= 0)
            {
                _bi1AchsabstandInnen = bi1AchsabstandInnen;
                KSTObject.ItemAnschlussBin1 = bi1AchsabstandInnen;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt den Achsabstand zum Träger  der Innenreihe 2 (Horizontal) und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="bi2AchsabstandInnen">Der angegebene Wert wird auf den Achsabstand zum Träger  der Innenreihe 2 (Horizontal) gesetzt.</param>
        public bool SetzeBi2AchsabstandInnen(double bi2AchsabstandInnen)
        {
            // Same rule for inner row 2, written to ItemAnschlussBin2.
            if (!bi2AchsabstandInnen.Equals(_bi2AchsabstandInnen) && bi2AchsabstandInnen >= 0)
            {
                _bi2AchsabstandInnen = bi2AchsabstandInnen;
                KSTObject.ItemAnschlussBin2 = bi2AchsabstandInnen;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt den Achsabstand zum Träger  der Innenreihe 3 (Horizontal) und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="bi3AchsabstandInnen">Der angegebene Wert wird auf den Achsabstand zum Träger  der Innenreihe 3  (Horizontal) gesetzt.</param>
        public bool SetzeBi3AchsabstandInnen(double bi3AchsabstandInnen)
        {
            // Same rule for inner row 3, written to ItemAnschlussBin3.
            if (!bi3AchsabstandInnen.Equals(_bi3AchsabstandInnen) && bi3AchsabstandInnen >= 0)
            {
                _bi3AchsabstandInnen = bi3AchsabstandInnen;
                KSTObject.ItemAnschlussBin3 = bi3AchsabstandInnen;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt den Achsabstand zum Träger  der Innenreihe (Vertikal) und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="ba1Achsabstand">Der angegebene Wert wird auf den Achsabstand zum Träger  der Innenreihe (Vertikal) gesetzt.</param>
        public bool SetzeBa1Achsabstand(double ba1Achsabstand)
        {
            // Same rule for the vertical distance, written to ItemAnschlussA1.
            if (!ba1Achsabstand.Equals(_ba1Achsabstand) && ba1Achsabstand >= 0)
            {
                _ba1Achsabstand = ba1Achsabstand;
                KSTObject.ItemAnschlussA1 = ba1Achsabstand;
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt den Projektort und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="projektOrt">Der angegebene Wert wird auf den Projektort gesetzt.</param>
        public bool SetzeProjektOrt(string projektOrt)
        {
            // projektOrt must not be null, because Equals is called on it; the empty string is
            // rejected. The location goes to the current object, then to every position, and the
            // default culture is read from KSTObject after the change.
            if (projektOrt != "" && !projektOrt.Equals(_projektOrt))
            {
                KSTObject.Projektort = projektOrt;
                SetzeInJederPositionDenProjektOrt(projektOrt);
                SetzeAlsStandardProjektOrtKultur(KSTObject.Kultur);
                AktualisiereEigenschaftenUndErgebnis();
                return true;
            }

            return false;
        }


        /// <summary>
        /// Setzt in allen Positionspositionen des Projekts den Projektort
        /// </summary>
        /// <param name="projektOrt">Der angegebene Wert wird auf den Projektort gesetzt.</param>
        private void SetzeInJederPositionDenProjektOrt(string projektOrt)
        {
            // Assigns to every entry, including KSTObject when it is part of Projekt.
            foreach (KstMain temp in this.Projekt)
            {
                temp.Projektort = projektOrt;
            }
        }


        /// <summary>
        /// Setzt in allen Positionspositionen des Projekts die Zulassung
        /// </summary>
        /// <param name="zulassung">Der angegebene Wert wird auf die Zulassung gesetzt.</param>
        private void SetzeInJederPositionDieZulassung(string zulassung)
        {
            foreach (KstMain temp in this.Projekt)
            {
                temp.ProjectNorm = zulassung;
            }
        }

        /// <summary>
        /// Setzt den Projektnamen.
        /// </summary>
        /// <param name="projektName">Der angegebene Wert wird auf den Projektnamen gesetzt.</param>
        public bool SetzeProjektName(string projektName)
        {
            // Only the empty string is rejected. The value stays in this model until
            // SpeichereProjektInXML copies it into the settings project.
            if (projektName != "")
            {
                _projektName = projektName;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt den Namen der Aktuellen Position.
        /// </summary>
        /// <param name="positionsName">Der angegebene Wert wird auf den Namen der Aktuellen Position gesetzt.</param>
        public bool SetzePositionsname(string positionsName)
        {
            // The name goes to the current position's ItemPosName, which saving reads.
            if (positionsName != "")
            {
                _positionsName = positionsName;
                KSTObject.ItemPosName = positionsName;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt die Bemerkung der Aktuellen Position.
        /// </summary>
        /// <param name="positionsBemerkung">Der angegebene Wert wird auf die Bemerkung der Aktuellen Position gesetzt.</param>
        public bool SetzePositionsBemerkung(string positionsBemerkung)
        {
            // The same empty-string rule; the remark goes to ItemPosBem, saved under PosBem.
            if (positionsBemerkung != "")
            {
                _positionsBemerkung = positionsBemerkung;
                KSTObject.ItemPosBem = positionsBemerkung;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt die Anzahl der Kerne der Aktuellen Position.
        /// </summary>
        /// <param name="positionsAnzahl">Der angegebene Wert wird auf die Anzahl der Kerne der Aktuellen Position gesetzt.</param>
        public bool SetzePositionsAnzahl(int positionsAnzahl)
        {
            // Counts of zero and below return false. Unlike the name setters, this one also writes
            // ItemPosNo, the value saved under PosNo; no refresh or event follows.
            if (positionsAnzahl > 0)
            {
                _positionsAnzahl = positionsAnzahl;
                KSTObject.ItemPosNo = _positionsAnzahl;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt die Bemerkung des Projektes.
        /// </summary>
        /// <param name="projektBemerkung">Der angegebene Wert wird auf die Bemerkung des Projektes gesetzt.</param>
        public bool SetzeProjektBemerkung(string projektBemerkung)
        {
            // The same empty-string rule as the project name; saving writes it as Beschreibung.
            if (projektBemerkung != "")
            {
                _projektBemerkung = projektBemerkung;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt die die Nummer des Projektes.
        /// </summary>
        /// <param name="projektNummer">Der angegebene Wert wird auf die die Nummer des Projektes gesetzt.</param>
        public bool SetzeProjektNummer(string projektNummer)
        {
            // Saving writes it as ID in the settings project.
            if (projektNummer != "")
            {
                _projektNummer = projektNummer;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt den Nutzer des Projektes.
        /// </summary>
        /// <param name="projektNutzer">Der angegebene Wert wird auf den Nutzer des Projektes gesetzt.</param>
        public bool SetzeProjektNutzer(string projektNutzer)
        {
            // Saving writes it as Nutzer; the older-format load fills it from ProjektBearbeiter.
            if (projektNutzer != "")
            {
                _projektNutzer = projektNutzer;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt das Datum an welchem die Projektdatei erstellt wurde.
        /// </summary>
        /// <param name="projetkDateiDatumErstellt">Der angegebene Wert wird auf das Datum an welchem die Projektdatei erstellt wurde gesetzt.</param>
        public bool SetzeProjektDateiDatumErstellt(string projetkDateiDatumErstellt)
        {
            // Only the empty string is rejected; the text is stored without parsing.
            if (projetkDateiDatumErstellt != "")
            {
                _projektDateiDatumErstellt = projetkDateiDatumErstellt;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt das Datum an welchem die Projektdatei geändert wurde.
        /// </summary>
        /// <param name="projetkDateiDatumGeändert">Der angegebene Wert wird auf das Datum an welchem die Projektdatei geändert wurde gesetzt.</param>
        public bool SetzeProjektDateiDatumGeändert(string projetkDateiDatumGeändert)
        {
            // Same rule as the creation date.
            if (projetkDateiDatumGeändert != "")
            {
                _projektDateiDatumGeändert = projetkDateiDatumGeändert;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt den Namen der Neuen Position, erstellt einen neuen KST und aktualisiert die Eigenschaften.
        /// </summary>
        /// <param name="positionsName">Der angegebene Wert wird auf den Namen der Neuen Position gesetzt.</param>
        public bool SetzeNeuePosition(string positionsName)
        {
            // A null name becomes "Pos1"; an empty string is kept as it is, which is what
            // SetzePositionLöschen passes when the last position goes.
            if (positionsName == null) // falls Die Threads nix besseres zu tun haben als das Event zu löschen.
            {
                positionsName = "Pos1";
            }
            _neuePositionName = positionsName;
            // The new object gets the unit entry for the current system and the location of the
            // previous current position.
            KstMain neueKST = new KstMain();
            neueKST.ItemPosName = _neuePositionName;
            neueKST.ProjectEinheit = neueKST.ProjectEinheitList[(int)_einheitenSystem];

            //um das in der aktuellen einer neuen Position immer die zuvor aktuelle (österreichische schreibweise angezeigt wird

            var projektort = KSTObject.Projektort;

            neueKST.Projektort = projektort;
            // The new object becomes current and is appended at the end.
            KSTObject = neueKST;
            FügePositionZuProjektHinzu();
            // Only the event is raised, with no refresh pass; the method always returns true.
            SendeEigenschaftenGeändertEvent();
            return true;
        }

        /// <summary>
        /// Setzt ob die Aktuelle Position geloescht werden soll.
        /// </summary>
        /// <param name="positionLöschen">Der angegebene Wert gibt an, ob die aktuelle Position geloescht werden soll.</param>
        public bool SetzePositionLöschen(bool positionLöschen)
        {
            // The flag is reset to false at the end, so every call with true deletes the entry at
            // _indexAktuellePosition and a call with false does nothing. Deleting the last entry
            // at once adds a fresh position with an empty name, so Projekt is never left empty.
            if (positionLöschen != _positionLöschen)
            {
                this.Projekt.RemoveAt(_indexAktuellePosition);
                if (this.Projekt.Count == 0)
                {
                    SetzeNeuePosition("");
                }
                SetzeIndexAktuellePosition(Math.Min(_indexAktuellePosition, this.Projekt.Count - 1));
                _positionLöschen = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setzt den Index der Aktuellen Position und aktualisiert dann im KST die Eigenschaften.
        /// </summary>
        /// <param name="indexAktuellePosition">Der Indexwert wird auf den Indes der Aktuellen Position gesetzt.</param>
        public bool SetzeIndexAktuellePosition(int indexAktuellePosition)
        {
            // -1 is mapped to 0, so a missing selection makes the first position current. The
            // method always returns true; AktuellePositionBearbeiten does the swap and the
            // refresh.
            if (indexAktuellePosition == -1)
            {
                indexAktuellePosition = 0;
            }
            _indexAktuellePosition = indexAktuellePosition;
            AktuellePositionBearbeiten();

            return true;
        }

        /// <summary>
        /// Setzt ob die Aktuelle Position kopiert werden soll.
        /// </summary>
        /// <param name="positionKopieren">Der angegebene Wert gibt an, ob die aktuelle Position kopiert werden soll.</param>
        public bool SetzePositionKopieren(bool positionKopieren)
        {
            // Only true triggers a copy. The flag is false between calls, so false returns false
            // at once.
            if (!positionKopieren.Equals(_positionKopieren))
            {
                try
                {
                    _positionKopieren = positionKopieren;
                    // The copy is built from the current KSTObject through the KstMain constructor
                    // that takes another instance.
                    KstMain neueKST = new KstMain(KSTObject);
                    // " - Kopie" is appended, and MacheKopiertenNamenGültig extends it further
                    // until no position has that name.
                    string gültigerName = MacheKopiertenNamenGültig(neueKST.ItemPosName + " - Kopie");
                    neueKST.ItemPosName = gültigerName;
                    // The copy becomes current and is appended at the end of the collection.
                    KSTObject = neueKST;
                    FügePositionZuProjektHinzu();
                    _positionKopieren = false;
                    return true;
                }
                catch (Exception e)
                {
                    // The caption comes from the localisation text while the message body is fixed
                    // German text; the flag is reset so the next call can try again.
                    MessageBox.Show("Die Position konnte nicht kopiert werden." + Environment.NewLine + e.Message,
                        Lokalisation.GebeLaenderspezifischenText("ErrorGetXMLMS"),
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    _positionKopieren = false;
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Der Übergebene Name wird rekursiv so oft mit _Kopie erweitert, bis die Prüfung ergibt, dass es nicht schon einmal vorkommt.
        /// </summary>
        /// <param name="name">Der angegebene Name des KSTs welcher die Prüfung benötigt.</param>
        /// <returns>Der neue gültige Name des Kst</returns>
        public string MacheKopiertenNamenGültig(string name)
        {
            // Example: copying "Pos1" passes "Pos1 - Kopie"; if that exists, the next try is "Pos1
            // - Kopie - Kopie", and so on until WieOftVorhanden returns 0. Each existing copy adds
            // one level of recursion.
            int anzahlVorhanden = WieOftVorhanden(name);
            if (anzahlVorhanden == 0)
            {
                return name;
            }
            else
            {
                return name = MacheKopiertenNamenGültig(name + " - Kopie");
            }
        }

        /// <summary>
        /// Prüft nach, wie oft ein Name kopiert wurde
        /// </summary>
        /// <param name="name">Der Name dessen vorkommen bestimmt werden soll.</param>
        /// <returns>Wie oft das Wort gefunden wurde.</returns>
        public int WieOftVorhanden(string name)
        {
            // Exact, case-sensitive comparison with == over all positions; the caller only uses
            // whether the count is zero.
            int wieOftVorhanden = 0;
            foreach (KstMain temp in this.Projekt)
            {
                if (temp.ItemPosName == name)
                {
                    wieOftVorhanden += 1;
                }
            }
            return wieOftVorhanden;
        }

        /// <summary>
        /// Setzt den Namen des Fensters.
        /// </summary>
        /// <param name="fenstername">Der angegebene Wert wird auf den Namen des Fensters gesetzt.</param>
        public void SetzeFenstername(string fenstername)
        {
            // fenstername must not be null, because Equals is called on it.
            if (!fenstername.Equals(_fensterName))
            {
                _fensterName = fenstername;
            }
        }

        /// <summary>
        /// Tritt auf, wenn sich die Ergebnisse geändert haben.
        /// </summary>
        private void SendeErgebnisGeändertEvent()
        {
            // With no subscribers the null-conditional call does nothing.
            // AktualisiereEigenschaftenUndErgebnis raises this after the property refresh.
            ErgebnisGeändert?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Löst das EigenschaftenGeändert-Event aus
        /// </summary>
        public void SendeEigenschaftenGeändertEvent()
        {
            // Public, so other code can trigger a full update of listeners, for instance after
            // changing KSTObject directly.
            EigenschaftenGeändert?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Löst das AktuellePositionGeändert-Event aus
        /// </summary>
        public void SendeAktuellePositionGeändertEvent()
        {
            // Never raised inside this class; it fires only when a caller invokes this method.
            AktuellePositionGeändert?.Invoke(this, EventArgs.Empty);
        }
    }
}
