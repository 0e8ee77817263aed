namespace Sollavex.CAD.EngineDWG.Elemente.Eigenschaften
{
	/// <summary>
	/// Eigenschaften eines Wert-Objekts.
	/// </summary>
	internal class EigenschaftWert
		: EigenschaftObjekt
	{
		/// <summary>
		/// Backing field so loading can set the type without writing it back to the Xrecord.
		/// </summary>
		private int mvarWerteTyp;
		private string mstrWertBeiLetztemAbgleich;

		/// <summary>
		/// Text des Werts.
		/// </summary>
		private readonly Text mclsText;
		/// <summary>
		/// The text accessors need mclsText, which the parameterless constructor leaves unset.
		/// </summary>
		public double Textgröße { get { return mclsText.Größe; } set { mclsText.Größe = value; } }
		public string Textinhalt { get { return mclsText.Inhalt; } set { mclsText.Inhalt = value; } }

		/// <summary>
		/// Wertetyp des Werts.
		/// </summary>
		public int WerteTyp { get { return mvarWerteTyp; }
			// Keeps the field and the Xrecord in step, so every assignment writes to the drawing
			// for the current ObjektId.
			set	{
				mvarWerteTyp = value;
				// Aktualisiert den Wert-Typ im Xrecord
				Xrecordly.XrecordWert clsXrec = new Xrecordly.XrecordWert();
				clsXrec.SetzeWerteTyp(ObjektId, value);
			} }

		/// <summary>
		/// Inhalt bei letztem Abgleich.
		/// </summary>
		public string WertBeiLetztemAbgleich { get { return mstrWertBeiLetztemAbgleich; } private set { mstrWertBeiLetztemAbgleich = value; } }

		/// <summary>
		/// Initialisiert die Klasse.
		/// </summary>
		public EigenschaftWert() { SetzeTyp(Eigenschaft.ETyp.Wert); }

		/// <summary>
		/// Initialisiert die Klasse.
		/// </summary>
		/// <param name="objektId">ID des Objekts, dessen Daten ausgelesen werden sollen.</param>
		public EigenschaftWert(ObjektID objektId) : base(objektId) { SetzeTyp(Eigenschaft.ETyp.Wert); mclsText = new Text(objektId); }

		/// <summary>
		/// Initialisiert die Klasse.
		/// </summary>
		/// <param name="eigenschaft">Eigenschaft von der geerbt werden soll</param>
		public EigenschaftWert(Eigenschaft eigenschaft) : base(eigenschaft)
		{
			mclsText = new Text(eigenschaft.ObjektId);
		}

		/// <summary>
		/// Initialisiert die Klasse.
		/// </summary>
		/// <param name="eigenschaftObjekt">Eigenschaft von der geerbt werden soll</param>
		public EigenschaftWert(EigenschaftObjekt eigenschaftObjekt)
		{
			// Copies the base fields one by one, because this constructor calls no base
			// constructor that takes an object.
			Adresse = eigenschaftObjekt.Adresse;
			Farbe = eigenschaftObjekt.Farbe;
			Layer = eigenschaftObjekt.Layer;
			ObjektId = eigenschaftObjekt.ObjektId;
			Typ = eigenschaftObjekt.Typ;
			TypName = eigenschaftObjekt.TypName;

			mclsText = new Text(eigenschaftObjekt.ObjektId);
		}

		/// <summary>
		/// Liest die Eigenschaften ein.
		/// </summary>
		public override void LadeVonZeichnung()
		{
			Xrecordly.XrecordWert clsXrec = new Xrecordly.XrecordWert();

			base.LadeVonZeichnung();
			// Without a valid object ID there is no Xrecord to read, so the earlier values are
			// kept.
			if (ObjektId != null && !ObjektId.IstNull)
			{
				// Set through the field, since the property setter would write the value straight
				// back to the Xrecord.
				mvarWerteTyp = clsXrec.GibWerteTyp(ObjektId);                                                   // Wertetyp
				WertBeiLetztemAbgleich = clsXrec.GibWertBeiLetztemAbgleich(ObjektId);                           // Inhalt bei letztem Abgleich
			}
		}
	}
}
