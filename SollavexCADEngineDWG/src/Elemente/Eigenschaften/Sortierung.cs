using Sollavex.Gemeinsam.Basis.Allgemein;
using Sollavex.Gemeinsam.Logbuch;
using System;

namespace Sollavex.CAD.EngineDWG.Elemente.Eigenschaften
{
	/// <summary>
	/// Reihenfolge der Objekte innerhalb der Zeichnung.
	/// </summary>
	public class Sortierung
	{
		/// <summary>
		/// Aufzählung zur Reihenfolge der Objekte innerhalb der Zeichnung.
		/// </summary>
		public enum Reihenfolge
		{
			/// <summary>
			/// The relative moves need a target object; the moves to the very top or bottom ignore
			/// it.
			/// </summary>
			EinsVor = 0,
			EinsHinter = 1,
			VorAlle = 2,
			HinterAlle = 3
		}

		/// <summary>
		/// Setzt die Reihenfolge des Objekts innerhalb der Zeichnung.
		/// </summary>
		/// <param name="objektId">ID des Objekts, der die neue Reihenfolge gesetzt werden soll.</param>
		/// <param name="reihenfolge">Reihenfolge des aktuellen Objekts innerhalb der Zeichnung.</param>
		public static void SetzeReihenfolge(ObjektID objektId, Reihenfolge reihenfolge)
		{
			// Without a target, EinsVor and EinsHinter only log a message and move nothing.
			SetzeReihenfolge(objektId, reihenfolge, null);
		}

		/// <summary>
		/// Setzt die Reihenfolge des Objekts innerhalb der Zeichnung.
		/// </summary>
		/// <param name="objektId">ID des Objekts, der die neue Reihenfolge gesetzt werden soll.</param>
		/// <param name="reihenfolge">Reihenfolge des aktuellen Objekts innerhalb der Zeichnung.</param>
		/// <param name="zielObjektId">ID des Zielobjekts, sofern notwendig.</param>
		public static void SetzeReihenfolge(ObjektID objektId, Reihenfolge reihenfolge, ObjektID zielObjektId)
		{
			// Works on the current space of the working database, not on a database bound to the
			// object.
			Teigha.DatabaseServices.Database clsDb = Teigha.DatabaseServices.HostApplicationServices.WorkingDatabase;
			using (Teigha.DatabaseServices.Transaction clsTra = clsDb.TransactionManager.StartTransaction())
			{
				try
				{
					Teigha.DatabaseServices.BlockTableRecord clsAktuellerBlock = (Teigha.DatabaseServices.BlockTableRecord)clsTra.GetObject(clsDb.CurrentSpaceId, Teigha.DatabaseServices.OpenMode.ForWrite, false);
					// The draw order table belongs to the block, so both are opened for writing in
					// the same transaction.
					Teigha.DatabaseServices.DrawOrderTable clsOrderTable = (Teigha.DatabaseServices.DrawOrderTable)clsTra.GetObject(clsAktuellerBlock.DrawOrderTableId, Teigha.DatabaseServices.OpenMode.ForWrite, false);
					// Only this one object is moved.
					Teigha.DatabaseServices.ObjectIdCollection clsIDs = new Teigha.DatabaseServices.ObjectIdCollection { objektId.GibObjectID() };
					switch (reihenfolge)
					{
						case Reihenfolge.EinsVor:
							if (zielObjektId != null) clsOrderTable.MoveAbove(clsIDs, zielObjektId.GibObjectID());
							else Fehler.Info("Ziel nicht angegeben");
							break;
						case Reihenfolge.EinsHinter:
							if (zielObjektId != null) clsOrderTable.MoveBelow(clsIDs, zielObjektId.GibObjectID());
							else Fehler.Info("Ziel nicht angegeben");
							break;
						case Reihenfolge.VorAlle: clsOrderTable.MoveToTop(clsIDs); break;
						case Reihenfolge.HinterAlle: clsOrderTable.MoveToBottom(clsIDs); break;
					}
					// Also committed when a relative move was skipped for lack of a target; the
					// transaction then holds no change.
					clsTra.Commit();
				}
				catch (Exception ex)
				{
					// Every exception is logged and the transaction is aborted, so no draw order
					// change is kept.
					Fehler.Info("'SchaltflaecheAbgleichenKlick'-Fehler.", ex, true);
					clsTra.Abort();
				}
			}
		}
	}
}
