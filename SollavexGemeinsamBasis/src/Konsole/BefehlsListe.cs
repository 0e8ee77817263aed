using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Sollavex.Gemeinsam.Basis.Sprache;
using Sollavex.Gemeinsam.Logbuch;
namespace Sollavex.Gemeinsam.Basis.Konsole
{
	/// <summary>
	/// Stellt Klasse zur Verwaltung von Kommandos zur Verfuegung.
	/// </summary>
	internal sealed class BefehlsListe
	{
		#region Oeffentliche Methoden

		/// <summary>
		/// Holt Singleton-Objekt der Klasse.
		/// </summary>
		/// <returns>Objekt der Klasse.</returns>
		public static BefehlsListe GibSingleton()
		{
			// Double-checked locking: the outer test skips the lock once the instance exists, the
			// inner test stops two threads that both passed the outer test from creating two
			// instances. The field is volatile so the published reference is seen by other
			// threads.
			if (mBefehlsListe == null)
			{
				lock (SyncRoot)
				{
					if (mBefehlsListe == null)
					{
						mBefehlsListe = new BefehlsListe();
					}
				}
			}
			return mBefehlsListe;
		}

		/// <summary>
		/// Erstellt Objekt der Klasse.
		/// </summary>
		public BefehlsListe()
		{
			// Logging is on by default; Protokolliere records nothing while IstProtokolliert is
			// false.
			IstProtokolliert = true;
			IstBefehlAktiv = false;
			// The setter appends the separator when it is missing, so the log file name can be
			// appended directly in SpeichereProtokoll.
			ProtokollVerzeichnis = SprachResource.Verzeichnis_Grundgeruest_Protokoll;
			RegistrierteBefehle = new Dictionary<string, Befehl>();
			BereinigungProtokoll = new Dictionary<TimeSpan, string>();
			HistorieBefehle = new List<string>();
		}

		/// <summary>
		/// Verbindung zu GUI aufbauen.
		/// </summary>
		/// <param name="befehlsZeile">BefehlsZeile-Steuerelement.</param>
		/// <param name="befehlsListe">BefehlsListe-Steuerelement.</param>
		/// <param name="fortschrittsanzeige">ProgressBar-Steuerelement.</param>
		public void Assoziiere(ref TextBox befehlsZeile, ref TextBox befehlsListe, ref ProgressBar fortschrittsanzeige)
		{
			// These controls are handed to every Befehl created afterwards, so Assoziiere must
			// run before FühreAus or Initialisiere for output to reach the GUI.
			mBefehlsZeile = befehlsZeile;
			mBefehlsAnzeige = befehlsListe;
			Fortschrittsanzeige = fortschrittsanzeige;
		}

		/// <summary>
		/// Bricht Arbeit des gerade arbeitenden Befehls ab.
		/// </summary>
		public void BrecheAb()
		{
			// Assumes a command is active; with BefehlAktiv still null this throws a
			// NullReferenceException.
			BefehlAktiv.GibAus(SprachResource.Meldung_Grundgeruest_Abgebrochen);
			BefehlAktiv.GibAusBereit();
			BefehlAktiv.IstWarteAufBefehlseingabe = false;
		}

		/// <summary>
		/// Gibt Zeichenkette auf Konsole aus.
		/// </summary>
		/// <param name="zeile">Zeichenkette.</param>
		public void GibAus(string zeile)
		{
			// A fresh, unregistered Befehl is used only to reach the associated output controls;
			// the active command is left untouched.
			var befehlAktiv = new Befehl();

			{
				Assoziiere(ref befehlAktiv);
			}
			befehlAktiv.GibAus(zeile);
		}

		/// <summary>
		/// Fuehrt Befehl aus.
		/// </summary>
		/// <param name="befehlsText">Befehlstext.</param>
		public void FühreAus(string befehlsText)
		{
			if (Fortschrittsanzeige != null)
			{
				Fortschrittsanzeige.Minimum = 0;
				Fortschrittsanzeige.Maximum = 100;
			}
			// With no command running, the current list is stored as the main list or restored
			// from it before a new root Befehl is built.
			if ((BefehlAktiv == null) || (!IstBefehlAktiv))
			{
				RegistriereHauptbefehle();
				mBefehlAktiv = new Befehl();

				{
					Assoziiere(ref mBefehlAktiv);
				}
			}
			try
			{
				Protokolliere(befehlsText);
				// A command waiting for a value gets the raw text directly; otherwise the text is
				// first resolved against the registered commands.
				if ((BefehlAktiv != null) && ((!IstBefehlAktiv) || (!BefehlAktiv.IstWarteAufWerteingabe)))
				{
					var meldung = "";
					// On success meldung holds the resolved command name; the registered list is
					// passed by ref because resolution may read or replace it.
					if (BefehlAktiv.ResolveCommand(befehlsText, ref mRegistrierteBefehle, ref meldung))
					{
						if ((!string.IsNullOrEmpty(meldung)) && (RegistrierteBefehle.ContainsKey(meldung)))
						{
							BefehlAktiv = RegistrierteBefehle[meldung];

							{
								Assoziiere(ref mBefehlAktiv);
							}
							if (BefehlAktiv.IstHauptbefehl)
							{
								// Repeating the last command adds no new history entry, so
								// consecutive duplicates are collapsed.
								if ((HistorieBefehle.Count == 0) || (HistorieBefehle.LastIndexOf(BefehlAktiv.Name) != HistorieBefehle.Count - 1))
								{
									HistorieBefehle.Add(BefehlAktiv.Name);
								}
								meldung = "\n" + BefehlAktiv.Name;
								BefehlAktiv.GibAus(meldung);
							}
							// A command with subcommands replaces the registered list, so the next
							// input is resolved against its subcommands until the main list is
							// restored.
							if (BefehlAktiv.IstUnterbefehlVorhanden)
							{
								IstBefehlAktiv = true;
								RegistrierteBefehle = BefehlAktiv.UnterBefehle;
							}
							BefehlAktiv.FühreAus();
							// The console stays in command mode only while the command still waits
							// for further input.
							IstBefehlAktiv = ((BefehlAktiv.IstWarteAufBefehlseingabe) || (BefehlAktiv.IstWarteAufWerteingabe));
						}
						else
						{
							// An unresolved text is either the name returned in meldung or the
							// input with its message part removed, used as a value or reported as
							// invalid.
							befehlsText = (!string.IsNullOrEmpty(meldung)) ? meldung : Befehl.EntferneMeldung(befehlsText);
							if (BefehlAktiv.IstWarteAufWerteingabe)
							{
								BefehlAktiv.FühreAus(befehlsText);
							}
							else
							{
								IstBefehlAktiv = false;
								meldung = "\n" + befehlsText;
								Fehler.Info(SprachResource.Meldung_Grundgeruest_BefehlNichtValide + befehlsText);
								BefehlAktiv.GibAus(meldung);
								BefehlAktiv.FühreAusFertig();
							}
						}
					}
				}
				else
				{
					BefehlAktiv.FühreAus(befehlsText);
				}
			}
			catch (Exception e)
			{
				// Any failure is logged, reported, and the active command is finished so the
				// console returns to a ready state.
				Protokolliere(SprachResource.Meldung_Grundgeruest_FehlerAusfuehren);
				Fehler.Info(SprachResource.Meldung_Grundgeruest_FehlerAusfuehren, e, true);
				if (BefehlAktiv != null)
				{
					BefehlAktiv.GibAus(SprachResource.Meldung_Grundgeruest_FehlerAusfuehren);
					BefehlAktiv.FühreAusFertig();
				}
			}
		}

		public void Initialisiere()
		{
			mBefehlAktiv = new Befehl();

			{
				Assoziiere(ref mBefehlAktiv);
			}
			BefehlAktiv.GibAusBereit();
		}

		private void Assoziiere(ref Befehl befehl)
		{
			var bl = this;
			befehl.Assoziiere(ref mBefehlsZeile, ref mBefehlsAnzeige, ref mFortschrittsanzeige, ref bl);

			// The handler is removed first, so associating the same Befehl again keeps one handler.
			befehl.BefehlFühreAusEreignis -= BefehlFühreAusEreignis;
			befehl.BefehlFühreAusEreignis += BefehlFühreAusEreignis;
		}

		/// <summary>
		/// Haengt Meldung an die Liste der Befehle an.
		/// </summary>
		/// <param name="text">Hinzuzufuegende Meldung.</param>
		public void Protokolliere(string text)
		{
			if (IstProtokolliert)
			{
				// Entries are keyed by time of day; two inputs in the same tick would collide, so
				// the second is shifted by 10 ticks (1 microsecond). A third collision is reported
				// and the entry is dropped.
				var zeit = DateTime.Now.TimeOfDay;
				if (BereinigungProtokoll.ContainsKey(zeit))
				{
					zeit = zeit.Add(new TimeSpan(10));
				}
				// Line breaks are removed so every log entry stays on one XML attribute line.
				text = text.Replace("\n", "");
				if (!BereinigungProtokoll.ContainsKey(zeit))
				{
					BereinigungProtokoll.Add(zeit, text);
				}
				else { Fehler.Info(SprachResource.Meldung_Grundgeruest_Protokoll); }
			}
		}

		/// <summary>
		/// Registriert einen bestimmten Befehl.
		/// </summary>
		/// <param name="befehl">Registrierender Befehl.</param>
		public void Registriere(Befehl befehl)
		{
			if (befehl != null)
			{
				// A duplicate name keeps the first command; if the new one carries exactly one
				// control, that control is attached to the existing command instead.
				if (!RegistrierteBefehle.ContainsKey(befehl.Name))
				{
					RegistrierteBefehle.Add(befehl.Name, befehl);
				}
				else if ((befehl.SteuerelementListe != null) && (befehl.SteuerelementListe.Count == 1))
				{
					RegistrierteBefehle[befehl.Name].Assoziiere(befehl.SteuerelementListe[0]);
				}
			}
			else
			{
				Fehler.Info(SprachResource.Meldung_Grundgeruest_RegistrierenNewll);
			}
		}

		/// <summary>
		/// Registriert eine Collection von Steuerelementen.
		/// </summary>
		/// <param name="befehl">Befehl ueber den registriert werden soll.</param>
		/// <param name="steuerelemente">Collection von Steuerelementen.</param>
		public void Registriere(Befehl befehl, List<UIElement> steuerelemente)
		{
			// Unlike Registriere(Befehl), a duplicate name here throws ArgumentException from
			// Dictionary.Add.
			RegistrierteBefehle.Add(befehl.Name, befehl);
			befehl.Assoziiere(steuerelemente);
		}

		/// <summary>
		/// Registriert neuen Befehl.
		/// </summary>
		/// <param name="befehl">Registrierender Befehl.</param>
		public void RegistriereNeu(Befehl befehl)
		{
			// Replaces the whole list with this single command.
			RegistrierteBefehle.Clear();
			RegistrierteBefehle.Add(befehl.Name, befehl);
		}

		/// <summary>
		/// Entfernt alle registrierten Befehle.
		/// </summary>
		public void RegistriereLösche()
		{
			RegistrierteBefehle.Clear();
		}

		/// <summary>
		/// Registriert Hauptbefehle.
		/// </summary>
		public void RegistriereHauptbefehle()
		{
			// The first call or a call with IstRegistriereListeNeu false saves the current list as
			// the main list; later calls restore it, undoing a switch to subcommands.
			if ((!IstRegistriertHauptbefehle) || (!IstRegistriereListeNeu))
			{
				HauptbefehleListe = RegistrierteBefehle;
				IstRegistriertHauptbefehle = true;
			}
			else
			{
				RegistrierteBefehle = HauptbefehleListe;
			}
		}

		/// <summary>
		/// Speichert Protokoll.
		/// </summary>
		public void SpeichereProtokoll()
		{
			// The file name contains the current date with dots under every culture, so saving
			// twice on one day overwrites the earlier file. The writer is not disposed if a write
			// throws.
			var xmlTextWriter = new System.Xml.XmlTextWriter(ProtokollVerzeichnis + SprachResource.Protokoll_XMLDatei + DateTime.Now.ToString("dd.MM.yyyy") + SprachResource.XmlDATEI_ERWEITERUNG, System.Text.Encoding.Unicode)
			{
				Namespaces = false,
				Indentation = 5,
				Formatting = System.Xml.Formatting.Indented
			};
			xmlTextWriter.WriteStartDocument();
			xmlTextWriter.WriteStartElement(SprachResource.Wurzelelement_Grundgeruest_Protokoll);
			xmlTextWriter.WriteAttributeString(SprachResource.Attribut_Grundgeruest_Datum, DateTime.Now.ToShortDateString());
			foreach (var element in BereinigungProtokoll)
			{
				xmlTextWriter.WriteStartElement(SprachResource.Element_Grundgeruest_Zeile);
				// Time is written as hours, minutes, seconds and milliseconds without zero
				// padding, e.g. 9, 5, 3 and 40 for 09:05:03.040.
				var zeit = element.Key.Hours + SprachResource.Zeichen_Grundgeruest_Trenner + element.Key.Minutes + SprachResource.Zeichen_Grundgeruest_Trenner + element.Key.Seconds + SprachResource.Zeichen_Grundgeruest_TrennerEinheit + element.Key.Milliseconds;
				xmlTextWriter.WriteAttributeString(SprachResource.Attribut_Grundgeruest_Zeit, zeit);
				xmlTextWriter.WriteAttributeString(SprachResource.Element_Grundgeruest_Zeile, element.Value);
				xmlTextWriter.WriteEndElement();
			}
			xmlTextWriter.WriteEndElement();
			xmlTextWriter.WriteEndDocument();
			xmlTextWriter.Flush();
			xmlTextWriter.Close();
		}

		/// <summary>
		/// Zeigt Steuerelemente an und passt Darstellung an Hand des Zustand an.
		/// </summary>
		/// <param name="istSichtbar">
		/// true -> wird angezeigt.
		/// false -> wird nicht angzeigt.
		/// </param>
		/// <param name="istAktiviert">
		/// true -> ist aktiviert.
		/// false -> ist nicht aktiviert.
		/// </param>
		/// <param name="befehlsNamenListe">Namen der Befehle.</param>
		public void ZeigeSteuerelement(bool istSichtbar, bool istAktiviert, ref List<string> befehlsNamenListe)
		{
			// Unknown names are reported and skipped; the rest are still processed.
			foreach (var name in befehlsNamenListe)
			{
				if (RegistrierteBefehle.ContainsKey(name))
				{
					var befehl = RegistrierteBefehle[name];
					if (befehl != null)
					{
						befehl.ZeigeSteuerelement(istSichtbar, istAktiviert);
					}
				}
				else { Fehler.Info(SprachResource.Meldung_Grundgeruest_NichtRegistriert + name); }
			}
		}

		#endregion

		#region Attribute

		/// <summary>
		/// Name der Gruppe.
		/// </summary>
		public static String Gruppenname = "Grundgeruest";

		#endregion

		#region Eigenschaften

		/// <summary>
		/// Bestimmt, ob Konsoleneingaben protokolliert werden.
		/// </summary>
		public bool IstProtokolliert { get; set; }

		/// <summary>
		/// Protokolliertes Verzeichnis.
		/// </summary>
		public string ProtokollVerzeichnis
		{
			get { return mProtokollVerzeichnis; }
			// Assigning null throws on EndsWith.
			set { mProtokollVerzeichnis = (value) + (value.EndsWith(SprachResource.Zeichen_Schraegstrich) ? "" : SprachResource.Zeichen_Schraegstrich); }
		}

		/// <summary>
		/// Historie von Befehlen.
		/// </summary>
		public List<String> HistorieBefehle { get; set; }

		internal Befehl BefehlAktiv
		{
			get { return mBefehlAktiv; }
			set { mBefehlAktiv = value; }
		}

		public bool IstBefehlAktiv { get; set; }

		/// <summary>
		/// Anzeige des aktuellen Status.
		/// </summary>
		public ProgressBar Fortschrittsanzeige
		{
			get { return mFortschrittsanzeige; }
			set { mFortschrittsanzeige = value; }
		}

		/// <summary>
		/// Behandelt einen Befehl.
		/// </summary>
		public event BefehlFühreAusEvent BefehlFühreAusEreignis;

		public bool IstRegistriereListeNeu { get; set; }

		public bool IstRegistriertHauptbefehle { get; set; }

		/// <summary>
		/// Liste von Eintraegen und Zeitstempel zur Bereinigung.
		/// </summary>
		private Dictionary<TimeSpan, string> BereinigungProtokoll { get; set; }

		/// <summary>
		/// Liste registrierter Befehle.
		/// </summary>
		internal Dictionary<string, Befehl> RegistrierteBefehle
		{
			get { return mRegistrierteBefehle; }
			set { mRegistrierteBefehle = value; }
		}

		/// <summary>
		/// Liste registrierter Hauptbefehle.
		/// </summary>
		private Dictionary<string, Befehl> HauptbefehleListe { get; set; }

		/// <summary>
		/// Befehle zur Autovervollständigung.
		/// </summary>
		public List<String> AutovervollständigungBefehle { get; set; }

		#endregion

		#region Dateiprivate Attribute
		#region Dateiprivate Felder

		/// <summary>
		/// Singleton-Objekt der Klasse.
		/// </summary>
		private static volatile BefehlsListe mBefehlsListe;

		private static readonly object SyncRoot = new Object();

		/// <summary>
		/// Protokolliertes Verzeichnis.
		/// </summary>
		private string mProtokollVerzeichnis;

		/// <summary>
		/// Aktiver Befehl.
		/// </summary>
		private Befehl mBefehlAktiv;

		/// <summary>
		/// Befehleingabe.
		/// </summary>
		private TextBox mBefehlsZeile;

		/// <summary>
		/// Anzeige von Meldungen.
		/// </summary>
		private TextBox mBefehlsAnzeige;

		/// <summary>
		/// Anzeige des aktuellen Status.
		/// </summary>
		private ProgressBar mFortschrittsanzeige;

		/// <summary>
		/// Liste registrierter Befehle.
		/// </summary>
		private Dictionary<string, Befehl> mRegistrierteBefehle;

		#endregion
		#endregion
	}
}
