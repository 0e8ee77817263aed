using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using Sollavex.CAD.EngineDWG.Layerly;
using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;
using Sollavex.CAD.EngineDWG.Xrecordly;

namespace Sollavex.CAD.EngineDWG.Elemente.Eigenschaften
{
    /// <summary>
    ///     <para>
    ///         Beschreibt die Eigenschaften einer Menge.
    ///     </para>
    /// </summary>
    internal class EigenschaftMenge : EigenschaftObjekt
	{
		// Konstruktoren
		#region Konstruktoren

		/// <summary>
		/// Initialisiert eine neue Instanz der Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.EigenschaftMenge Klasse.
		/// Standardkonstruktor
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public EigenschaftMenge()
		{
			// Setzt den Typ auf Menge
			this.SetzeTyp(Eigenschaft.ETyp.Menge);

			// Erstellt die Liste der Werte
			Werte = new List<Wert>();
		}

		/// <summary>
		/// Initialisiert eine neue Instanz der Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.EigenschaftMenge Klasse.
		/// </summary>
		/// <param name="objektId">ObjektID des DWG-Objekts.</param>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public EigenschaftMenge(ObjektID objektId)
			: base(objektId)
		{
			// Setzt den Typ auf Menge
			this.SetzeTyp(Eigenschaft.ETyp.Menge);

			// Erstellt die Liste der Werte
			Werte = new List<Wert>();
		}

		/// <summary>
		/// Initialisiert eine neue Instanz der Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.EigenschaftMenge Klasse.
		/// </summary>
		/// <param name="eigenschaft">Eigenschaften, die auf die neue Instanz kopiert werden.</param>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public EigenschaftMenge(Eigenschaft eigenschaft)
			: base(eigenschaft)
		{
			// Erstellt die Liste der Werte
			Werte = new List<Wert>();
		}

		/// <summary>
		/// Initialisiert eine neue Instanz der Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.EigenschaftMenge Klasse.
		/// </summary>
		/// <param name="eigenschaftObjekt">EigenschaftObjekt, die auf die neue Instanz kopiert werden.</param>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public EigenschaftMenge(EigenschaftObjekt eigenschaftObjekt)
			: base(eigenschaftObjekt)
		{
			// Erstellt die Liste der Werte
			Werte = new List<Wert>();
		}

		#endregion

		// Methoden
		#region Methoden

		/// <summary>
		/// Lädt die Eigenschaften der Menge passend zur ObjektId von der DWG-Zeichnung.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public override void LadeVonZeichnung()
		{
			// Erstellt ein Xrecord
			XrecordMenge menge = new XrecordMenge();

			// Erstellt eine Menge
			Menge m = new Menge { ObjektID = ObjektId };

			// Lädt die Eigenschaften lt. Object
			base.LadeVonZeichnung();

			// Falls die ObjektId Null ist
			if (ObjektId == null || ObjektId.IstNull)
			{
				// Beendet die Funktion
				return;
			}

			// Setzt den Namen
			Name = m.GibName();

			// Setzt die Liste der Werte
			Werte = m.GibWerte();

			// Falls noch keine Xrecords für das Objekt eingetragen sind
			if (!menge.GibtEsXrecordFuerObjekt(ObjektId, XrecordMenge.Schluessel.Eigenschaften))
			{
				// Setzt die Eigenschaften der Menge 
				Mandant = "";

				// Setzt die Eigenschaften der Menge 
				ObjektArt = "";

				// Setzt die Eigenschaften der Menge 
				idInDBprogramm = "";

				// Setzt die Eigenschaften der Menge 
				exportiert = 0;

				// Setzt die Eigenschaften der Menge 
				exportAktuell = 0;

				// Setzt die Eigenschaften der Menge 
				massberechnung = 0;

				// Erstellt ein Menge
				Menge mu = new Menge();

				// Setzt die Adresse 
				mu.SetzeAdresse(ObjektId);
			}
			// Ansonsten
			else
			{
				// Setzt die Eigenschaften der Menge 
				Mandant = menge.GibMandantInDBprogramm(ObjektId);

				// Setzt die Eigenschaften der Menge 
				ObjektArt = menge.GibObjektArtNummerInDBprogramm(ObjektId).ToString(CultureInfo.InvariantCulture);

				// Setzt die Eigenschaften der Menge 
				idInDBprogramm = menge.GibIDinDBprogramm(ObjektId);

				// Setzt die Eigenschaften der Menge 
				exportiert = menge.GibExportiert(ObjektId);

				// Setzt die Eigenschaften der Menge 
				exportAktuell = menge.GibExportAktuell(ObjektId);

				// Setzt die Eigenschaften der Menge 
				massberechnung = menge.GibMassberechnung(ObjektId);

				// Falls die Massberechnung Null ist
				if (massberechnung == 0)
				{
					// Erstellt ein Menge
					Menge mu = new Menge();

					// Setzt die Adresse 
					mu.SetzeAdresse(ObjektId);
				}
			}

			// Setzt die erweiterten Eigenschaften
			SetzeErweiterteEigenschaften();
		}

		/// <summary>
		/// Setzt die erweiterten Eigenschaften der Menge.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private void SetzeErweiterteEigenschaften()
		{
			// Erstellt ein Xrecord
			XrecordMenge menge = new XrecordMenge();

			// Lädt die Eigenschaften lt. Object
			base.LadeVonZeichnung();

			// Falls die ObjektId Null ist
			if (ObjektId == null || ObjektId.IstNull)
			{
				// Beendet die Funktion
				return;
			}

			// Falls noch keine Eigenschaften im Objekt sind
			if (!menge.GibtEsXrecordFuerObjekt(ObjektId, XrecordMenge.Schluessel.Eigenschaften))
			{
				// Setzt die Eigenschaften der Menge 
				EigenschaftenAlle = TeilbaumEinzel.vbLF;

				// Setzt die Eigenschaften der Menge 
				Guid = "";
			}
			// Ansonsten
			else
			{
				// Setzt die Eigenschaften der Menge 
				EigenschaftenAlle = string.Join(", ", menge.GibEigenschaftenAlle(ObjektId).ToArray());

				// Setzt die Eigenschaften der Menge 
				Guid = menge.GibGUID(ObjektId);
			}

			// Falls keine Tags für Flächen eingetragen sind
			if (!menge.GibtEsXrecordFuerObjekt(ObjektId, XrecordMenge.Schluessel.AdressenFlaechen))
			{
				// Setzt die Eigenschaften der Menge 
				FlächenAdressen = TeilbaumEinzel.vbLF;
			}
			// Ansonsten
			else
			{
				// Setzt die Eigenschaften der Menge 
				FlächenAdressen = string.Join(", ", menge.GibAdressenFlaechen(ObjektId).ToArray());
			}

			// Falls keine Tags für Konstruktionsflächen eingetragen sind
			if (!menge.GibtEsXrecordFuerObjekt(ObjektId, XrecordMenge.Schluessel.AdressenKonstruktionsflaechen))
			{
				// Setzt die Eigenschaften der Menge 
				KonstruktionsflächenAdressen = TeilbaumEinzel.vbLF;
			}
			// Ansonsten
			else
			{
				// Setzt die Eigenschaften der Menge 
				KonstruktionsflächenAdressen = string.Join(", ", menge.GibAdressenKonstruktionsFlaechen(ObjektId).ToArray());
			}

			// Falls keine Tags auf die Elternflächen eingetragen sind
			if (!menge.GibtEsXrecordFuerObjekt(ObjektId, XrecordMenge.Schluessel.AdressenEltern))
			{
				// Setzt die Eigenschaften der Menge 
				ElternflächenAdressen = TeilbaumEinzel.vbLF;
			}
			// Ansonsten
			else
			{
				// Setzt die Eigenschaften der Menge 
				ElternflächenAdressen = string.Join(", ", menge.GibAdressenEltern(ObjektId).ToArray());
			}

			// Falls keine Tags auf die Werte eingetragen sind
			if (!menge.GibtEsXrecordFuerObjekt(ObjektId, XrecordMenge.Schluessel.AdressenWerte))
			{
				// Setzt die Eigenschaften der Menge 
				WerteAdressen = TeilbaumEinzel.vbLF;
			}
			// Ansonsten
			else
			{
				// Gibt die Adressen der Werte
				List<ObjektID> adressenWerte = menge.GibAdressenWerte(ObjektId);

				// Setzt die Eigenschaften der Menge 
				WerteAdressen = string.Join(", ", ObjektID.GibAdressen(ref adressenWerte).ToArray());
			}

			// Falls noch keine Funktionsnamen gesetzt wurden
			if (!menge.GibtEsXrecordFuerObjekt(ObjektId, XrecordMenge.Schluessel.FunktionsNamen))
			{
				// Setzt die Eigenschaften der Menge 
				FunktionsNamen = TeilbaumEinzel.vbLF;
			}
			// Ansonsten
			else
			{
				// Setzt die Eigenschaften der Menge 
				FunktionsNamen = string.Join(", ", menge.GibFunktionsNamen(ObjektId).ToArray());
			}
		}
		#endregion

		// Eigenschaften
		#region Eigenschaften

		/// <summary>
		/// Holt oder setzt den Namen
		/// </summary>
		public string Name
		{
			// Only LadeVonZeichnung sets this; it stays null until that runs with a non-null
			// ObjektId.
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return name; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			private set { name = value; }
		}

		/// <summary>
		/// Holt oder setzt die Werte der Menge
		/// </summary>
		public List<Wert> Werte
		{
			// Every constructor starts this as an empty list, so it is non-null before loading;
			// LadeVonZeichnung then replaces it with the list from GibWerte.
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return werte; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			private set { werte = value; }
		}

		/// <summary>
		/// Holt oder setzt den Mandant der Menge
		/// </summary>
		public string Mandant
		{
			// Only LadeVonZeichnung sets this; it is an empty string when no Eigenschaften Xrecord
			// exists for the object.
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return mandant; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			private set { mandant = value; }
		}

		/// <summary>
		/// Holt oder setzt die ObjektArt der Menge
		/// </summary>
		public string ObjektArt
		{
			// Holds the number returned by GibObjektArtNummerInDBprogramm, formatted with the
			// invariant culture so the text does not depend on the user's locale.
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return objektArt; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			private set { objektArt = value; }
		}

		/// <summary>
		/// Holt oder setzt die IDinDBprogramm der Menge
		/// </summary>
		public string IdInDBprogramm
		{
			// Read from the Eigenschaften Xrecord when loading, and an empty string if there is
			// none.
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return idInDBprogramm; }
			// Updates the field before writing the Xrecord, so if the write throws, the object
			// keeps the new value while the drawing keeps the old one.
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set
			{
				// Setzt den Wert
				idInDBprogramm = value;

				// Erstellt ein Xrecord
				XrecordMenge menge = new XrecordMenge();

				// Setzt die ID im Xrecord
				menge.SetzeIDinDBprogramm(ObjektId, value);
			}
		}

		/// <summary>
		/// Holt oder setzt den Status des Exportes
		/// </summary>
		public int Exportiert
		{
			// Zero when no Eigenschaften Xrecord exists for the object.
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return exportiert; }
			// The value is cast to byte before it is stored; outside 0 to 255 the stored value
			// differs from the field, for example 300 is stored as 44.
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set
			{
				// Setzt den Wert
				exportiert = value;

				// Erstellt ein Xrecord
				XrecordMenge menge = new XrecordMenge();

				// Setzt den Wert im Xrecord
				menge.SetzeExportiert(ObjektId, (byte)value);
			}
		}

		/// <summary>
		/// Holt oder setzt den Status des Exports
		/// </summary>
		public int ExportAktuell
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return exportAktuell; }
			// Same byte cast as Exportiert: the field keeps the full int, but the Xrecord only
			// gets the low eight bits.
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set
			{
				// Setzt den Wert
				exportAktuell = value;

				// Erstellt ein Xrecord
				XrecordMenge menge = new XrecordMenge();

				// Setzt den Wert im Xrecord
				menge.SetzeExportAktuell(ObjektId, (byte)value);
			}
		}

		/// <summary>
		/// Holt oder setzt die Flächenberechnung der Menge
		/// </summary>
		public int Maßberechnung
		{
			// When this is zero after loading, LadeVonZeichnung calls SetzeAdresse on the object;
			// that call also runs when no Eigenschaften Xrecord exists at all.
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return massberechnung; }
			// Unlike the export flags, the full int goes to the Xrecord with no cast.
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set
			{
				// Setzt den Wert
				massberechnung = value;

				// Erstellt ein Xrecord
				XrecordMenge menge = new XrecordMenge();

				// Setzt den Wert im Xrecord
				menge.SetzeMassberechnung(ObjektId, value);
			}
		}

		/// <summary>
		/// Holt oder setzt die Bruttofläche der Menge
		/// </summary>
		public double Bruttofläche
		{
			// LadeVonZeichnung never reads this or the other area figures, so the getter returns
			// only what was set on this instance, 0 by default.
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return bruttoflaeche; }
			// Each setter creates its own XrecordMenge and writes at once; setting several figures
			// means one write each.
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set
			{
				// Setzt den Wert
				bruttoflaeche = value;

				// Erstellt ein Xrecord
				XrecordMenge menge = new XrecordMenge();

				// Setzt den Wert im Xrecord
				menge.SetzeBruttoFlaeche(ObjektId, value);
			}
		}

		/// <summary>
		/// Holt oder setzt die Nettofläche der Menge
		/// </summary>
		public double Nettofläche
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return nettoflaeche; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set
			{
				// Setzt den Wert
				nettoflaeche = value;

				// Erstellt ein Xrecords
				XrecordMenge menge = new XrecordMenge();

				// Setzt den Wert im Xrecord
				menge.SetzeNettoFlaeche(ObjektId, value);
			}
		}

		/// <summary>
		/// Holt oder setzt die Konstruktionsfläche der Menge
		/// </summary>
		public double Konstruktionsfläche
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return konstruktionsflaeche; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set
			{
				// Setzt den Wert
				konstruktionsflaeche = value;

				// Erstellt ein Xrecord
				XrecordMenge menge = new XrecordMenge();

				// Setzt den Wert im Xrecord
				menge.SetzeKonstruktionsFlaeche(ObjektId, value);
			}
		}

		/// <summary>
		/// Holt oder setzt den Umfang der Menge
		/// </summary>
		public double Umfang
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return umfang; }
			// Writes to the Xrecord of ObjektId with no null check here, unlike the loading code,
			// which returns early on a null or empty id.
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			set
			{
				// Setzt den Wert
				umfang = value;

				// Erstellt ein Xrecord
				XrecordMenge menge = new XrecordMenge();

				// Setzt den Wert im Xrecord
				menge.SetzeUmfang(ObjektId, value);
			}
		}

		/// <summary>
		/// Holt oder setzt die Global Unique ID (GUid) der Menge
		/// </summary>
		public string Guid
		{
			// Empty string when there is no Eigenschaften Xrecord, otherwise the value from
			// GibGUID.
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return guid; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			private set { guid = value; }
		}

		/// <summary>
		/// Holt oder setzt die Eigenschaften des Objektes
		/// </summary>
		public string EigenschaftenAlle
		{
			// Either the entries joined with ", ", or TeilbaumEinzel.vbLF when there is no
			// Xrecord, so an empty list and a missing record look different.
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return eigenschaftenAlle; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			private set { eigenschaftenAlle = value; }
		}

		/// <summary>
		/// Holt oder setzt die Adressen der Flächen
		/// </summary>
		public string FlächenAdressen
		{
			// A missing AdressenFlaechen record gives TeilbaumEinzel.vbLF; an existing record
			// gives its addresses joined with ", ".
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return flaechenAdressen; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			private set { flaechenAdressen = value; }
		}

		/// <summary>
		/// Holt oder setzt die Adressen der Konstruktionsflächen
		/// </summary>
		public string KonstruktionsflächenAdressen
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return konstruktionsflaechenAdressen; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			private set { konstruktionsflaechenAdressen = value; }
		}

		/// <summary>
		/// Holt oder setzt die Adressen der Elternflächen
		/// </summary>
		public string ElternflächenAdressen
		{
			// Filled from the AdressenEltern record in the same way as the other address lists.
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return elternflaechenAdressen; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			private set { elternflaechenAdressen = value; }
		}

		/// <summary>
		/// Holt oder setzt die Adressen der Werte
		/// </summary>
		public string WerteAdressen
		{
			// The IDs are turned into address text by ObjektID.GibAdressen before joining, unlike
			// the other lists, which are joined as they come.
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return werteAdressen; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			private set { werteAdressen = value; }
		}

		/// <summary>
		/// Holt oder setzt die Funktionsnamen
		/// </summary>
		public string FunktionsNamen
		{
			// Filled from the FunktionsNamen record, or TeilbaumEinzel.vbLF when that record is
			// missing.
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return funktionsNamen; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			private set { funktionsNamen = value; }
		}

		#endregion

		// Variablen
		#region Variablen

		/// <summary>
		/// Der Name der Menge
		/// </summary>
		private string name;

		/// <summary>
		/// Die Werte der Menge
		/// </summary>
		private List<Wert> werte;

		/// <summary>
		/// Der Mandant der Menge
		/// </summary>
		private string mandant;

		/// <summary>
		/// Die ObjektArt der Menge
		/// </summary>
		private string objektArt;

		/// <summary>
		/// Die IDinDBprogramm der Menge
		/// </summary>
		private string idInDBprogramm;

		/// <summary>
		/// Der Status des Exportes
		/// </summary>
		private int exportiert;

		/// <summary>
		/// Der Status des Exports
		/// </summary>
		private int exportAktuell;

		/// <summary>
		/// Die Flächenberechnung der Menge
		/// </summary>
		private int massberechnung;

		/// <summary>
		/// Die Bruttofläche der Menge
		/// </summary>
		private double bruttoflaeche;

		/// <summary>
		/// Die Nettofläche der Menge
		/// </summary>
		private double nettoflaeche;

		/// <summary>
		/// Die Konstruktionsfläche der Menge
		/// </summary>
		private double konstruktionsflaeche;

		/// <summary>
		/// Der Umfang der Menge
		/// </summary>
		private double umfang;

		/// <summary>
		/// Die Global Unique ID (GUid) der Menge
		/// </summary>
		private string guid;

		/// <summary>
		/// Die Eigenschaften des Objektes
		/// </summary>
		private string eigenschaftenAlle;

		/// <summary>
		/// Die Adressen der Flächen
		/// </summary>
		private string flaechenAdressen;

		/// <summary>
		/// Die Adressen der Konstruktionsflächen
		/// </summary>
		private string konstruktionsflaechenAdressen;

		/// <summary>
		/// Die Adressen der Elternflächen
		/// </summary>
		private string elternflaechenAdressen;

		/// <summary>
		/// Die Adressen der Werte
		/// </summary>
		private string werteAdressen;

		/// <summary>
		/// Die Funktionsnamen
		/// </summary>
		private string funktionsNamen;
		#endregion
	}
}
