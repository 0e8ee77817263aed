/*
 * Lets the user draw a circle with two left clicks. The first click fixes the centre, mouse moves
 * redraw a preview out to the cursor, and the second click inserts the circle through that point.
 * After a draw the radius point becomes the next centre, and the mode ends unless it is
 * continuous; a right click ends it at once.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Sollavex.CAD.EngineDWG.Elemente;

namespace Sollavex.CAD.EngineDWG.Modus.Zeichnen
{
	internal class Kreis_ALT : ZeichnenBasis
	{
		/// <summary>
		/// Screen position of the last click or mouse move, in pixels; both the preview and the
		/// final draw read it.
		/// </summary>
		protected Point Punkt;

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override ObjektID Zeichne(Point punktAlt, Point punkt)
		{
			Elemente.Punkt wCS = Sollavex.CAD.EngineDWG.Elemente.Punkt.GibWCS(punktAlt.X, punktAlt.Y);
			Elemente.Punkt wCS2 = Sollavex.CAD.EngineDWG.Elemente.Punkt.GibWCS(punkt.X, punkt.Y);
			// The radius is the Euclidean distance from the centre to the second point. From
			// (0,0) to (3,4) the radius is 5.
			double radius = Math.Sqrt((wCS2.X - wCS.X) * (wCS2.X - wCS.X) + (wCS2.Y - wCS.Y) * (wCS2.Y - wCS.Y));
			return Sollavex.CAD.EngineDWG.Elemente.Kreis.FügeEin(wCS, radius, base.LayerId, Farbe);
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
					// Punkt here is the last mouse-move position, possibly axis-locked, not the
					// raw position of this click.
					Zeichne(Punkt);
					if (!IstKontinuierlich)
					{
						BeendeModus();
					}
				}
				// In continuous mode this makes the radius point of the drawn circle the centre of
				// the next one.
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
				// In right-angle mode only the larger offset is kept, so the radius equals that
				// offset.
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
		public Kreis_ALT()
		{
		}
	}
}
