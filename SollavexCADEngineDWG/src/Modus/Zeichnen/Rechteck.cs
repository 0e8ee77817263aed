/*
 * Draws a rectangle from two left clicks on the newer drawing base. The first click fixes one
 * corner, mouse moves keep the opposite corner at index 1 of the screen-point list and redraw, and
 * the second click inserts the rectangle. World points follow the snap manager when the drawing
 * has snap points. Apart from drawing, hovering with no button held shows the snap points of
 * objects under the cursor.
 */
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Vorschau;

namespace Sollavex.CAD.EngineDWG.Modus.Zeichnen
{
	internal class Rechteck : ZeichnenBasisNEU
	{
		protected Point Punkt;

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override ObjektID ZeichneObjekt()
		{
			// Corners are built from the two screen points in order around the outline: (10,20)
			// and (50,80) give (10,20), (50,20), (50,80), (10,80).
			Elemente.Punkt wcsPunkt = Sollavex.CAD.EngineDWG.Elemente.Punkt.GibWCS(Punkte2D[0].X, Punkte2D[0].Y);
			Elemente.Punkt wcsPunkt2 = Sollavex.CAD.EngineDWG.Elemente.Punkt.GibWCS(Punkte2D[1].X, Punkte2D[0].Y);
			Elemente.Punkt wcsPunkt3 = Sollavex.CAD.EngineDWG.Elemente.Punkt.GibWCS(Punkte2D[1].X, Punkte2D[1].Y);
			Elemente.Punkt wcsPunkt4 = Sollavex.CAD.EngineDWG.Elemente.Punkt.GibWCS(Punkte2D[0].X, Punkte2D[1].Y);
			return Sollavex.CAD.EngineDWG.Elemente.Rechteck.FügeEin(wcsPunkt, wcsPunkt2, wcsPunkt3, wcsPunkt4, base.LayerId, Farbe);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Rechteck()
		{
			Vorschau = new Sollavex.CAD.EngineDWG.Modus.Vorschau.RechteckHilfslinien(new Sollavex.CAD.EngineDWG.Modus.Vorschau.Rechteck());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnMouseDown(object sender, MouseEventArgs e)
		{
			switch (e.Button)
			{
			case MouseButtons.Left:
				if (base.Zustand == Sollavex.CAD.EngineDWG.Modus.Zeichnen.ZeichnenZustand.NichtAktiv)
				{
					base.Zustand = Sollavex.CAD.EngineDWG.Modus.Zeichnen.ZeichnenZustand.Punkt1;
					Punkt = new Point(e.X, e.Y);
					Punkte2D.Add(Punkt);
					if (!FangManager.FangPunkteDerZeichnung.IsNullOrEmpty())
					{
						Punkte.Add(FangManager.AktuellerFangPunkt.Punkt);
					}
					else
					{
						Punkte.Add(Sollavex.CAD.EngineDWG.Elemente.Punkt.GibWCS(Punkt.X, Punkt.Y));
					}
				}
				else
				{
					base.Zustand = ZeichnenZustand.Fertig;
					if (!FangManager.FangPunkteDerZeichnung.IsNullOrEmpty())
					{
						// A second click replaces any world point already at index 1 rather than
						// adding a third.
						if (Punkte.Count == 1)
						{
							Punkte.Add(FangManager.AktuellerFangPunkt.Punkt);
						}
						else
						{
							Punkte[1] = FangManager.AktuellerFangPunkt.Punkt;
						}
					}
					else
					{
						// Without snap points, Punkt is the last mouse-move position.
						Punkte.Add(Sollavex.CAD.EngineDWG.Elemente.Punkt.GibWCS(Punkt.X, Punkt.Y));
					}
					Zeichne();
					if (!base.IstKontinuierlich)
					{
						BeendeModus();
					}
				}
				break;
			case MouseButtons.Right:
				BeendeModus();
				break;
			case MouseButtons.Middle:
				break;
			}
			// The view is refreshed after every button, including the middle and right buttons.
			Zeichnung.AktualisiereMinimal();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (base.Aktiv && base.Zustand != Sollavex.CAD.EngineDWG.Modus.Zeichnen.ZeichnenZustand.NichtAktiv)
			{
				Punkt = new Point(e.X, e.Y);
				// Index 1 holds the live opposite corner, so the old one is dropped before the new
				// one is added.
				if (Punkte2D.Count == 2)
				{
					Punkte2D.RemoveAt(1);
				}
				Punkte2D.Add(Punkt);
				Zeichne();
			}
			MouseButtons button = e.Button;
			// This part runs even before the first click, whenever no button is held.
			if (button == MouseButtons.None)
			{
				FangManager.BerührteElemente = FangManager.FindeSelektierbareUnselektierteObjekteAnPos(e.X, e.Y);
				if (FangManager.BerührteElemente != null && !FangManager.BerührteElemente.IsNullOrEmpty())
				{
					Elemente.Punkt entityPunkt = Sollavex.CAD.EngineDWG.Elemente.Punkt.GibWCS(e.X, e.Y);
					FangManager.ZeichneEntityFangPunkte(entityPunkt);
				}
				else
				{
					FangManager.LöscheEntityFangPunkte();
				}
				Zeichnung.AktualisiereMinimal();
			}
		}
	}
}
