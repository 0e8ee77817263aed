using Sollavex.Gemeinsam.Basis.Einstellung;

namespace Sollavex.Einstellung.Programm.Allgemein
{
  public class Feld : BasisGui
  {
    #region Eigenschaften

    /// <summary>
    /// Typen von GUI-Feldern die existieren können.
    /// </summary>
    public enum TypenFeld { Bild, Kombinationsfeld, Formel, Liste, Optionsfeld, Text };

    /// <summary>
    /// Einheit des Feldes falls vorhanden
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public string Einheit { get; set; }

    /// <summary>
    /// Formel mit der das Feld berechnet wird (falls berechnet).
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public string Formel { get; set; }

    /// <summary>
    /// Gibt an ob dieses Feld aktiv geschaltet ist.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public bool IstAktiv { get; set; }

    /// <summary>
    /// Gibt an ob dieses Feld ertellt werden kann.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public bool IstÄnderbar { get; set; }

    /// <summary>
    /// Gibt an ob dieses Feld durch die Lizenzverwaltung aktiviert wird.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public bool IstLizensiert { get; set; }

    /// <summary>
    /// Gibt an ob das Feld mehrzeilig ist (gilt nur für Text- (String) - Felder).
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public bool IstMehrzeilig { get; set; }

    /// <summary>
    /// Icon (kann auch leer sein).
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public string Icon { get; set; }

    /// <summary>
    /// Kürzel (z.B. für Formeln).
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public string Kürzel { get; set; }

    /// <summary>
    /// Anzahl sichtbarer Zeilen im Feld.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public int ZeilenAnzahl { get; set; }

    /// <summary>
    /// Name des Feldes in der Datenbank.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public string DBFeldName { get; set; }

    #endregion
    #region Konstruktoren

    /// <summary>
    /// Initialisiert ein neues Objekt der GUI - Gemeinsam - Feld - Klasse mit Standard - Werten versehen.
    /// </summary>
    public Feld()
      : base()
    {
      IstAktiv = true;
      IstÄnderbar = true;
      IstLizensiert = true;
    }

    #endregion
    #region Funktionen
    /// <summary>
    /// Nach dem deserialisieren von einer XML Datei können Daten auf gültiger  Wert geprüft werden.
    /// Durch die Überschreibung Funktion kann man für jedes Feld andere Prüfungen durchgedürhen.
    /// </summary>
    /// <returns>Gibt true zurück wenn die Prüfungen erfolgreich absolviert worden sind.</returns>
    public override bool Validiere()
    {
      return true;
    }

    #endregion

    public override string ToString()
    {
      return string.Format("[{0}][{1}][{2}][{3}][{4}]", this.ID, this.Name, this.IstSichtbar, this.IstÄnderbar, this.IstAktiv);
    }
  };
};
