/*
 * Non-exclusive mode that handles view input not taken by other modes. Every mouse move raises
 * PositionAnzeigenEreignis with the cursor's pixel position, as long as the editor is initialized.
 * Dragging with the middle button pans the view through the shared StartSelPoint, in the same way
 * as left-button panning. The mouse wheel zooms about the cursor.
 */
using Sollavex.CAD.EngineDWG.Ansicht;
using Sollavex.CAD.EngineDWG.Elemente;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Sollavex.CAD.EngineDWG.Modus
{
	internal class Hintergrund : ModusBasis
	{
		#region -------------------------------------------------------------------------------------- Private Elemente

		#endregion -------------------------------------------------------------------------------------- Private Elemente

		#region -------------------------------------------------------------------------------------- Öffentliche Elemente

		#endregion -------------------------------------------------------------------------------------- Öffentliche Elemente

		#region -------------------------------------------------------------------------------------------- Konstruktor

		public Hintergrund()
		{
			ModusTyp = ModusTyp.Hintergrund;
			ModusArt = ModusArt.Nichtexklusiv;
		}

		#endregion -------------------------------------------------------------------------------------------- Konstruktor

		#region -------------------------------------------------------------------------------------------- Methoden

		protected override void BeiAktivierung()
		{
		}

		protected override void BeiDeaktivierung()
		{
		}

		#region ---------------------------------- Events

		/// <summary>
		/// Raised with raw control pixel coordinates and Z fixed at 0, not with drawing
		/// coordinates.
		/// </summary>
		public event PositionAnzeigenEvent PositionAnzeigenEreignis;

		#endregion ---------------------------------- Events

		#region ---------------------------------- EventHandling

		public override void OnMouseDown(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Middle)
			{
				CADengineService.GibSingleton().StartSelPoint = new Teigha.Geometry.Point2d(e.X, e.Y);
				Zeichnung.Aktualisiere(true);
			}
		}

		public override void OnMouseMove(object sender, MouseEventArgs e)
		{
			// Also skips middle-button panning while the editor is not initialized.
			if (CADeditorBasis.IstCADeditorInitialisiert() == false) return;

			var c = new PositionEventArgs { X = e.X, Y = e.Y, Z = 0 };

			PositionAnzeigenEreignis?.Invoke(c);

			if (e.Button == MouseButtons.Middle)
			{
                using (var teigha = CADengineService.GibSingleton().HelperDevice.ActiveView)
                {
                    // Dollies by the offset since the last recorded point, then records the cursor
                    // so the next move only adds the new offset.
                    CADeditorForm.Dolly(teigha, (Int32)(e.X - CADengineService.GibSingleton().StartSelPoint.X), (Int32)(e.Y - CADengineService.GibSingleton().StartSelPoint.Y));
                    CADengineService.GibSingleton().StartSelPoint = new Teigha.Geometry.Point2d(e.X, e.Y);
                }

				PunktAlt = new Point(e.X, e.Y);
				Zeichnung.Aktualisiere(true);
			}
		}

		public override void OnMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Middle)
			{
				using (var teigha = CADengineService.GibSingleton().HelperDevice.ActiveView)
				{
					CADeditorForm.Dolly(teigha, e.X - PunktAlt.X, e.Y - PunktAlt.Y);
				}
				Zeichnung.Aktualisiere(true);
			}
		}

		public override void OnMouseEnter(object sender, EventArgs e)
		{
		}

		public override void OnMouseLeave(object sender, EventArgs e)
		{
		}

		public override void OnMouseWheel(object sender, MouseEventArgs e)
		{
			using (var activeView = CADengineService.GibSingleton().HelperDevice.ActiveView)
			{
				var pos = activeView.Position;
				// Maps the view position into device pixels so it can be compared with the cursor.
				pos = pos.TransformBy(activeView.WorldToDeviceMatrix);

				var matrix = new Point((Int32)pos.X, (Int32)pos.Y);

				// Example: if the view position maps to (400, 300) and the cursor is at (500,
				// 350), then w = 100 and v = 50.
				var w = e.X - matrix.X;
				var v = e.Y - matrix.Y;

				// Ansicht auf die Mausposition verschieben
				CADeditorForm.Dolly(activeView, -w, -v);

				// Ansicht zoomen
				activeView.Zoom(e.Delta > 0 ? 1.0 / 0.9 : 0.9);// Die drehrichtung beim wheelup ist 120 und bei down -120

				// dann die Ansicht wieder auf die Zielposition verschieben
				CADeditorForm.Dolly(activeView, w, v);

				// Only schedules a repaint of the form, with no call to Zeichnung.Aktualisiere.
				CADeditorBasis.CADeditorForm.Invalidate();
			}
		}

		#endregion ---------------------------------- EventHandling

		#endregion -------------------------------------------------------------------------------------------- Methoden
	}
}
