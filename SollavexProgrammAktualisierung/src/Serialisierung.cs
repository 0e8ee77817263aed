using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Sollavex.Gemeinsam.Logbuch;
namespace Sollavex.Programm.Aktualisierung
{
	
	 	

	/// <summary>
	/// Reads and writes Aktualisierung as XML. Errors are logged and never thrown to the caller.
	/// </summary>
	public class Serialisierung
	{
		
		/// <summary>
        /// Lade die benötigten Konfigurationsparamenter.
        /// </summary>
        

		public Aktualisierung Lade(string dateiName)
		{
			// Stays null whenever reading fails, so callers get null instead of an exception.
			Aktualisierung aktualisierung = null;
			
			try
			{
				var serializer = new XmlSerializer(typeof(Aktualisierung));
				// The handlers must be attached before Deserialize. Unknown nodes and attributes
				// are only logged, and loading continues without them.
				serializer.UnknownNode += UnbekannterKnoten;
				serializer.UnknownAttribute += UnbekanntesAttribute;
				// FileMode.Open does not create the file, so a missing file raises an IOException
				// and is logged with the file message.
				using (var fs = new FileStream(dateiName, FileMode.Open, System.IO.FileAccess.Read))
				{
					aktualisierung = (Aktualisierung)serializer.Deserialize(fs);
				}
			}
			catch (IOException exception)
			{
				Fehler.Info(Text.AktualisierungEinstellungDatei, exception, true);
			}
			catch (Exception exception)
			{
				// Malformed XML or values that do not fit a property arrive here as
				// InvalidOperationException.
				Fehler.Info(Text.AktualisierungEinstellungEinlesen, exception, true);
			}
			
			return aktualisierung;
		}
		
		/// <summary>
        /// Speichere die Konfigurationsdaten des Produktes Neuron.
        /// </summary>
        

		public void Speichere(string dateiName, Aktualisierung aktualisierung)
		{
			try
			{
				var serializer = new XmlSerializer(typeof(Aktualisierung));
				// Creates the file or overwrites an existing one.
				TextWriter writer = new StreamWriter(dateiName);
				serializer.Serialize(writer, aktualisierung);
				writer.Close();
			}
			catch (InvalidOperationException exception)
			{
				Fehler.Info(Text.AktualisierungEinstellungSpeichern, exception, true);
			}
			catch (Exception exception)
			{
				Fehler.Info(Text.AktualisierungEinstellungSpeichernException, exception, true);
			}
		}
		
		/// <summary>
        /// Wird aufgerufen, wenn ein unbekannter Xml-Knoten beim Lesen einer Einstellungsdatei auftritt.
        /// </summary>
        

		protected void UnbekannterKnoten(object sender, System.Xml.Serialization.XmlNodeEventArgs e)
		{
			Fehler.Info(Text.AktualisierungEinstellungUnbekannterKnoten + e.Name + Text.AktualisierungEinstellungStrichpunkt + e.Text);
		}
		
		/// <summary>
        /// Wird aufgerufen, wenn ein unbekanntes Xml-Attribut in einem Von Neuron verwendet Xml-Knoten beim Lesen einer Einstellungsdatei auftritt.
        /// </summary>
        

		protected void UnbekanntesAttribute(object sender, System.Xml.Serialization.XmlAttributeEventArgs e)
		{
			// Only attributes reach this handler, so the cast to XmlAttribute matches the event's
			// content.
			var attr = ((XmlAttribute)(e.Attr));
			Fehler.Info(Text.AktualisierungEinstellungUnbekanntesAttribut + attr.Name + Text.AktualisierungEinstellungStrichpunkt + attr.Value + Text.AktualisierungEinstellungLizenz);
		}
		
		/// <summary>
        /// Konstruktor.
        /// </summary>
        

		public Serialisierung()
		{
		}

	}
}
