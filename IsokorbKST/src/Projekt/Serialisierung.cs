/*
 * Loads and saves a Projekt as XML with XmlSerializer, either to a file or to a string. Lade and
 * Speichere catch every exception and report it through Fehler.Info instead of throwing. A failed
 * load therefore shows only as a null result, and a failed save is not signalled to the caller at
 * all. Serialize has no catch, so its exceptions reach the caller. While loading, XML elements or
 * attributes with no matching member are passed to the two handlers below and are otherwise
 * ignored by the serializer.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

using Sollavex.Gemeinsam.Logbuch;



namespace IsokorbKST.Projekt
{
    public class Serialisierung
    {
        public Projekt Lade(string dateiName)
        {
            Projekt Ergebnis = null;
            try
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(Projekt));
                // Unknown elements and attributes do not stop deserialization; these handlers only
                // log them.
                deserializer.UnknownNode += new XmlNodeEventHandler(UnbekannterKnoten);
                deserializer.UnknownAttribute += new XmlAttributeEventHandler(UnbekanntesAttribute);

                using (FileStream fs = new FileStream(dateiName, FileMode.Open, FileAccess.Read))
                {
                    Ergebnis = (Projekt) deserializer.Deserialize(fs);
                    fs.Close();
                }
            }
            catch (IOException exIo)
            {
                Fehler.Info("SERIALISIERUNG, LADE_Projekt::", exIo, true);
            }
            catch (Exception ex)
            {
                Fehler.Info("SERIALISIERUNG, LADE_Projekt::", ex, true);
            }
            // Null when the file could not be opened or read, or when its XML did not fit Projekt.
            return Ergebnis;
        }





        public void Speichere(string dateiName, Projekt projekt)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Projekt));
                // StreamWriter creates the file, or overwrites an existing one, and writes it as
                // UTF-8.
                using (TextWriter WriteFileStream = new StreamWriter(dateiName))
                {
                    serializer.Serialize(WriteFileStream, projekt);
                    WriteFileStream.Close();
                }
            }
            catch (InvalidOperationException ioEx)
            {
                Fehler.Info("SERIALISIERUNG, SPEICHERE_Projekt::", ioEx, true);
            }
            catch (Exception ex)
            {
                Fehler.Info("SERIALISIERUNG, SPEICHERE_Projekt::", ex, true);
            }
        }



        /// <summary>
        /// Returns the whole project as an XML string; unlike Lade and Speichere, any serializer
        /// error goes straight to the caller.
        /// </summary>
        static public string Serialize(Projekt projekt)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Projekt));
            StringWriter stringWriter = new StringWriter();
            serializer.Serialize(stringWriter, projekt);
            String strProjekt = stringWriter.ToString();
            stringWriter.Close();
            return strProjekt;
        }



        protected void UnbekannterKnoten(object sender, XmlNodeEventArgs e)
        {
            // Logs the element name and its text for a node that the Projekt type does not map.
            Fehler.Info("SERIALISIERUNG, UnbekannterKnoten::"
                    + " XmlNodeEventArgs: " + e.Name + "<" + e.Text);
        }

        protected void UnbekanntesAttribute(object sender, XmlAttributeEventArgs e)
        {
            XmlAttribute attr = e.Attr;
            Fehler.Info("SERIALISIERUNG, UnbekanntesAttribute::"
                    + " XmlAttributeEventArgs: " + attr.Name + "=" + attr.Value + ">");
        }
    }
}
