using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Sollavex.Einstellung.Programm.Allgemein
{
  /// <summary>
  /// Diese Klasse der GUI - Häfen - um - Basis - Datei - Serialisierungs - Klasse 
  /// mit der Datenstrukturen (Container) von GUI - Häfen - um - Basis ver- und entschlüsselt kann.
  /// </summary>
  public class Serialisierung
  {
    #region Funktionen
    /// <summary>
    /// Diese Funktion lädt aus einer XML - Datei das XML List-Collecion - Objekt einer 
    /// Datenstruktur (Container) der GUI.
    /// </summary>
    /// <param name="dateiName">Name der Datei die geladen werden soll.</param>
    /// <returns>Gibt das geladenen XML-Objekt vom Typ GUI_Container zurück, null im Fehlerfall.</returns>
    public GUI.Programm Lade(string dateiName)
    {
      GUI.Programm programm = null;
      try
      {
        #region XML-List-Collection-Objekt aus Datei laden
        var serializer = new XmlSerializer(typeof(GUI.Programm));

        serializer.UnknownNode += new XmlNodeEventHandler(UnbekannterKnoten);
        serializer.UnknownAttribute += new XmlAttributeEventHandler(UnbekanntesAttribute);

        using (var fileStream = new FileStream(dateiName, FileMode.Open, FileAccess.Read))
        {
          programm = (GUI.Programm)serializer.Deserialize(fileStream);
        }
        #endregion
      }
      catch (IOException ex)
      {
        Sollavex.Gemeinsam.Logbuch.Fehler.Info("IO Exception", ex, true);
      }
      catch (Exception ex)
      {
        Sollavex.Gemeinsam.Logbuch.Fehler.Info("Exception", ex, true);
      }
      return programm;
    }

    /// <summary>
    /// Diese Funktion speichert ein GUI - Container Datenstruktur in einer XML - Datei.
    /// </summary>
    /// <param name="dateiName">Name der Datei in der gespeichert werden soll.</param>
    /// <param name="programm">GUI zum Speichern.</param>
    public void Speichere(string dateiName, GUI.Programm programm)
    {
      try
      {
        #region Objekt-Daten in XML Datei speichern
        var serializer = new XmlSerializer(typeof(GUI.Programm));
        using (TextWriter textWriter = new StreamWriter(dateiName))
        {
          serializer.Serialize(textWriter, programm);
        }
        #endregion
      }
      catch (InvalidOperationException ex)
      {
        Sollavex.Gemeinsam.Logbuch.Fehler.Info("Die XML Datei, in der gespeichert werden , soll ist fehlerhaft.", ex, true);
      }
      catch (Exception ex)
      {
        Sollavex.Gemeinsam.Logbuch.Fehler.Info("Exception", ex, true);
      }
    }

    /// <summary>
    /// Ereigenis bei einem unbekannten Knoten.
    /// </summary>
    /// <param name="sender">Wer hat das Ereignis ausgelöst.</param>
    /// <param name="e">Ereignis-Informationen.</param>
    protected void UnbekannterKnoten(object sender, XmlNodeEventArgs e)
    {
      Sollavex.Gemeinsam.Logbuch.Fehler.Info("Unbek. Knoten: " + e.Name + "\t" + e.Text);
    }

    /// <summary>
    /// Ereigenis bei einem unbekannten Attribut.
    /// </summary>
    /// <param name="sender">Wer hat das Ereignis ausgelöst.</param>
    /// <param name="e">Ereignis-Informationen.</param>
    protected void UnbekanntesAttribute(object sender, XmlAttributeEventArgs e)
    {
      XmlAttribute attr = e.Attr;
      Sollavex.Gemeinsam.Logbuch.Fehler.Info("\tEigenschaft: " + attr.Name + "=\"" + attr.Value + "\"");
    }
    #endregion
  }
}
