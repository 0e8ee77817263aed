/*
 * Keeps the project's details, print footers and update setting in sync with the shared Model and
 * the application settings, and builds part and order tables from the project's positions. Every
 * property setter writes into the model or into Settings.Default, raises PropertyChanged and so
 * sets the unsaved-changes flag, which the model's change events also set. SetzeEigenschaften
 * copies every value from the model through these setters, so the new and load methods call it
 * first and clear the flag afterwards. The two table methods read the positions directly from the
 * model and translate labels into the culture the caller passes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using Sollavex.CAD.EngineDWG.WPF;
using Sollavex.Gemeinsam.Allgemein;
using Sollavex.Gemeinsam.Logbuch;
using Sollavex.Gemeinsam.WPF.Sprache;
using IsokorbKST.Models;
using IsokorbKST.Models.Einheiten;
using IsokorbKST.Projekt;
using IsokorbKST.Properties;
using Ixlavio.Calculation.Isokorb.KST.Main;
using Annotations = JetBrains.Annotations;

namespace IsokorbKST.ViewModels
{
  public class ProjektViewModel : INotifyPropertyChanged
  {
    /// <summary>
    /// Raised by the ProjektOrt setter after the model already holds the new location.
    /// </summary>
    public event EventHandler ProjektOrtGeändert;

    private readonly Model _model;

    private string _projektName;
    private string _projektBemerkung;
    private string _projektNummer;
    private string _projektNutzer;
    private string _projektDateiDatumErstellt;
    private string _projektDateiDatumGeändert;
    private string _projektOrt;
    private string _zulassung;
    private string _fußzeile1;
    private string _fußzeile2;
    private string _kstMainVersion;
    private string _quellPfadFürMSI;
    private bool _automatischAktualisieren;
    /// <summary>
    /// Set to true by every OnPropertyChanged call and by the model's EigenschaftenGeändert and
    /// ErgebnisGeändert events; only the new and load methods set it back to false.
    /// </summary>
    private bool _projektWurdeGeaendert;
    private int _zulassungsIndex;

    public bool ProjektWurdeGeaendert
    {
      get { return _projektWurdeGeaendert; }
      set { _projektWurdeGeaendert = value; }
    }

    public List<string> ProjektOrtListe
    {
      get { return _model.ProjektOrtListe; }
    }

    public List<KulturInfo> LaenderSprachenListe
    {
      get { return _model.LaenderSprachenModel.KulturenListe; }
    }

    public CADViewModel CadViewModel { get; private set; }

    public bool DownloadErfolgreich { get; set; }

    public KstMain KSTObject
    {
      get { return _model.KSTObject; }
    }

    public ObservableCollection<KstMain> Positionen
    {
      get { return _model.Projekt; }
    }

    public EinheitenViewModel EinheitenViewModel { get; private set; }

    /// <summary>
    /// The order of steps matters: the model is updated first, then bindings are notified, then
    /// ProjektOrtGeändert is raised, so its handlers see the new location in the model.
    /// </summary>
    public string ProjektOrt
    {
      get { return _projektOrt; }
      set
      {
        _projektOrt = value;
        _model.SetzeProjektOrt(value);
        OnPropertyChanged();
        SendeProjektOrtGeändertEvent();
      }
    }

    public string KstMainVersion
    {
      get { return _kstMainVersion; }
      set { _kstMainVersion = value; }
    }

    /// <summary>
    /// The footer text is written into the application settings at once, so the next session starts
    /// with the last value entered.
    /// </summary>
    public string Fußzeile1
    {
      get { return _fußzeile1; }
      set
      {
        _fußzeile1 = value;
        Settings.Default.Drucken_Fußzeile1 = _fußzeile1;
        OnPropertyChanged();
      }
    }

    public string Fußzeile2
    {
      get { return _fußzeile2; }
      set
      {
        _fußzeile2 = value;
        Settings.Default.Drucken_Fußzeile2 = _fußzeile2;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Also kept in the application settings rather than in the project model, so it holds for all
    /// projects.
    /// </summary>
    public bool AutomatischAktualisieren
    {
      get { return _automatischAktualisieren; }
      set
      {
        _automatischAktualisieren = value;
        Settings.Default.AutomatischAktualisieren = _automatischAktualisieren;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// This setter and the other project fields below keep the view model and the model in step by
    /// passing every value to the matching Setze method.
    /// </summary>
    public string ProjektName
    {
      get { return _projektName; }
      set
      {
        _projektName = value;
        _model.SetzeProjektName(value);
        OnPropertyChanged();
      }
    }

    public string ProjektBemerkung
    {
      get { return _projektBemerkung; }
      set
      {
        _projektBemerkung = value;
        _model.SetzeProjektBemerkung(value);
        OnPropertyChanged();
      }
    }

    public string ProjektNummer
    {
      get { return _projektNummer; }
      set
      {
        _projektNummer = value;
        _model.SetzeProjektNummer(value);
        OnPropertyChanged();
      }
    }

    public string ProjektNutzer
    {
      get { return _projektNutzer; }
      set
      {
        _projektNutzer = value;
        _model.SetzeProjektNutzer(value);
        OnPropertyChanged();
      }
    }

    public string ProjektDateiDatumErstellt
    {
      get { return _projektDateiDatumErstellt; }
      set
      {
        _projektDateiDatumErstellt = value;
        _model.SetzeProjektDateiDatumErstellt(value);
        OnPropertyChanged();
      }
    }

    public string ProjektDateiDatumGeändert
    {
      get { return _projektDateiDatumGeändert; }
      set
      {
        _projektDateiDatumGeändert = value;
        _model.SetzeProjektDateiDatumGeändert(value);
        OnPropertyChanged();
      }
    }

    public string QuellPfadFürMSI
    {
      get { return _quellPfadFürMSI; }
      set
      {
        _quellPfadFürMSI = value;
      }

    }

    /// <summary>
    /// Falls back in two steps: the file name of the saved path without its extension, then the
    /// project name, then a fixed default; for example, an unsaved project named "Halle" gives
    /// "Halle", and one with no name gives "KSTPositionsliste".
    /// </summary>
    public string ProjektDateiName
    {
      get
      {
        string dateiname = Einstellungen.DateiPfadOhneEndung;
        dateiname = Path.GetFileName(dateiname);
        if (dateiname == "") dateiname = ProjektName;
        if (dateiname == "") dateiname = "KSTPositionsliste";
        return dateiname;
      }
    }



    /// <summary>
    /// SetzeEigenschaften runs before the model's change events are subscribed, so filling the
    /// fields from the model does not go through ProjektGeändert.
    /// </summary>
    public ProjektViewModel(Model model, CADViewModel cadViewModel)
    {
      _model = model;
      
      CadViewModel = cadViewModel;

      SetzeEigenschaften();
      EinheitenViewModel = new EinheitenViewModel(_model.EinheitenModel);

      _model.EigenschaftenGeändert += ProjektGeändert;
      _model.ErgebnisGeändert += ProjektGeändert;
    }

    public EinheitenModel Einheiten
    {
      get { return _model.EinheitenModel; }
    }



    /// <summary>
    /// Handles both model events and only marks the project as changed.
    /// </summary>
    private void ProjektGeändert(object sender, EventArgs eventArgs)
    {
      _projektWurdeGeaendert = true;
    }

    /// <summary>
    /// Each assignment goes through its setter, so values are written back into the model and
    /// settings and the change flag ends up true; callers that need a clean state clear it
    /// afterwards.
    /// </summary>
    private void SetzeEigenschaften()
    {
      ProjektName = _model.ProjektName;
      ProjektBemerkung = _model.ProjektBemerkung;
      ProjektNummer = _model.ProjektNummer;
      ProjektNutzer = _model.ProjektNutzer;
      ProjektDateiDatumErstellt = _model.ProjektDateiDatumErstellt;
      ProjektDateiDatumGeändert = _model.ProjektDateiDatumGeändert;
      Fußzeile1 = Settings.Default.Drucken_Fußzeile1;
      Fußzeile2 = Settings.Default.Drucken_Fußzeile2;
      AutomatischAktualisieren = Settings.Default.AutomatischAktualisieren;
      ProjektOrt = _model.ProjektOrt;

      // Sets the shared translator's culture from the loaded object, so later translations follow
      // the project's country and language.
      NormTranslator.Instance.KulturDesc = _model.KSTObject.Kultur;
      KstMainVersion = _model.KstMainVersion;

      DownloadErfolgreich = false;
    }



    /// <summary>
    /// The two dates are cleared after SetzeEigenschaften, because a new project has no file yet,
    /// and the change flag is reset last, because these setters have just set it.
    /// </summary>
    public void ErzeugeNeuesProjekt()
    {
      _model.ErstelleNeuesProjekt();
      SetzeEigenschaften();
      ProjektDateiDatumErstellt = "";
      ProjektDateiDatumGeändert = "";
      _projektWurdeGeaendert = false;
    }

    public void LadeEigenesProjekt(string dateiUndPfad)
    {
      _model.LadeProjektAusXML(dateiUndPfad);
      SetzeEigenschaften();
      _projektWurdeGeaendert = false;
    }

    /// <summary>
    /// Returns the model's result; on false the view model keeps its current values and its change
    /// flag untouched.
    /// </summary>
    public bool LadeEigenesProjektAusAlterDatei(string dateiUndPfad)
    {
      var ergebnis = _model.LadeProjektAusAlterDatei(dateiUndPfad);
      if (ergebnis)
      {
        SetzeEigenschaften();
        _projektWurdeGeaendert = false;
      }
      return ergebnis;      
    }

    public void SpeichereProjekt()
    {
      _model.SpeichereProjektInXML();
    }

    /// <summary>
    /// Builds a parts list with one heading row per position followed by one row for each part it
    /// needs; for example, a position with AnzahlSn 2, AnzahlSv 0 and Anzahl20erDZST 4 gives three
    /// rows: its heading, the Sn part with 2 and the 20 mm part with 4.
    /// </summary>
    public DataTable StücklisteTabelle(CultureInfo cultur)
    {
      var tabelle = new DataTable();
      var tableSpalte = new DataColumn();

      tableSpalte.DataType = System.Type.GetType("System.String");
      tableSpalte.ColumnName = "Position";
      tabelle.Columns.Add(tableSpalte);

      tableSpalte = new DataColumn();
      tableSpalte.DataType = System.Type.GetType("System.String");
      tableSpalte.ColumnName = "Pos";
      tabelle.Columns.Add(tableSpalte);

      tableSpalte = new DataColumn();
      tableSpalte.DataType = System.Type.GetType("System.String");
      tableSpalte.ColumnName = "Artikel";
      tabelle.Columns.Add(tableSpalte);

      tableSpalte = new DataColumn();
      tableSpalte.DataType = System.Type.GetType("System.Int32");
      tableSpalte.ColumnName = "Menge";
      tabelle.Columns.Add(tableSpalte);


      foreach (var pos in _model.Projekt)
      {
        // The heading row carries only the position name and number in the first two columns.
        var tableStrg = tabelle.NewRow();
        tableStrg[0] = pos.ItemPosName;
        tableStrg[1] = pos.ItemPosNo;
        tableStrg[2] = "";
        tableStrg[3] = DBNull.Value;
        tabelle.Rows.Add(tableStrg);
        // A part row is added only when its count is above zero, so parts a position does not use
        // do not appear.
        if (pos.AnzahlSn > 0)
        {
          tableStrg = tabelle.NewRow();
          tableStrg[0] = "";
          tableStrg[1] = "";
          tableStrg[2] = pos.BestellbezeichnungSn;
          tableStrg[3] = pos.AnzahlSn;
          tabelle.Rows.Add(tableStrg);
        }

        if (pos.AnzahlSv > 0)
        {
          tableStrg = tabelle.NewRow();
          tableStrg[0] = "";
          tableStrg[1] = "";
          tableStrg[2] = pos.BestellbezeichnungSv;
          tableStrg[3] = pos.AnzahlSv;
          tabelle.Rows.Add(tableStrg);
        }

        if (pos.Anzahl20erDZST > 0)
        {
          tableStrg = tabelle.NewRow();
          tableStrg[0] = "";
          tableStrg[1] = "";
          // The article text for these parts comes from resource keys translated into the
          // requested culture, not from the position.
          tableStrg[2] = Lokalisation.ÜbersetzeTextInGegebeneKultur("Artikel_Nr_20x55DZST", cultur);
          tableStrg[3] = pos.Anzahl20erDZST;
          tabelle.Rows.Add(tableStrg);
        }

        if (pos.Anzahl30erDZST > 0)
        {
          tableStrg = tabelle.NewRow();
          tableStrg[0] = "";
          tableStrg[1] = "";
          tableStrg[2] = Lokalisation.ÜbersetzeTextInGegebeneKultur("Artikel_Nr_30x55Vst", cultur);
          tableStrg[3] = pos.Anzahl30erDZST;
          tabelle.Rows.Add(tableStrg);
        }



      }

      return tabelle;
    }

    /// <summary>
    /// Builds the summed order list: all positions are handed to Positionsliste.getProduktSummen,
    /// and each product it returns becomes one row with its label and total quantity.
    /// </summary>
    public DataTable StücklisteSummenTabelle(CultureInfo cultur)
    {
      var tabelle = new DataTable();
      var tableSpalte = new DataColumn();

      tableSpalte.DataType = System.Type.GetType("System.String");
      tableSpalte.ColumnName = "Material";
      tabelle.Columns.Add(tableSpalte);

      tableSpalte = new DataColumn();
      tableSpalte.DataType = System.Type.GetType("System.String");
      tableSpalte.ColumnName = "Artikel";
      tabelle.Columns.Add(tableSpalte);

      tableSpalte = new DataColumn();
      tableSpalte.DataType = System.Type.GetType("System.Int32");
      tableSpalte.ColumnName = "Menge";
      tabelle.Columns.Add(tableSpalte);


      // The positions are copied into a new Positionsliste so that the summing works on the
      // current project content.
      var liste = new KstPositionsListe.Positionsliste();
      foreach (var pos in _model.Projekt)
      {
        liste.PositionsListe.Add(pos);
      }

      var produktsummenliste = liste.getProduktSummen(liste.PositionsListe);

      var itemIndex = 0;
      foreach (var produkt in produktsummenliste)
      {

        var produktBezeichnung = produkt.Bezeichnung;

        // A product without a description uses its Key as a resource key translated into the
        // requested culture; if both are empty, the label stays empty.
        if (produktBezeichnung == "" && produkt.Key != "")
        {
          produktBezeichnung = Lokalisation.ÜbersetzeTextInGegebeneKultur(produkt.Key, cultur);
        }

        var tableStrg = tabelle.NewRow();
        // Only the first row gets the translated sum text in the Material column; for three
        // products, rows two and three leave that column unset.
        if (itemIndex == 0)
        {
          tableStrg[0] = Lokalisation.ÜbersetzeTextInGegebeneKultur("SymbolenText_Summe", cultur);
        }
        itemIndex += 1;
        tableStrg[1] = produktBezeichnung;
        tableStrg[2] = produkt.Anzahl;

        tabelle.Rows.Add(tableStrg);
      }

      return tabelle;
    }

    #region INotifyPropertyChanged
#pragma warning disable 67
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore 67
    /// <summary>
    /// Besides notifying bindings, every call marks the project as changed, so any property set
    /// through a setter counts as an edit.
    /// </summary>
    [Annotations.NotifyPropertyChangedInvocator]
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
      _projektWurdeGeaendert = true;
    }
    #endregion //INotifyPropertyChanged

    #region Events

    /// <summary>
    /// Raised only from the ProjektOrt setter.
    /// </summary>
    private void SendeProjektOrtGeändertEvent()
    {
      ProjektOrtGeändert?.Invoke(this, EventArgs.Empty);
    }

    #endregion //Events
  }
}
