using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Sollavex.Service.Befehle
{
   
	/// <summary>
	/// The namespace is part of the wire contract; changing it stops clients from matching these
	/// types.
	/// </summary>
	[DataContract(Namespace = "http://vendor.example/WCF")]
    public class CADZeichnung : Basis
    {

        #region Datamember

        /// <summary>Lokaler Pfad zur Datei auf dem C-Vision Client.</summary>
        [DataMember]
        public string Pfad { get; set;}

        /// <summary>Gebrauchte Grafik, die nicht im Befehl steht.</summary>
        [DataMember]
        public CADAnsicht CADAnsicht { get; set;}

        /// <summary>Informationen zu den gebrauchten Objekten.</summary>
        [DataMember(Name = "CADObjekt")]
        public List<CADObjekt> Objects { get; set;}

        /// <summary>Informationen über die abgesteckt Größe der Zeichnung/des Objekts (global)</summary>
        [DataMember]
        public List<CADPunkt> Ausmaße { get; set;}

        /// <summary>Weitere Informationen (global).</summary>
        [DataMember]
        public List<Funktion> Funktionen { get; set;}
        #endregion

        /// <summary>
        /// Each list is skipped when null, so a partly filled object from a client still renders
        /// without throwing.
        /// </summary>
        public override string ToString()
		{
			// Parts are joined without separators, so list entries run directly into each other
			// and into the Name and Pfad text.
			string ergebnis = "Name: " + Name + " Pfad: " + Pfad;

			if (Ausmaße != null)
				ergebnis = Ausmaße.Aggregate(ergebnis, (current, ausmaße) => current + ausmaße.ToString("X"));

			if (Funktionen != null)
				ergebnis = Funktionen.Aggregate(ergebnis, (current, funktion) => current + funktion.ToString());

			if (CADAnsicht != null)
				ergebnis += CADAnsicht.ToString();

			if (Objects != null)
				ergebnis = Objects.Aggregate(ergebnis, (current, cadObjekt) => current + cadObjekt.ToString());

			// A closing parenthesis is appended with no matching opening one in this method.
			ergebnis += ")";

			return ergebnis;
		}
    }
   
	/// <summary>
	/// Pfade entries are rendered with the label "Neues Wertefeld gestartet" so each value set is
	/// marked where it begins.
	/// </summary>
	[DataContract(Namespace = "http://vendor.example/WCF")]
    public class DBNutzer : Basis
    {
        #region Datamember

        /// <summary>Passwort.</summary>
        [DataMember]
        public string Passwort { get; set;}

        /// <summary>Anwender-Rechte.</summary>
        [DataMember]
        public string Recht { get; set;}

		/// <summary>Profil-Name.</summary>
		[DataMember]
		public string Profil { get; set;}

		/// <summary>Wertefeld, das zu einem spezifischen Nutzer gehört.</summary>
		[DataMember]
        public List<Wert> Pfade { get; set;}
        #endregion
		
		/// <summary>
		/// Fügt alle Werte des Benutzers zu einem String zusammen, das Passwort wird dabei maskiert.
		/// </summary>
		/// <returns>Alle Parameter des Benutzers, das Passwort maskiert.</returns>
		public override string ToString()
		{
			// The password is never written out: an empty or null one renders as nothing, any
			// other as eight asterisks, so its length does not show in logs.
			string ergebnis = "Name: " + Name + " ID: " + ID + " Passwort: " + (string.IsNullOrEmpty(Passwort) ? "" : "********") + " Recht: " + Recht + " Profil: " + Profil;

			if (Pfade != null)
				ergebnis = Pfade.Aggregate(ergebnis, (current, wert) => current + wert.ToString("Neues Wertefeld gestartet"));

			return ergebnis;
		}
	}
   
	/// <summary>
	/// The contract name is set so the wire name stays DBObjekt while the C# class is called
	/// DbObject; renaming either side breaks clients.
	/// </summary>
	[DataContract(Name = "DBObjekt", Namespace = "http://vendor.example/WCF")]
    public class DbObject : Basis
    {
        #region Datamember

        /// <summary>TypID des DB-Eintrags.</summary>
        [DataMember]
        public string TypID { get; set;}

        /// <summary>Hierarchie in der DB-Liste. Dient zum Abrufen des Eintrages in der Liste.</summary>
        [DataMember]
        public List<string> Hierarchie { get; set;}

		/// <summary>
		/// Functions here are serialized under their property name, unlike the Objects list of
		/// CADZeichnung, which is renamed to CADObjekt on the wire.
		/// </summary>
		[DataMember]
		public List<Funktion> Funktionen { get; set;}

		/// <summary>Felder der DB-Tabelle.</summary>
		[DataMember]
		public List<Wert> Felder { get; set;}

		/// <summary>Kennzeichnung, wenn Objekt nach lokalem Stand hinzugefügt/verändert wurde.</summary>
		[DataMember]
		public Synchronisierung Synchronisierung { get; set;}
        #endregion
		
		/// <summary>
		/// Fügt die einzelnen Variabeln zu einem String zusammen, der dann geloggt oder ausgegeben werden kann.
		/// </summary>
		/// <returns>Die Variabeln des Objekts als String.</returns>
		public override string ToString()
		{
			// Name, ID and Typ come from Basis and are always printed, even when empty.
			string ergebnis = "Name: " + Name + " ID: " + ID + " Typ: " + Typ + " TypID: " + TypID;

			if (Hierarchie != null)
				ergebnis = Hierarchie.Aggregate(ergebnis, (current, hierarchie) => current + hierarchie.ToString());

			if (Funktionen != null)
				ergebnis = Funktionen.Aggregate(ergebnis, (current, funktion) => current + funktion.ToString());

			if (Felder != null)
				ergebnis = Felder.Aggregate(ergebnis, (current, wert) => current + wert.ToString("Feld"));

			if (Synchronisierung != null)
				ergebnis += Synchronisierung.ToString();
			return ergebnis;
		}
	}
   
	[DataContract(Namespace = "http://vendor.example/WCF")]
    public class Synchronisierung : Basis
    {
		#region Datamember

		/// <summary>Kennzeichnung, ob das Objekt hinzugefügt wurde.</summary>
		[DataMember]
		public bool Hinzugefügt { get; set; }

		/// <summary>Kennzeichnung, ob das Objekt geändert wurde.</summary>
		[DataMember]
		public bool Geändert { get; set; }

		/// <summary>Kennzeichnung, ob die Werte des Objekts geändert wurden.</summary>
		[DataMember]
		public bool WerteGeändert { get; set; }

		/// <summary>Kennzeichnung, ob die ID des Objekts geändert wurde.</summary>
		[DataMember]
		public bool IDGeändert { get; set; }

		/// <summary>Kennzeichnung, ob das Objekt verschoben wurde.</summary>
		[DataMember]
		public bool Verschoben { get; set; }

		/// <summary>Kennzeichnung, ob das Objekt gelöscht wurde.</summary>
		[DataMember]
		public bool Gelöscht { get; set; }


		/// <summary>Kann dazu benutzt werden, um Objekte miteinander zu verbinden.</summary>
		[DataMember]
		public List<string> Zuordnung { get; set;}
		#endregion
		
		/// <summary>
		/// Fügt die Werte der Variabeln zu einem String zusammen.
		/// </summary>
		/// <returns>Die Syncvariabeln in String-Form.</returns>
		public override string ToString()
		{
			// Flags print as True or False, so all six appear in a fixed order regardless of which
			// are set.
			string ergebnis = "Hinzugefügt: " + Hinzugefügt.ToString() + " Geändert: " + Geändert.ToString() + " WerteGeändert: " + WerteGeändert.ToString()
						   + " IDGeändert: " + IDGeändert.ToString() + " Verschoben: " + Verschoben.ToString() + " Gelöscht: " + Gelöscht.ToString();

			// Zuordnung entries are appended one after another with no separator, so two entries
			// "A" and "B" read as "AB".
			if (Zuordnung != null)
				ergebnis = Zuordnung.Aggregate(ergebnis, (current, zuordnung) => current + zuordnung.ToString());

			return ergebnis;
		}
    }
}
