/*
 * Draws an axis-aligned rectangle with two left clicks on the older drawing base. The first click
 * stores a corner, mouse moves redraw a preview to the cursor, and the second click inserts the
 * rectangle from the stored corner and the last cursor position. The mode then ends unless it is
 * continuous; a right click ends it at once.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Sollavex.CAD.EngineDWG.Elemente;

namespace Sollavex.CAD.EngineDWG.Modus.Zeichnen
{
	internal class Rechteck_ALT : ZeichnenBasis
	{
		protected Point Punkt;

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override ObjektID Zeichne(Point punktAlt, Point punkt)
		{
			// Returns null without inserting anything when the editor is not initialized.
			if (!CADeditorBasis.IstCADeditorInitialisiert())
			{
				return null;
			}
			Elemente.Punkt wCS = Sollavex.CAD.EngineDWG.Elemente.Punkt.GibWCS(punktAlt.X, punktAlt.Y);
			Elemente.Punkt wCS2 = Sollavex.CAD.EngineDWG.Elemente.Punkt.GibWCS(punkt.X, punktAlt.Y);
			Elemente.Punkt wCS3 = Sollavex.CAD.EngineDWG.Elemente.Punkt.GibWCS(punkt.X, punkt.Y);
			Elemente.Punkt wCS4 = Sollavex.CAD.EngineDWG.Elemente.Punkt.GibWCS(punktAlt.X, punkt.Y);
			return Sollavex.CAD.EngineDWG.Elemente.Rechteck.FügeEin(wCS, wCS2, wCS3, wCS4, base.LayerId, Farbe);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnMouseDown(object sender, MouseEventArgs e)
		{
			switch (e.Button)
			{
			case MouseButtons.Left:
				if (IstErsterPunkt)
				{
					IstErsterPunkt = false;
					Punkt = new Point(e.X, e.Y);
				}
				else
				{
					Zeichne(Punkt);
					if (!IstKontinuierlich)
					{
						BeendeModus();
					}
				}
				// In continuous mode the drawn corner becomes the start of the next rectangle.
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
				// The axis lock keeps only the larger offset, so one side of the rectangle has
				// zero length.
				if (IstRechtwinklig)
				{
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
		public Rechteck_ALT()
		{
		}
	}
}
