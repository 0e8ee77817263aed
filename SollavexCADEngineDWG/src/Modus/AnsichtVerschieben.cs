/*
 * Pans the active view of the helper device, either by fixed steps through Verschiebe or by
 * dragging with the left mouse button. A left press stores the cursor in the service's shared
 * StartSelPoint and in PunktAlt. Each left-button move dollies the view by the pixel offset from
 * StartSelPoint and then moves StartSelPoint to the cursor, so offsets never accumulate. Release
 * applies whatever offset is left since PunktAlt, and a right press ends the mode.
 */
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Properties;
using System;
using System.Windows.Forms;

namespace Sollavex.CAD.EngineDWG.Modus
{
	internal class AnsichtVerschieben : ModusBasis
	{
		#region -------------------------------------------------------------------------------------- Private Elemente

		#endregion -------------------------------------------------------------------------------------- Private Elemente

		#region -------------------------------------------------------------------------------------- Öffentliche Elemente

		#endregion -------------------------------------------------------------------------------------- Öffentliche Elemente

		#region -------------------------------------------------------------------------------------------- Konstruktor

		public AnsichtVerschieben()
		{
			ModusTyp = ModusTyp.AnsichtVerschieben;
			Cursor = KonvertiereMausCursor(Resources.Verschieben);
		}

		#endregion -------------------------------------------------------------------------------------------- Konstruktor

		#region -------------------------------------------------------------------------------------------- Methoden

		protected override void BeiAktivierung()
		{
		}

		protected override void BeiDeaktivierung()
		{
		}

		/// <summary>
		/// Accepts only the exact strings "Links" and "Rechts"; any other non-empty text dollies by
		/// a zero vector.
		/// </summary>
		public void Verschiebe(String wohin)
		{
			// Returns before the refresh at the end, so nothing is redrawn while the editor is not
			// initialized.
			if (CADeditorBasis.IstCADeditorInitialisiert() == false) return;

			if (!String.IsNullOrEmpty(wohin))
			{
				if (CADengineService.GibSingleton().HelperDevice != null)
				{
					var av = CADengineService.GibSingleton().HelperDevice.ActiveView;

					// The default Vector3d is the zero vector, which is what an unmatched
					// direction leaves in place.
					var ds = new Teigha.Geometry.Vector3d();

					// "Links" gives (-1000, 1000, 0) and "Rechts" its exact negation, so one step
					// each way cancels out.
					if (wohin == "Links") ds = new Teigha.Geometry.Vector3d(-1000, 1000, 0);

					if (wohin == "Rechts") ds = new Teigha.Geometry.Vector3d(1000, -1000, 0);

					av.Dolly(ds);
				}
			}
			// This runs even when the text was empty or no helper device exists.
			Zeichnung.AktualisiereMinimal();
		}

		#region ---------------------------------- EventHandling

		public override void OnMouseDown(object sender, MouseEventArgs e)
		{
			switch (e.Button)
			{
				case MouseButtons.Left:
					CADengineService.GibSingleton().StartSelPoint = new Teigha.Geometry.Point2d(e.X, e.Y);
					PunktAlt = new System.Drawing.Point(e.X, e.Y);
					Zeichnung.Aktualisiere(true);
					break;
				case MouseButtons.Right:
					BeendeModus();
					break;
			}
		}

		public override void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && Aktiv)
			{
				// The using block disposes the view object fetched for this move once the dolly is
				// done.
				using (var activeView = CADengineService.GibSingleton().HelperDevice.ActiveView)
				{
					// Example: with StartSelPoint at (100, 50) and the cursor at (110, 45), the
					// view is dollied by (10, -5).
					CADeditorForm.Dolly(activeView, (Int32)(e.X - CADengineService.GibSingleton().StartSelPoint.X), (Int32)(e.Y - CADengineService.GibSingleton().StartSelPoint.Y));
					CADengineService.GibSingleton().StartSelPoint = new Teigha.Geometry.Point2d(e.X, e.Y);
				}
				PunktAlt = new System.Drawing.Point(e.X, e.Y);
				Zeichnung.Aktualisiere(true);
			}
		}

		public override void OnMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				CADeditorForm.Dolly(CADengineService.GibSingleton().HelperDevice.ActiveView, e.X - PunktAlt.X, e.Y - PunktAlt.Y);
				Zeichnung.Aktualisiere(true);
			}
		}

		#endregion ---------------------------------- EventHandling

		#endregion -------------------------------------------------------------------------------------------- Methoden
	}
}
