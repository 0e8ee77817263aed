using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Sollavex.Einstellung.Programm.Allgemein
{
  /// <summary>
  /// Diese Klasse der GUI - Häfen - um - Basis - Datei - Serialisierungs - Klasse 
  /// mit der Datenstrukturen (Container) von GUI - Häfen - um - Basis ver- und entschlüsselt kann.
  /// </summary>
  internal class SerialisierungVerschlüsselt
  {
    #region Eigenschaften
    MemoryStream streamVerschlüsselt;
    #endregion
    #region Funktionen
    /// <summary>
    /// Diese Funktion prüft, ob eine Datei nicht als XML - Datei lesbar und damit verschlüsselt ist.
    /// </summary>
    /// <param name="dateiName">Name der Datei die geprüft werden soll.</param>
    /// <returns>Gibt true zurück, wenn die Datei verschlüsselt ist.</returns>
    public bool IstVerschlüsselt(string dateiName)
    {
      bool hatGeklappt = false;

      try
      {
        #region XML-List-Collection-Objekt aus Datei prüfen
        var serialisierung = new XmlSerializer(typeof(GUI.Programm));

        using (TextReader tr = new StreamReader(dateiName))
        {
          serialisierung.Deserialize(tr);
          tr.Close();
        }

        #endregion
      }
      catch (Exception ex)
      {
        if (ex.InnerException != null)
        {
          var innerException = ex.InnerException as XmlException;
          if (innerException != null && innerException.LineNumber == 1 && innerException.LinePosition == 1)
          {
            hatGeklappt = true;
          }
          else if (Sollavex.Gemeinsam.Allgemein.Debuggen.IstDebug)
          {
            Sollavex.Gemeinsam.Logbuch.Fehler.Info(ex, false);
          }
        }
      }
      return hatGeklappt;
    }

    /// <summary>
    /// Diese Funktion lädt aus einer XML - Datei das XML List-Collecion - Objekt einer 
    /// Datenstruktur (Container) der GUI.
    /// </summary>
    /// <param name="dateiName">Name der Datei die geladen werden soll.</param>
    /// <returns>Gibt das geladenen XML-Objekt vom Typ GUI_Container zurück, null im Fehlerfall.</returns>
    public GUI.Programm LadeUnverschlüsselt(string dateiName)
    {
      return LadeUnverschlüsselt(new StreamReader(dateiName));
    }

    /// <summary>
    /// Diese Funktion lädt aus einem Speicher - Stream das XML List-Collecion - Objekt einer 
    /// Datenstruktur (Container) der GUI.
    /// </summary>
    /// <param name="unverschlüsselt">Stream mit den unverschlüsselten Daten.</param>
    /// <returns>Gibt das geladenen XML-Objekt vom Typ GUI_Container zurück, null im Fehlerfall.</returns>
    public GUI.Programm LadeUnverschlüsselt(MemoryStream unverschlüsselt)
    {
      return LadeUnverschlüsselt(new StreamReader(unverschlüsselt));
    }

    /// <summary>
    /// Diese Funktion lädt aus einem Reader das XML List-Collecion - Objekt einer 
    /// Datenstruktur (Container) der GUI.
    /// </summary>
    /// <param name="reader">Reader aus dem gelesen werden soll.</param>
    /// <returns>Gibt das geladenen XML-Objekt vom Typ GUI_Container zurück, null im Fehlerfall.</returns>
    public GUI.Programm LadeUnverschlüsselt(StreamReader reader)
    {
      GUI.Programm gui = null;
      try
      {
        #region XML-List-Collection-Objekt aus Datei laden
        gui = new GUI.Programm();
        var serialisierung = new XmlSerializer(typeof(GUI.Programm));

        serialisierung.UnknownNode += new XmlNodeEventHandler(UnbekannterKnoten);
        serialisierung.UnknownAttribute += new XmlAttributeEventHandler(UnbekanntesAttribute);

        gui = (GUI.Programm)serialisierung.Deserialize(reader);

        reader.Close();
        #endregion
      }
      catch (IOException ex)
      {
        if (Sollavex.Gemeinsam.Allgemein.Debuggen.IstDebug)
        {
          Sollavex.Gemeinsam.Logbuch.Fehler.Info("IO Exception", ex, false);
        }
      }
      catch (Exception ex)
      {
        if (Sollavex.Gemeinsam.Allgemein.Debuggen.IstDebug)
        {
          Sollavex.Gemeinsam.Logbuch.Fehler.Info("Exception", ex, false);
        }
      }
      finally
      {
        reader.Close();
      }
      return gui;
    }

    /// <summary>
    /// Diese Funktion speichert ein GUI - Container Datenstruktur in einen Speicher - Stream.
    /// </summary>
    /// <param name="programm">GUI zum Speichern.</param>
    public void SpeichereUnverschlüsselt(GUI.Programm programm)
    {
      try
      {
        #region Objekt-Daten in XML Datei speichern
        var serialisierung = new XmlSerializer(typeof(GUI.Programm));
        streamVerschlüsselt = new MemoryStream();
        TextWriter tw = new StreamWriter(streamVerschlüsselt);
        serialisierung.Serialize(tw, programm);
        tw.Flush();
        streamVerschlüsselt.Flush();
        #endregion
      }
      catch (InvalidOperationException ex)
      {
        streamVerschlüsselt = null;
        if (Sollavex.Gemeinsam.Allgemein.Debuggen.IstDebug)
        {
          Sollavex.Gemeinsam.Logbuch.Fehler.Info("Die XML Datei, in der gespeichert werden , soll ist fehlerhaft.", ex, false);
        }
      }
      catch (Exception ex)
      {
        streamVerschlüsselt = null;
        if (Sollavex.Gemeinsam.Allgemein.Debuggen.IstDebug)
        {
          Sollavex.Gemeinsam.Logbuch.Fehler.Info("Exception", ex, false);
        }
      }
    }

    /// <summary>
    /// Diese Funktion lädt aus einer verschlüsselten XML - Datei das XML List-Collecion - Objekt einer 
    /// Datenstruktur (Container) der GUI.
    /// </summary>
    /// <param name="dateiName">Name der Datei die geladen werden soll.</param>
    /// <param name="schlüssel">Schlüssel zum Entschlüsseln.</param>
    /// <returns>Gibt das geladenen XML-Objekt vom Typ GUI_Container zurück, null im Fehlerfall.</returns>
    public GUI.Programm LadeVerschlüsselt(string dateiName, string schlüssel = "")
    {
      EntschlüsselndeDateiKopieren(dateiName, schlüssel);
      return LadeUnverschlüsselt(streamVerschlüsselt);
    }

    /// <summary>
    /// Diese Funktion speichert ein GUI - Container Datenstruktur in einer verschlüsselten XML - Datei.
    /// </summary>
    /// <param name="dateiName">Name der Datei in der gespeichert werden soll.</param>
    /// <param name="schlüssel">Schlüssel zum Verschlüsseln.</param>
    /// <param name="programm">GUI zum Speichern.</param>
    public void SpeichereVerschlüsselt(string dateiName, string schlüssel = "", GUI.Programm programm = null)
    {
      if (programm != null)
      {
        SpeichereUnverschlüsselt(programm);
        if (streamVerschlüsselt != null)
        {
          VerschlüsselndeDateiKopieren(dateiName, schlüssel);
        }
      }
      else
      {
        if (Sollavex.Gemeinsam.Allgemein.Debuggen.IstDebug)
        {
          Sollavex.Gemeinsam.Logbuch.Fehler.Info("Die XML Datei, in der gespeichert werden , soll ist fehlerhaft.", true, false);
        }
      }
    }
    #endregion
    #region Private Funktionen
    private RijndaelManaged CreateRijndael(string schlüssel = "", string initSchlüssel = "")
    {
      schlüssel += "<SCHLUESSEL_ZUSATZ>";
      initSchlüssel += "<SALZ_ZUSATZ>";
      var deriveBytes = new Rfc2898DeriveBytes(schlüssel, Encoding.Unicode.GetBytes(initSchlüssel));
      var rijndael = new RijndaelManaged();
      rijndael.Key = deriveBytes.GetBytes(rijndael.KeySize / 8);
      rijndael.IV = deriveBytes.GetBytes(rijndael.BlockSize / 8);
      return rijndael;
    }

    private void VerschlüsselndeDateiKopieren(string dateiName, string schlüssel = "")
    {
      var rijndael = CreateRijndael(schlüssel);
      var encryptor = rijndael.CreateEncryptor();
      var streamVerschlüsseltArray = streamVerschlüsselt.GetBuffer();
      var fileStream = new FileStream(dateiName, FileMode.Create, FileAccess.Write);
      var cryptoStream = new CryptoStream(fileStream, encryptor, CryptoStreamMode.Write);
      cryptoStream.Write(streamVerschlüsseltArray, 0, (int)streamVerschlüsselt.Length);
      cryptoStream.FlushFinalBlock();
      rijndael.Clear();
      cryptoStream.Close();
      streamVerschlüsselt.Close();
      fileStream.Close();
    }

    /// <summary>
    /// Methode zum Kopieren einer verschlüsselten Datei.
    /// </summary>
    private void EntschlüsselndeDateiKopieren(string dateiName, string schlüssel = "")
    {
      try
      {
        var rijndael = CreateRijndael(schlüssel);
        var decryptor = rijndael.CreateDecryptor();
        using (var fileStream = new FileStream(dateiName, FileMode.Open, FileAccess.Read))
        using (var cryptoStream = new CryptoStream(fileStream, decryptor, CryptoStreamMode.Read))
        {
          streamVerschlüsselt = new MemoryStream();
          cryptoStream.CopyTo(streamVerschlüsselt);
          streamVerschlüsselt.Position = 0;

          streamVerschlüsselt.Flush();
          rijndael.Clear();
          cryptoStream.Close();
          fileStream.Close();
        }
      }
      catch (System.Security.Cryptography.CryptographicException ex)
      {
        if (Sollavex.Gemeinsam.Allgemein.Debuggen.IstDebug)
        {
          Sollavex.Gemeinsam.Logbuch.Fehler.Info("Cryptographic Exception.", ex, false);
        }
        throw;
      }
      catch (Exception ex)
      {
        if (Sollavex.Gemeinsam.Allgemein.Debuggen.IstDebug)
        {
          Sollavex.Gemeinsam.Logbuch.Fehler.Info(ex, false);
        }
        throw;
      }
    }

    /// <summary>
    /// Ereigenis bei einem unbekannten Knoten.
    /// </summary>
    /// <param name="sender">Wer hat das Ereignis ausgelöst.</param>
    /// <param name="e">Ereignis-Informationen.</param>
    protected void UnbekannterKnoten(object sender, XmlNodeEventArgs e)
    {
      Sollavex.Gemeinsam.Logbuch.Fehler.Info("Unbek. Knoten: " + e.Name + "\t" + e.Text + "\nObjekt: <" + e.ObjectBeingDeserialized + ">) Zeile:"+e.LineNumber+" Position:"+e.LinePosition, true, false);
    }

    /// <summary>
    /// Ereigenis bei einem unbekannten Attribut.
    /// </summary>
    /// <param name="sender">Wer hat das Ereignis ausgelöst.</param>
    /// <param name="e">Ereignis-Informationen.</param>
    protected void UnbekanntesAttribute(object sender, XmlAttributeEventArgs e)
    {
      Sollavex.Gemeinsam.Logbuch.Fehler.Info("\tEigenschaft: " + e.Attr.Name + "=\"" + e.Attr.Value + "\" (Objekt: <"+e.ObjectBeingDeserialized+">) Zeile:" + e.LineNumber + " Position:" + e.LinePosition, true, false);
    }
    #endregion
  }
}
