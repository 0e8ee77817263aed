/*
 * Moves the selected objects through the grip manager's VerschiebeAlleStart, VerschiebeAlleUpdate
 * and VerschiebeAlleEnde calls, in that order. Dragging with the left button starts, updates and
 * ends a move. DirektVerschieben arms a move with no button held: the next button-less mouse move
 * starts it, later moves update it, and deactivation commits it at the last point. While no move
 * runs, hovering over a grip switches to ElementBearbeiten, and hovering where not every object
 * found is selected ends the mode. Escape and Delete end the mode as well.
 */
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Griffe;
using Sollavex.CAD.EngineDWG.Modus.KontextMenü;
using Sollavex.CAD.EngineDWG.Properties;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Sollavex.CAD.EngineDWG.Modus
{
	internal class ElementVerschieben : ModusBasis
	{
		#region -------------------------------------------------------------------------------------- Private Elemente

		private Point startPunkt;
		/// <summary>
		/// Last position passed to the grip manager; deactivation uses it to commit a direct move.
		/// </summary>
		private Point aktuellerPunkt;

		/// <summary>
		/// True for a move armed by DirektVerschieben, false for a drag with the left button.
		/// </summary>
		private Boolean direktVerschieben;

		#endregion -------------------------------------------------------------------------------------- Private Elemente

		#region -------------------------------------------------------------------------------------- Öffentliche Elemente

		/// <summary>
		/// Also set by DirektVerschieben before any grip call, so it can be true while
		/// neustartAusstehend still waits for the start.
		/// </summary>
		public bool VerschiebenAktiv { get; set; } = false;

		public List<ObjektID> Selektierte => Selektion.Selektierte;

		protected Griffe.GripManagerBasis GripManager => CADengineService.GibSingleton().GripManager;

		internal ObjektGriffKontextMenü ObjektGriffKontextMenü => ModusBasis.BearbeitungsModus.ObjektGriffKontextMenü;

		#endregion -------------------------------------------------------------------------------------- Öffentliche Elemente

		#region -------------------------------------------------------------------------------------------- Konstruktor

		public ElementVerschieben()
		{
			Cursor = KonvertiereMausCursor(Resources.Verschieben);
			ModusTyp = ModusTyp.ElementVerschieben;
			ModusArt = ModusArt.Exklusiv;

			startPunkt = new Point();
			aktuellerPunkt = new Point();

			VerschiebenAktiv = false;
			direktVerschieben = false;
			neustartAusstehend = false;
		}

		#endregion -------------------------------------------------------------------------------------------- Konstruktor

		#region -------------------------------------------------------------------------------------------- Methoden

		protected override void BeiAktivierung()
		{
		}

		/// <summary>
		/// A drag that is still running is cancelled, but a direct move is committed at
		/// aktuellerPunkt. When the direct move never started, there is nothing to commit.
		/// </summary>
		protected override void BeiDeaktivierung()
		{
			if (VerschiebenAktiv != false)
			{
				if (direktVerschieben == false)
				{
					GripManager.VerschiebeAlleAbbruch();
					Zeichnung.AktualisiereMinimal();
				}
				else
				{
					if (neustartAusstehend == false)
					{
						BeendeVerschiebung(aktuellerPunkt.X, aktuellerPunkt.Y);
					}
					neustartAusstehend = false;
					Zeichnung.AktualisiereMinimal();
				}
				VerschiebenAktiv = false;
			}
			else
			{
				Zeichnung.AktualisiereMinimal();
			}

			direktVerschieben = false;
		}

		/// <summary>
		/// Clearing neustartAusstehend makes the next button-less moves update the move instead of
		/// starting it again.
		/// </summary>
		private void StarteVerschiebung(int a, int b)
		{
			startPunkt = new Point(a, b);
			aktuellerPunkt = new Point(a, b);
			GripManager.VerschiebeAlleStart(a, b);
			VerschiebenAktiv = true;

			neustartAusstehend = false;
		}

		private void AktualisiereVerschiebung(int a, int b)
		{
			aktuellerPunkt = new Point(a, b);
			GripManager.VerschiebeAlleUpdate(a, b);
			Zeichnung.AktualisiereMinimal();
		}

		/// <summary>
		/// The VerschiebenAktiv guard makes a second call a no-op, because the fields are reset
		/// inside it.
		/// </summary>
		private void BeendeVerschiebung(int a, int b)
		{
			if (VerschiebenAktiv)
			{
				CADengineService.GibSingleton().GripManager.VerschiebeAlleEnde(a, b);
				Zeichnung.AktualisiereMinimal();
				VerschiebenAktiv = false;
				direktVerschieben = false;
				startPunkt = new Point();
				aktuellerPunkt = new Point();
			}
		}

		#region ---------------------------------- EventHandling

		public override void OnMouseDown(object sender, MouseEventArgs e)
		{
			switch (e.Button)
			{
				case MouseButtons.Left:
					// While a direct move is armed, a left press starts no second move.
					if (direktVerschieben == false)
					{
						List<ObjektID> angeklickteObjekte = Selektion.FindeSelektierbareObjekteAnPos(e.X, e.Y, true);
						if (Debugger.IsAttached)
						{
							Int32 x = angeklickteObjekte.Count;
							foreach (ObjektID oID in angeklickteObjekte)
							{
								Boolean w = Selektierte.Contains(oID);
							}
						}
						StarteVerschiebung(e.X, e.Y);
					}

					break;
			}
		}

		public override void OnMouseMove(object sender, MouseEventArgs e)
		{
			switch (e.Button)
			{
				case MouseButtons.Left:
					if (VerschiebenAktiv == true)
					{
						AktualisiereVerschiebung(e.X, e.Y);
					}
					break;

				// Button-less moves drive a direct move; otherwise they decide whether this mode
				// stays active.
				case MouseButtons.None:
					if (VerschiebenAktiv != false)
					{
						if (direktVerschieben != false)
						{
							if (neustartAusstehend != false)
							{
								StarteVerschiebung(e.X, e.Y);
							}
							else
							{
								AktualisiereVerschiebung(e.X, e.Y);
							}
						}
					}
					else
					{
						// Grips are only looked up when something is selected, because && stops
						// the check on an empty selection.
						if (Selektierte.Count > 0 && GripManager.HebeGriffeHervorAnPosition(e.X, e.Y))
						{
							BearbeitungsModus.AktiviereModus(ModusTyp.ElementBearbeiten);
						}
						else
						{
							List<ObjektID> objektID = Selektion.FindeSelektierbareObjekteAnPos(e.X, e.Y, true);
							// True only if at least one object lies under the cursor and each of
							// them is selected. Example: two hits with one unselected, or no hit
							// at all, ends the mode.
							Boolean alleSelektiert = objektID.Count > 0;
							foreach (ObjektID oID in objektID)
							{
								if (!Selektierte.Contains(oID))
								{
									alleSelektiert = false;
								}
							}

							if (alleSelektiert == false)
							{
								BeendeModus();
							}
						}
					}
					break;
			}
		}

		public override void OnMouseUp(object sender, MouseEventArgs e)
		{
			switch (e.Button)
			{
				case MouseButtons.Left:
					if (VerschiebenAktiv == true)
					{
						BeendeVerschiebung(e.X, e.Y);
					}
					break;
			}
		}

		/// <summary>
		/// Counts the hits under the cursor that are selected, keeping the last one; grip types are
		/// fetched only when exactly one such hit exists.
		/// </summary>
		public override void OnMouseClick(object sender, MouseEventArgs e)
		{
			switch (e.Button)
			{
				case MouseButtons.Right:

					List<ObjektID> selObjektIDs = Selektion.FindeSelektierbareObjekteAnPos(e.X, e.Y, true);
					Int32 selCount = 0;
					var o = new ObjektID();
					foreach (ObjektID oID in selObjektIDs)
					{
						if (Selektierte.Contains(oID))
						{
							selCount++;
							o = oID;
						}
					}
					if (selCount == 1)
					{
						var w = GripManager.GibGriffInfos(o).Select(griff => griff.Typ).ToList();
					}
					break;
			}
		}

		#region PreviewKeyDown/KeyDown

		/// <summary>
		/// Set by DirektVerschieben and cleared by StarteVerschiebung; while true, the next
		/// button-less move starts the move.
		/// </summary>
		Boolean neustartAusstehend = false;

		public override void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Escape:
				case Keys.Delete:
					// Marking these keys as input keys makes Windows Forms deliver them to
					// OnKeyDown instead of handling them as dialog keys.
					e.IsInputKey = true;
					break;
			}
		}

		public override void OnKeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Escape:
					// During a move the selection is kept; only the mode is ended.
					if (VerschiebenAktiv == false)
					{
						// Außerhalb einer Verschiebung wird alles deselektiert
						Selektion.Lösche();
					}
					e.Handled = true;
					BeendeModus();
					break;

				case Keys.Delete:
					// Delete is ignored while a move is active, and e.Handled stays false then.
					if (VerschiebenAktiv == false)
					{
						// The ids are copied first so the loop does not depend on the list that
						// Selektierte exposes while the selection is cleared.
						var zuLöschen = new List<ObjektID>(Selektierte);
						Selektion.Lösche();

						foreach (ObjektID oID in zuLöschen)
						{
							Objekt.Lösche(oID);
						}

						e.Handled = true;
						BeendeModus();
					}
					break;
			}
		}

		#endregion PreviewKeyDown/KeyDown

		#endregion ---------------------------------- EventHandling

		/// <summary>
		/// Direkte Objektverschiebung ohne Mausklick
		/// </summary>
		public void DirektVerschieben()
		{
			// Only arms the move; the grip manager is first called on the next button-less mouse
			// move.
			VerschiebenAktiv = true;
			direktVerschieben = true;
			neustartAusstehend = true;
		}

		#endregion -------------------------------------------------------------------------------------------- Methoden
	}
}
