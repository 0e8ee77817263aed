using Sollavex.CAD.EngineDWG.Layerly;
using System;
using System.Runtime.CompilerServices;
using Teigha.DatabaseServices;

namespace Sollavex.CAD.EngineDWG.Elemente.Eigenschaften
{
    /// <summary>
    ///     <para>
    ///         Beschreibt die Eigenschaften eines Objektes.
    ///     </para>
    /// </summary>
    internal class EigenschaftObjekt : Eigenschaft
	{
		// Konstruktoren
		#region Konstruktoren

		/// <summary>
		/// Initialisiert eine neue Instanz der Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.EigenschaftObjekt Klasse.
		/// Standardkonstruktor
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public EigenschaftObjekt()
		{
			// Setzt den Typ
			base.SetzeTyp(Eigenschaft.ETyp.Objekt);
		}

		/// <summary>
		/// Initialisiert eine neue Instanz der Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.EigenschaftObjekt Klasse
		/// </summary>
		/// <param name="objektId">ObjektID des DWG-Objekts.</param>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public EigenschaftObjekt(ObjektID objektId)
			: base(objektId)
		{
			// Setzt den Typ
			base.SetzeTyp(Eigenschaft.ETyp.Objekt);
		}

		/// <summary>
		/// Initialisiert eine neue Instanz der Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.EigenschaftObjekt Klasse.
		/// </summary>
		/// <param name="eigenschaft">Eigenschaften, die auf die neue Instanz kopiert werden.</param>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public EigenschaftObjekt(Eigenschaft eigenschaft)
			: base(eigenschaft)
		{
		}

		/// <summary>
		/// Initialisiert eine neue Instanz der Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.EigenschaftObjekt Klasse.
		/// </summary>
		/// <param name="eigenschaftObjekt">EigenschaftObjekt, die auf die neue Instanz kopiert werden.</param>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public EigenschaftObjekt(EigenschaftObjekt eigenschaftObjekt)
		{
			// Setzt die Adresse
			Adresse = eigenschaftObjekt.Adresse;
			
			// Setzt die Farbe
			Farbe = eigenschaftObjekt.Farbe;

			// Setzt den Layer
			Layer = eigenschaftObjekt.Layer;

			// Setzt die ID
			ObjektId = eigenschaftObjekt.ObjektId;

			// Setzt den Typ
			Typ = eigenschaftObjekt.Typ;

			// Setzt den TypName
			TypName = eigenschaftObjekt.TypName;

			// Setzt die X-Position
			PositionX = eigenschaftObjekt.PositionX;

			// Setzt die Y-Position
			PositionY = eigenschaftObjekt.PositionY;

			// Setzt die Z-Position
			PositionZ = eigenschaftObjekt.PositionZ;
		}

		#endregion

		// Methoden
		#region Methoden

		/// <summary>
		/// Setzt den Typ des Objektes anhand der ObjektID.
		/// </summary>
		/// <param name="objektId">ObjektID.</param>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void SetzeTyp(ObjektID objektId)
		{
			// Setzt die ObjektID
			ObjektId = objektId;

			// ETyp
			ETyp typ;

			// Typname
			string typName;

			// Gibt die Daten zur ObjektID
			Objekt.GibTyp(objektId, out typ, out typName);

			// Setzt den Typ
			Typ = typ;

			// Setzt den Typname
			TypName = typName;
		}

		/// <summary>
		/// Lädt die Eigenschaften des Objektes passend zur ObjektId von der DWG-Zeichnung.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public override void LadeVonZeichnung()
		{
			// Falls das Objekt gelöscht ist
			if (ObjektId != null && ObjektId.IstGelöscht)
			{
				// Beendet die Funktion
				return;
			}

			// Falls die ObjektId Null ist
			if (ObjektId == null || ObjektId.IstNull)
			{
				// Beendet die Funktion
				return;
			}

			// Entity
			Entity entity = (Entity)ObjektId.GibObjectID().GetObject(OpenMode.ForRead);

			// Lädt alle Eigenschaften
			try
			{
				// Setzt den Layer
				Layer = Sollavex.CAD.EngineDWG.Layerly.Layer.GibNameVonObjekt(ObjektId);

				// Setzt die Farbe
				Farbe = "(" + entity.Color.Red + ", " + entity.Color.Green + ", " + entity.Color.Blue + ")";

				// Position
				Punkt pt = new Punkt();

				// Gibt den Mittelpunkt
				Objekt.GibMittelpunkt(ObjektID.Gib(entity.Id), ref pt);

				// Setzt die Positionen
				PositionX = pt.X;
				// The position is the centre given by Objekt.GibMittelpunkt, not the entity's
				// insertion point.
				PositionY = pt.Y;
				PositionZ = pt.Z;

				// Setzt die Adresse
				Adresse = ObjektId.ToString();
			}
			finally
			{
				// The entity is opened before the try block, so it is disposed even when reading
				// the layer, colour or centre throws.
				if (entity != null)
				{
					((IDisposable)entity).Dispose();
				}
			}
		}

		#endregion

		// Eigenschaften
		#region Eigenschaften

		/// <summary>
		/// Holt oder setzt den Layer des Objektes.
		/// </summary>
		public string Layer
		{
			// Stays null when LadeVonZeichnung returns early for a deleted or null ObjektId.
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return layer; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			protected set { layer = value; }
		}

		/// <summary>
		/// Holt oder setzt die Farbe des Objektes.
		/// </summary>
		public string Farbe
		{
			// Written as "(r, g, b)" from the entity colour, for example "(255, 0, 0)".
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return farbe; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			protected set { farbe = value; }
		}

		/// <summary>
		/// Holt oder setzt die Objektposition in X-Richtung.
		/// </summary>
		public double PositionX
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return positionX; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			protected set { positionX = value; }
		}

		/// <summary>
		/// Holt oder setzt die Objektposition in Y-Richtung.
		/// </summary>
		public double PositionY
		{
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return positionY; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			protected set { positionY = value; }
		}

		/// <summary>
		/// Holt oder setzt die Objektposition in Z-Richtung.
		/// </summary>
		public double PositionZ
		{
			// The three position values stay 0 when the object is not loaded.
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return positionZ; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			protected set { positionZ = value; }
		}

		/// <summary>
		/// Holt oder setzt die die Adresse des Objektes.
		/// </summary>
		public string Adresse
		{
			// This is the text of ObjektId, set only after the layer, colour and position have
			// been read without error.
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return adresse; }
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			protected set { adresse = value; }
		}
		#endregion

		// Variablen
		#region Variablen

		/// <summary>
		/// Der Layer des Objektes.
		/// </summary>
		private string layer;

		/// <summary>
		/// Die Farbe des Objektes.
		/// </summary>
		private string farbe;

		/// <summary>
		/// Die Objektposition in X-Richtung.
		/// </summary>
		private double positionX;

		/// <summary>
		/// Die Objektposition in Y-Richtung.
		/// </summary>
		private double positionY;

		/// <summary>
		/// Die Objektposition in Z-Richtung.
		/// </summary>
		private double positionZ;

		/// <summary>
		/// Die Adresse des Objektes.
		/// </summary>
		private string adresse;
		#endregion
	}
}
