/*
 * Lets the user drag out a text frame with two left clicks. Mouse moves draw a rectangle preview
 * from the first click to the cursor, and the second click inserts a text entity spanning the two
 * opposite corners. Each left click clears the preview flag so that the insert it triggers takes
 * the text branch; a right click ends the mode.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Sollavex.CAD.EngineDWG.Layerly;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Modus.Zeichnen
{
	internal class Text : ZeichnenBasis
	{
		private string dateiPfadUndName;

		private Point3d skalierung;

		protected Point Punkt;

		public string DateiPfadUndName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return dateiPfadUndName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				dateiPfadUndName = value;
			}
		}

		public Point3d Skalierung
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return skalierung;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				skalierung = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override ObjektID Zeichne(Point punktAlt, Point punkt)
		{
			// Returns null without drawing anything when the editor is not initialized.
			if (!CADeditorBasis.IstCADeditorInitialisiert())
			{
				return null;
			}
			Elemente.Punkt wCS = Sollavex.CAD.EngineDWG.Elemente.Punkt.GibWCS(punktAlt.X, punktAlt.Y);
			Elemente.Punkt wCS2 = Sollavex.CAD.EngineDWG.Elemente.Punkt.GibWCS(punkt.X, punktAlt.Y);
			Elemente.Punkt wCS3 = Sollavex.CAD.EngineDWG.Elemente.Punkt.GibWCS(punkt.X, punkt.Y);
			Elemente.Punkt wCS4 = Sollavex.CAD.EngineDWG.Elemente.Punkt.GibWCS(punktAlt.X, punkt.Y);
			ObjektID result;
			// In preview the four corners form an outline; the real insert uses only corners wCS
			// and wCS3, with the drawing's text size, the current layer and a colour taken from
			// the layer.
			if (IstVorschau)
			{
				result = Sollavex.CAD.EngineDWG.Elemente.Rechteck.FügeEin(wCS, wCS2, wCS3, wCS4, base.LayerId, Farbe);
			}
			else
			{
				result = Sollavex.CAD.EngineDWG.Elemente.Text.FügeEin("", wCS, wCS3, Zeichnung.Textgröße, Layer.GibAktuellen(), new Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.Farbe(Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.Farbe.Farbtyp.VonLayer));
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnMouseDown(object sender, MouseEventArgs e)
		{
			switch (e.Button)
			{
			case MouseButtons.Left:
				IstVorschau = false;
				if (IstErsterPunkt)
				{
					IstErsterPunkt = false;
					Punkt = new Point(e.X, e.Y);
				}
				else
				{
					// Punkt is the last mouse-move position, axis-locked when right-angle mode is
					// on.
					Zeichne(Punkt);
					if (!IstKontinuierlich)
					{
						BeendeModus();
					}
				}
				PunktAlt = Punkt;
				break;
			case MouseButtons.Right:
				BeendeModus();
				break;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (Aktiv && !IstErsterPunkt)
			{
				Punkt = new Point(e.X, e.Y);
				if (IstRechtwinklig)
				{
					// Equal offsets lock horizontally: from (0,0) with the cursor at (5,5) the
					// point becomes (5,0).
					if (Math.Abs(PunktAlt.X - e.X) < Math.Abs(PunktAlt.Y - e.Y))
					{
						Punkt.X = PunktAlt.X;
					}
					else
					{
						Punkt.Y = PunktAlt.Y;
					}
				}
				LöscheVorschau();
				ZeichneVorschau(Punkt);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Text()
		{
		}
	}
}
