/*
 * Rotates the active view, either with fixed angles through the static Drehe or by dragging with
 * the left mouse button. A left press initialises orbitTracker with the active view and the cursor
 * point converted by GripAux.ToEyeToWorld. Each left-button move while active passes the new
 * converted point to SetValue and redraws, and release resets the tracker. A right press ends the
 * mode.
 */
using Sollavex.CAD.EngineDWG.Ansicht;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Griffe;
using Sollavex.CAD.EngineDWG.Properties;
using Sollavex.Gemeinsam.Logbuch;
using System;
using System.Windows.Forms;

namespace Sollavex.CAD.EngineDWG.Modus
{
	internal class Orbit : ModusBasis
	{
		#region -------------------------------------------------------------------------------------- Private Elemente

		private readonly OrbitTracker orbitTracker; //Objekt des OrbitTrackers in dem alle Operationen für die Rotation im 3D-Raum abgewickelt werden

		#endregion -------------------------------------------------------------------------------------- Private Elemente

		#region -------------------------------------------------------------------------------------- Öffentliche Elemente

		#endregion -------------------------------------------------------------------------------------- Öffentliche Elemente

		#region -------------------------------------------------------------------------------------------- Konstruktor

		public Orbit()
		{
			orbitTracker = new OrbitTracker(); //Objekt des OrbitTrackers in dem alle Operationen für die Rotation im 3D-Raum abgewickelt werden
			ModusTyp = ModusTyp.Orbit;
			Cursor = KonvertiereMausCursor(Resources.Verschieben); //SetzeCursor
		}

		#endregion -------------------------------------------------------------------------------------------- Konstruktor

		#region -------------------------------------------------------------------------------------------- Methoden

		protected override void BeiAktivierung()
		{
		}

		protected override void BeiDeaktivierung()
		{
		}

		private static Double GradZuRadiant(Double a)
		{
			// Example: 90 degrees gives 90 × π / 180 ≈ 1.5708 radians.
			return a * 3.1415926535897931 / 180.0;
		}

		/// <summary>
		/// x, y and z are factors applied to the same angle. Example: Drehe(0, 0, 1, 45) only rolls
		/// by about 0.785 radians, while Drehe(1, 0, 0, 90) only orbits by π/2 around the first
		/// axis.
		/// </summary>
		public static void Drehe(Double x, Double y, Double z, Double angle)
		{
			if (!CADeditorBasis.IstCADeditorInitialisiert()) return;
			Fehler.Info("Drehvorgang x: " + x + " y: " + y + " z: " + z + " angle: " + angle);
			var activeView = CADengineService.GibSingleton().HelperDevice.ActiveView;
			// Roll is applied before the orbit, so the orbit acts on the view that was already
			// rolled.
			activeView.Roll(GradZuRadiant(angle) * z);
			activeView.Orbit(GradZuRadiant(angle) * x, GradZuRadiant(angle) * y);
			Zeichnung.Aktualisiere(true);
		}

		#region ---------------------------------- EventHandling

		public override void OnMouseDown(object sender, MouseEventArgs e)
		{
			switch (e.Button)
			{
				case MouseButtons.Left:
				{
					orbitTracker.Init(CADengineService.GibSingleton().HelperDevice.ActiveView, GripAux.ToEyeToWorld(CADengineService.GibSingleton().HelperDevice, e.X, e.Y));
					Zeichnung.Aktualisiere(true);
					break;
				}
				case MouseButtons.Right:
					BeendeModus();
					break;
			}
		}

		public override void OnMouseMove(object sender, MouseEventArgs e)
		{
			// Moves without the left button, or while the mode is inactive, leave the tracker
			// untouched.
			if (e.Button != MouseButtons.Left || Aktiv == false) return;
			orbitTracker.SetValue(GripAux.ToEyeToWorld(CADengineService.GibSingleton().HelperDevice, e.X, e.Y));
			Zeichnung.Aktualisiere(true);
		}

		public override void OnMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left) return;
			// Only a left release resets the tracker, so the next left press must call Init again.
			orbitTracker.Reset();
		}

		#endregion ---------------------------------- EventHandling

		#endregion -------------------------------------------------------------------------------------------- Methoden
	}
}
