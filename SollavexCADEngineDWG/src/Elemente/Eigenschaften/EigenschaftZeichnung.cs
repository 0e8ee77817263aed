/*
 * Holds a cached snapshot of drawing-wide settings for display and editing. Most setters write the
 * value to Zeichnung and then cache whatever Zeichnung reports back, so the cache shows the
 * accepted value rather than the requested one. The scale is the exception: it is cached directly
 * and written to the drawing's Xrecord. LadeVonZeichnung refreshes every cached field from
 * Zeichnung and the Xrecord, tags the file version with a comparison against the running program's
 * version, and gathers all document properties into one text.
 */
namespace Sollavex.CAD.EngineDWG.Elemente.Eigenschaften
{
	/// <summary>
	/// Eigenschaften einer Zeichnung.
	/// </summary>
	internal class EigenschaftZeichnung
		: Eigenschaft
	{
		private double mdblGeografischeBreite;
		private int mintGenauigkeit;
		private double mdblGeografischeLänge;
		private int mvarGISKennziffer;
		private double mdblHöhe;
		private double mdblSymbolgröße;
		private double mdblTextgröße;
		private bool mvarUTMNorden;
		private int mvarUTMZone;
		private double mdblWinkel;
		private double mdblMassstab;

		public string Dateiname { get; private set; }
		public string DateiVersion { get; private set; }
		public string Einheitstyp { get; private set; }
		public string Einheit { get; private set; }
		/// <summary>
		/// Reading the value back from Zeichnung after writing it keeps the cache equal to what the
		/// drawing actually stores, even if Zeichnung adjusts the input.
		/// </summary>
		public double GeografischeBreite { get { return mdblGeografischeBreite; } set { Zeichnung.GeografischeBreite = value; mdblGeografischeBreite = Zeichnung.GeografischeBreite; } }
		public int Genauigkeit
		{
			get
			{
				return mintGenauigkeit;
			}
			set
			{
				// Values outside 0 to 16 are ignored without any message; setting 17 leaves both
				// Zeichnung and the cached precision unchanged.
				if (value >= 0 && value <= 16)
				{
					Zeichnung.Genauigkeit = value;
					mintGenauigkeit = Zeichnung.Genauigkeit;
				}
			}
		}
		public double GeografischeLänge { get { return mdblGeografischeLänge; } set { Zeichnung.GeografischeLänge = value; mdblGeografischeLänge = Zeichnung.GeografischeLänge; } }
		public int GISKennziffer { get { return mvarGISKennziffer; } set { Zeichnung.GISKennziffer = value; mvarGISKennziffer = Zeichnung.GISKennziffer; } }
		public string Guid { get; private set; }

		public double Höhe { get { return mdblHöhe; } set { Zeichnung.Höhe = value; mdblHöhe = Zeichnung.Höhe; } }
		public double Symbolgröße { get { return mdblSymbolgröße; } set { Zeichnung.Symbolgröße = value; mdblSymbolgröße = Zeichnung.Symbolgröße; } }
		public double Textgröße { get { return mdblTextgröße; } set { Zeichnung.Textgröße = value; mdblTextgröße = Zeichnung.Textgröße; } }
		public bool UTMNorden { get { return mvarUTMNorden; } set { Zeichnung.UTMNorden = value; mvarUTMNorden = Zeichnung.UTMNorden; } }
		public int UTMZone { get { return mvarUTMZone; } set { Zeichnung.UTMZone = value; mvarUTMZone = Zeichnung.UTMZone; } }
		public double Winkel { get { return mdblWinkel; } set { Zeichnung.Winkel = value; mdblWinkel = Zeichnung.Winkel; } }
		public double Maßstab
		{
			get
			{
				return mdblMassstab;
			}
			set
			{
				// The new scale is cached as given, with no read-back, and is stored only in the
				// Xrecord, not in Zeichnung.
				mdblMassstab = value;
				// Aktualisiert den Maßstab im Xrecord
				Xrecordly.XrecordZeichnung clsXrec = new Xrecordly.XrecordZeichnung();
				// The Xrecord call takes no object ID, so the scale is stored on the drawing's own
				// record.
				clsXrec.SetzeMassstab(value);
			}
		}

		// Anzeige:
		public string EigenschaftenAlle { get; private set; }

		/// <summary>
		/// Initialisiert die Klasse.
		/// </summary>
		public EigenschaftZeichnung() { SetzeTyp(ETyp.Zeichnung); }

		/// <summary>
		/// Initialisiert die Klasse.
		/// </summary>
		/// <param name="objektId">ID des Objekts, dessen Daten ausgelesen werden sollen.</param>
		public EigenschaftZeichnung(ObjektID objektId) : base(objektId) { SetzeTyp(ETyp.Zeichnung); }

		/// <summary>
		/// Initialisiert die Klasse.
		/// </summary>
		/// <param name="eigenschaft">Eigenschaft von der geerbt werden soll</param>
		public EigenschaftZeichnung(Eigenschaft eigenschaft) : base(eigenschaft) { }

		/// <summary>
		/// Liest die Eigenschaften ein.
		/// </summary>
		public override void LadeVonZeichnung()
		{
			Xrecordly.XrecordZeichnung clsXrec = new Xrecordly.XrecordZeichnung();

			// The base properties are loaded before the drawing-specific ones.
			base.LadeVonZeichnung();
			Dateiname = Zeichnung.DateiPfadUndName;														// Dateiname
			// This goes through the property setter rather than the backing field, so loading also
			// writes the current text size back into Zeichnung before caching it.
			Textgröße = Zeichnung.Textgröße;															// Textgröße
			mdblMassstab = clsXrec.GibMassstab();														// Maßstab
			mintGenauigkeit = Zeichnung.Genauigkeit;													// Genauigkeit
			Einheitstyp = Zeichnung.Einheitstyp.ToString();												// Einheitstyp
			Einheit = Zeichnung.Einheit.ToString();                                                     // Einheit
			// This replaces the scale read from the Xrecord two lines above, so once loading
			// finishes the cached scale is the value from Zeichnung.Maßstab.
			mdblMassstab = Zeichnung.Maßstab;                                                           // Maßstab                                           
			mdblHöhe = Zeichnung.Höhe;                                                                  // Höhe
			mdblGeografischeBreite = Zeichnung.GeografischeBreite;                                      // Geographische Breite
			mdblGeografischeLänge = Zeichnung.GeografischeLänge;                                        // Geographische Länge
			mvarGISKennziffer = Zeichnung.GISKennziffer;                                                // GIS-Kennziffer
			mvarUTMNorden = Zeichnung.UTMNorden;                                                        // UTM-Norden
			mvarUTMZone = Zeichnung.UTMZone;                                                            // UTM-Zone
			mdblWinkel = Zeichnung.Winkel;                                                              // Winkel
			DateiVersion = clsXrec.GibDateiVersion();                                                   // Datei-Version
			// Both version strings are reduced with the same Format call so that they can be
			// compared as integers.
			int iProgrammVerVal = Gemeinsam.Basis.Allgemein.Programm.Format(Gemeinsam.Basis.Allgemein.Programm.Info());   // Format der Versionsnummer des aktuellen Programms
			int iDateiVerVal = Gemeinsam.Basis.Allgemein.Programm.Format(DateiVersion);                 // Format der Versionsnummer der Datei
			// The marker records whether the two formatted numbers match, program value first. If
			// both give 5, the text ends in " [=] 5/5"; if the program gives 5 and the file gives
			// 4, it ends in " [#] 5/4".
			if (iProgrammVerVal == iDateiVerVal)														// Wenn Versionsnummern gleich sind
				DateiVersion += " [=] " + iProgrammVerVal + "/" + iDateiVerVal;				            // Nummern als Anhang
			else																						// Versionsnummern sind nicht gleich
				DateiVersion += " [#] " + iProgrammVerVal + "/" + iDateiVerVal;							// Nummern als Anhang
			// Each document property becomes one CRLF-separated line, ready for display in a
			// single text field.
			EigenschaftenAlle= string.Join("\r\n", clsXrec.GibEigenschaftenAlle().ToArray());			// Eigenschaften im Dokument
			Guid = Zeichnung.Guid;																		// DWG-Guid
		}
	}
}
