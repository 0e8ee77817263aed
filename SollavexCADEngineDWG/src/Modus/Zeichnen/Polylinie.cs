/*
 * Draws a polyline click by click. The first left click stores a start point; each later click
 * appends the cursor point and replaces the earlier polyline entity with a new 3D polyline holding
 * all points so far. Points are converted to world coordinates and rounded to the grid when grid
 * snap is on. Mouse moves redraw a one-segment preview from the last point, axis-locked in
 * orthogonal mode, and a right click ends the mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.Gemeinsam.Logbuch;
using Teigha.DatabaseServices;

namespace Sollavex.CAD.EngineDWG.Modus.Zeichnen
{
	internal class Polylinie : ZeichnenBasis
	{
		protected Point Punkt;

		/// <summary>
		/// Handle of the polyline entity now in the drawing; a new one is assigned on every added
		/// point.
		/// </summary>
		private ObjektID polylinieID;

		/// <summary>
		/// World points collected so far, already grid-snapped; the constructor creates the list so
		/// the first click can add to it.
		/// </summary>
		private List<Elemente.Punkt> polyliniePunkte;

		protected ObjektID PolylinieID
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return polylinieID;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				polylinieID = value;
			}
		}

		protected List<Elemente.Punkt> PolyliniePunkte
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return polyliniePunkte;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				polyliniePunkte = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override ObjektID Zeichne(Point punktAlt, Point punkt)
		{
			Elemente.Punkt wCS = Sollavex.CAD.EngineDWG.Elemente.Punkt.GibWCS(punktAlt.X, punktAlt.Y);
			Elemente.Punkt wCS2 = Sollavex.CAD.EngineDWG.Elemente.Punkt.GibWCS(punkt.X, punkt.Y);
			// Only the end point is snapped: with a grid size of 10, X 23.4 becomes 20, and a tie
			// such as 25 rounds to even, also giving 20.
			if (Zeichnung.IstGitterFang)
			{
				double gitterFangGröße = Zeichnung.GitterFangGröße;
				wCS2.X = Math.Round(wCS2.X / gitterFangGröße) * gitterFangGröße;
				wCS2.Y = Math.Round(wCS2.Y / gitterFangGröße) * gitterFangGröße;
			}
			return Sollavex.CAD.EngineDWG.Elemente.Linie.FügeEin(wCS, wCS2, base.LayerId, Farbe);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected ObjektID ZeichnePolylinie(Point punkt)
		{
			Elemente.Punkt wCS = Sollavex.CAD.EngineDWG.Elemente.Punkt.GibWCS(punkt.X, punkt.Y);
			if (Zeichnung.IstGitterFang)
			{
				double gitterFangGröße = Zeichnung.GitterFangGröße;
				wCS.X = Math.Round(wCS.X / gitterFangGröße) * gitterFangGröße;
				wCS.Y = Math.Round(wCS.Y / gitterFangGröße) * gitterFangGröße;
			}
			PolyliniePunkte.Add(wCS);
			// The old entity is removed before the new insert so that only one polyline for this
			// stroke stays in the drawing.
			LöschePolylinie();
			PolylinieID = Sollavex.CAD.EngineDWG.Elemente.Polylinie3d.FügeEin(PolyliniePunkte, base.LayerId, Farbe);
			return PolylinieID;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LöschePolylinie()
		{
			// Nothing is deleted before the first polyline exists; on an error the exception is
			// logged and the transaction aborted, leaving the entity in place.
			if (PolylinieID != null && !PolylinieID.IstNull)
			{
				using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
				{
					try
					{
						Objekt.Lösche(PolylinieID);
						Zeichnung.Aktualisiere(false);
						transaction.Commit();
					}
					catch (Exception e)
					{
						Fehler.Info(e, true);
						transaction.Abort();
					}
				}
			}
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
					Elemente.Punkt wCS = Sollavex.CAD.EngineDWG.Elemente.Punkt.GibWCS(Punkt.X, Punkt.Y);
					if (Zeichnung.IstGitterFang)
					{
						double gitterFangGröße = Zeichnung.GitterFangGröße;
						wCS.X = Math.Round(wCS.X / gitterFangGröße) * gitterFangGröße;
						wCS.Y = Math.Round(wCS.Y / gitterFangGröße) * gitterFangGröße;
					}
					PolyliniePunkte.Add(wCS);
				}
				else
				{
					// Appends the last mouse-move position, which may be axis-locked, not the raw
					// position of this click.
					ZeichnePolylinie(Punkt);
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
				if (Zeichnung.IstOrthogonal)
				{
					// Keeps the larger offset: from (100,100) with the cursor at (110,160) the
					// point becomes (100,160); equal offsets lock the segment horizontally.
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
		public Polylinie()
		{
			PolyliniePunkte = new List<Elemente.Punkt>();
		}
	}
}
