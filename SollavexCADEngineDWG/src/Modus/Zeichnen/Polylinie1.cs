/*
 * Draws a polyline from parallel lists of world points (Punkte) and screen points (Punkte2D).
 * AnzahlPunkte counts the committed points, and one extra trailing entry can hold the cursor
 * position for the rubber band. Mouse moves swap that trailing entry and redraw, and left clicks
 * commit points. A right click drops the trailing entry, draws the final polyline and ends the
 * mode.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Vorschau;

namespace Sollavex.CAD.EngineDWG.Modus.Zeichnen
{
	internal class Polylinie1 : ZeichnenBasisNEU
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override ObjektID ZeichneObjekt()
		{
			return Sollavex.CAD.EngineDWG.Elemente.Polylinie.FügeEin(Punkte, base.LayerId, Farbe);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Polylinie1()
		{
			AnzahlPunkte = 0;
			Vorschau = new Sollavex.CAD.EngineDWG.Modus.Vorschau.WinkelUndXYDistanz(new Sollavex.CAD.EngineDWG.Modus.Vorschau.Polylinie1());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnMouseDown(object sender, MouseEventArgs e)
		{
			// The base handler runs before the switch, so anything it changes is seen by the
			// branches below.
			base.OnMouseDown(sender, e);
			switch (e.Button)
			{
			case MouseButtons.Left:
				if (base.Zustand == Sollavex.CAD.EngineDWG.Modus.Zeichnen.ZeichnenZustand.NichtAktiv)
				{
					base.Zustand = Sollavex.CAD.EngineDWG.Modus.Zeichnen.ZeichnenZustand.Punkt1;
					Punkte2D.Add(base.Punkt2D);
					AnzahlPunkte++;
					// Only the world coordinate of the first point comes from the current snap
					// point, and only when the drawing has snap points; the screen list keeps the
					// raw position.
					if (!FangManager.FangPunkteDerZeichnung.IsNullOrEmpty())
					{
						Punkte.Add(FangManager.AktuellerFangPunkt.Punkt);
					}
					else
					{
						Punkte.Add(base.Punkt);
					}
				}
				else
				{
					base.Zustand = Sollavex.CAD.EngineDWG.Modus.Zeichnen.ZeichnenZustand.Punkt2;
					AnzahlPunkte++;
					// A trailing preview entry sits at the new index and is swapped for the click:
					// with two committed points and one preview, the count rises to 3 and index 2
					// is replaced.
					if (Punkte.Count == AnzahlPunkte)
					{
						Punkte.RemoveAt(AnzahlPunkte - 1);
						Punkte2D.RemoveAt(AnzahlPunkte - 1);
					}
					Punkte2D.Add(base.Punkt2D);
					Punkte.Add(base.Punkt);
					Zeichne();
				}
				break;
			case MouseButtons.Right:
				base.Zustand = ZeichnenZustand.Fertig;
				// Removes the preview entry at index AnzahlPunkte so that only committed points
				// are drawn.
				if (Punkte2D.Count > AnzahlPunkte)
				{
					Punkte2D.RemoveAt(AnzahlPunkte);
				}
				if (Punkte.Count > AnzahlPunkte)
				{
					Punkte.RemoveAt(AnzahlPunkte);
				}
				Zeichne();
				BeendeModus();
				break;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnMouseMove(object sender, MouseEventArgs e)
		{
			base.OnMouseMove(sender, e);
			if (base.Aktiv && base.Zustand != Sollavex.CAD.EngineDWG.Modus.Zeichnen.ZeichnenZustand.NichtAktiv)
			{
				int count = Punkte2D.Count;
				// While only the first point is committed, a second entry can only be the preview.
				if (base.Zustand == Sollavex.CAD.EngineDWG.Modus.Zeichnen.ZeichnenZustand.Punkt1)
				{
					if (count == 2)
					{
						Punkte2D.RemoveAt(count - 1);
						Punkte.RemoveAt(count - 1);
					}
				}
				else if (count > AnzahlPunkte)
				{
					Punkte2D.RemoveAt(count - 1);
					Punkte.RemoveAt(count - 1);
				}
				Punkte2D.Add(base.Punkt2D);
				Punkte.Add(base.Punkt);
				Zeichne();
			}
		}
	}
}
