using Sollavex.Gemeinsam.Logbuch;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;
using Teigha.Geometry;
using Teigha.Runtime;
using System;
using System.Diagnostics.CodeAnalysis;

using Sollavex.CAD.EngineDWG.Layerly;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;

namespace Sollavex.CAD.EngineDWG.Elemente
{
	/// <summary>
	/// Repräsentiert eine Schraffur
	/// </summary>
	public class Schraffur : Objekt
	{
		/// <summary>
		/// Erzeugt ein neues Element
		/// </summary>
		public Schraffur()
		{
		}

		/// <summary>
		/// Erzeugt ein neues Element meiner Art mit der angegebenen Objekt-ID
		/// </summary>
		///
		/// <param name="objektID">Die Objekt-ID, mit welcher 
		///   das Element erzeugt werden soll</param>
		public Schraffur(ObjektID objektID) : base(objektID)
		{
		}

		/// <summary>
		/// Prüft, ob das angegebene Element schaffierbar ist. Schaffierbar sind alle Elemente mit Ausnahme
		/// von Schraffuren, Bögen, ArbeitskreuzAttributen, Linien, Bemaßungen und Strahlen.
		/// </summary>
		///
		/// <param name="dbObject">Das Element, für welches der Test ausgeführt wird.</param>
		///
		/// <returns>Wenn das Element schaffierbar ist, so wird true zurückgegeben,
		/// anderenfalls false.</returns>
		internal static Boolean IstSchraffierbar(DBObject dbObject)
		{
			// Hatches are excluded because a hatch cannot be hatched again. The other types listed
			// here are also refused, even though they may form part of a boundary.
			if (dbObject is Hatch || dbObject is Arc || dbObject is AttributeDefinition ||
				dbObject is Line || dbObject is Dimension || dbObject is Ray)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Prüft, ob das angegebene Element eine Schraffur ist.
		/// </summary>
		///
		/// <param name="dbObject">Das Element, für welches der Test ausgeführt wird.</param>
		///
		/// <returns>Wenn das Element eine Schraffur, so wird true zurückgegeben,
		/// anderenfalls false.</returns>
		internal static Boolean IstSchraffur(DBObject dbObject)
		{
			if (dbObject is Hatch)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Prüft, ob die angegebene Objekt ID für ein Schraffur-Element verwendet wird.
		/// </summary>
		///
		/// <param name="objektID">Die Objekt ID, deren Element für eine Prüfung verwendet werden soll.</param>
		///
		/// <returns><c>true</c>, wenn das Element der angegebenen Objekt ID eine Schraffur ist, 
		/// sonst <c>false</c>.</returns>
		public static bool IstSchraffur(ObjektID objektId)
		{
			// This transaction only reads, so Commit and Abort both leave the database unchanged.
			using (var transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
			{
				try
				{
					var dbObject = transaction.GetObject(objektId.GibObjectID(), OpenMode.ForRead);
					transaction.Commit();
					// The result is computed after Commit, from the object that was read before
					// the commit.
					return (dbObject is Hatch) ? true : false;
				}

				catch (Teigha.Runtime.Exception e)
				{
					Fehler.Info(e);
					transaction.Abort();
				}
			}

			// False is also returned when the lookup fails with a Teigha exception, not only when
			// the element is not a hatch.
			return false;
		}

		/// <summary>
		/// Versucht eine Schraffur zu erstellen.
		/// </summary>
		///
		/// <param name="id">Die Objekt-ID, deren Element eine Schraffur erhalten soll.</param>
		/// <param name="color">Die Farbe der Schraffur.</param>
		/// <param name="layerName">Der Name des Layers, in welchem die Schraffur erstellt werden soll.</param>
		/// <param name="pattern">Der Name der verwendeten Muster</param>
		///
		/// <returns>Wenn das Element gültig ist und kein Proxy ist, dann true, andernfalls false.</returns>
		internal static bool Anzeigen(ObjektID id, ObjektID hatchId, Teigha.Colors.Color color, string layerName, string pattern)
		{
			if (!id.IstGueltig)
				return false;

			// The drawing is locked before any transaction is started and before a layer is
			// possibly created.
			Zeichnung.Sperre();

			// The layer is looked up or created before the transaction, so a missing layer already
			// exists when the hatch is assigned to it.
			var layerId = Layer.GibOderErzeuge(layerName);
			var db = HostApplicationServices.WorkingDatabase;

			using (var transaction = db.TransactionManager.StartTransaction())
			{
				var hatch = new Hatch();
				var dbObject = transaction.GetObject(id.GibObjectID(), OpenMode.ForWrite);

				// Proxy objects are not hatched; the hatch created above is never appended and is
				// left to the garbage collector.
				if (dbObject.IsAProxy)
				{
					transaction.Commit();
					return false;
				}

				try
				{
					var btr = (BlockTableRecord)transaction.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
					hatch.SetDatabaseDefaults(db);

					// An empty pattern name falls back to EARTH; a null pattern is passed on to
					// SetHatchPattern unchanged.
					if (pattern == "")
						pattern = "EARTH";

					hatch.SetHatchPattern(HatchPatternType.PreDefined, pattern);
					hatch.Color = color;
					hatch.LayerId = layerId.GibObjectID();

					var schraffurObjectId = btr.AppendEntity(hatch);
					transaction.AddNewlyCreatedDBObject(hatch, true);

					var idCollection = new ObjectIdCollection();
					var rahmen = new Teigha.DatabaseServices.Polyline();

					if (dbObject is BlockReference)
					{
						var blockReferenz = (BlockReference)dbObject;

						if (dbObject.Drawable.Bounds.HasValue)
						{
							var ausdehnung = blockReferenz.GeometricExtents;
							// Each bound moves outward by 0.2 % of the width or height of the
							// extents, so the frame grows on every side regardless of the sign of
							// the coordinates. For MinPoint.X = 1000 and MaxPoint.X = 2000 the
							// frame runs from 998 to 2002.
							double minX = ausdehnung.MinPoint.X - (ausdehnung.MaxPoint.X - ausdehnung.MinPoint.X) / 100d * 0.2;
							double minY = ausdehnung.MinPoint.Y - (ausdehnung.MaxPoint.Y - ausdehnung.MinPoint.Y) / 100d * 0.2;
							double maxX = ausdehnung.MaxPoint.X + (ausdehnung.MaxPoint.X - ausdehnung.MinPoint.X) / 100d * 0.2;
							double maxY = ausdehnung.MaxPoint.Y + (ausdehnung.MaxPoint.Y - ausdehnung.MinPoint.Y) / 100d * 0.2;

							rahmen.AddVertexAt(rahmen.NumberOfVertices, new Point2d(minX, minY), 0d, 0d, 0d);
							rahmen.AddVertexAt(rahmen.NumberOfVertices, new Point2d(maxX, minY), 0d, 0d, 0d);
							rahmen.AddVertexAt(rahmen.NumberOfVertices, new Point2d(maxX, maxY), 0d, 0d, 0d);
							rahmen.AddVertexAt(rahmen.NumberOfVertices, new Point2d(minX, maxY), 0d, 0d, 0d);
							rahmen.AddVertexAt(rahmen.NumberOfVertices, new Point2d(minX, minY), 0d, 0d, 0d);

							// From here on the frame replaces the block reference as the hatch
							// boundary, so the loop below is built from the frame's Id, not from
							// the block.
							dbObject = rahmen;
							// The frame gets an Id only once it is appended to a block table
							// record; without this step dbObject.Id would be null when the loop is
							// built.
							FügeInAktuellenBereichEin(rahmen);
						}
					}

					using (var drawOrderTable = (DrawOrderTable)transaction.GetObject(btr.DrawOrderTableId, OpenMode.ForWrite))
					{
						// When this check fails, no loop is appended and no draw order is changed,
						// but the hatch is already appended and the transaction is still
						// committed.
						if (dbObject != null && dbObject.IsWriteEnabled)
						{
							idCollection.Add(dbObject.Id);
							hatch.AppendLoop(HatchLoopTypes.Default, idCollection);
							hatch.EvaluateHatch(true);
							// From here on btr is open for read only, so any later append to the
							// current space in this transaction has to upgrade it again.
							btr.DowngradeOpen();

							// The collection now holds both the boundary and the hatch, so both
							// are moved to the bottom of the draw order.
							idCollection.Add(schraffurObjectId);
							drawOrderTable.MoveToBottom(idCollection);

							// The frame only serves to compute the hatch, and the hatch is
							// evaluated before this point. It is deleted while it is still a new
							// object, which means only in the block-reference case.
							if (rahmen.IsNewObject)
								Lösche(rahmen.Id);
						}
					}

					transaction.Commit();
				}

				catch (Teigha.Runtime.Exception e)
				{
					Fehler.Info(e);
					transaction.Abort();
				}
			}

			// True is returned even when the object has no write access or an exception was
			// caught; false comes only from an invalid Id or a proxy.
			return true;
		}

		/// <summary>
		/// Versucht eine Schraffur zu erstellen.
		/// </summary>
		///
		/// <param name="id">Die Objekt-ID, deren Element eine Schraffur erhalten soll.</param>
		/// <param name="color">Der Name der Farbe, der verwendet werden soll.</param>
		/// <param name="layerName">Der Name des Layers, in welchem die Schraffur erstellt werden soll.</param>
		/// <param name="pattern">Der Name der verwendeten Muster</param>
		///
		/// <returns>Wenn die Operation ausgeführt werden kann, dann true, andernfalls false.</returns>
		internal static bool Anzeigen(ObjektID id, ObjektID hatchId, string color, string layerName, string pattern)
		{
			var farbe = new Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.Farbe(color);
			// The colour string goes through Farbe and reaches the hatch only as RGB, not as an
			// index colour.
			return Anzeigen(id, hatchId, Teigha.Colors.Color.FromRgb(farbe.R, farbe.G, farbe.B), layerName, pattern);
		}

		/// <summary>
		/// Versucht eine Schraffur zu erstellen.
		/// </summary>
		///
		/// <param name="objektId">Die Objekt-ID, deren Element eine Schraffur erhalten soll.</param>
		/// <param name="farbe">Der Name der Farbe der Schraffur.</param>
		/// <param name="layerName">Der Name des Layers, in welchem die Schraffur erstellt werden soll.</param>
		///
		/// <returns>Wenn die Operation ausgeführt werden kann, dann true, andernfalls false.</returns>
		internal static bool Anzeigen(ObjektID objektId, ObjektID hatchId, string farbe, string layerName)
		{
			var sollavexFarbe = new Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.Farbe(farbe);
			Teigha.Colors.Color cadColor = Teigha.Colors.Color.FromRgb(sollavexFarbe.R, sollavexFarbe.G, sollavexFarbe.B);

			return Anzeigen(objektId, hatchId, cadColor, layerName, "EARTH");
		}

		/// <summary>
		/// Versucht eine Schraffur zu erstellen.
		/// </summary>
		///
		/// <param name="objektId">Die Objekt-ID, deren Element eine Schraffur erhalten soll.</param>
		/// <param name="color">Die Farbe der Schraffur.</param>
		/// <param name="layerName">Der Name des Layers, in welchem die Schraffur erstellt werden soll.</param>
		///
		/// <returns>Wenn die Operation ausgeführt werden kann, dann true, andernfalls false.</returns>
		internal static bool Anzeigen(ObjektID objektId, ObjektID hatchId, Teigha.Colors.Color color, string layerName)
		{
			return Anzeigen(objektId, hatchId, color, layerName, "EARTH");
		}

		/// <summary>
		/// Versucht eine Schraffur zu erstellen.
		/// </summary>
		///
		/// <param name="objektId">Die Objekt-ID, deren Element eine Schraffur erhalten soll.</param>
		///
		/// <returns>Wenn die Operation ausgeführt werden kann, dann true, andernfalls false.</returns>
		internal static bool Anzeigen(ObjektID objektId)
		{
			// An empty ObjektID is passed as hatchId. None of the Anzeigen overloads shown here
			// reads hatchId.
			ObjektID layerId = new ObjektID();

			return Anzeigen(objektId, layerId, DatenEngine.Konstanten.Schraffur.Muster.ID, "EARTH");
		}

		/// <summary>
		/// Versucht eine Schraffur zusätzlich zu erstellen.
		/// <para>HINWEIS: 
		/// Es wird eine Transaktion für die AutoCAD Datenbank erstellt.</para>
		/// </summary>
		///
		/// <param name="elementId">Die Objekt-ID, deren Element eine Schraffur erhalten soll.</param>
		/// <param name="farbe">Die Farbe der Schraffur.</param>
		///
		/// <returns>Die Objekt-ID der Schraffur, wenn diese Operation erfolgreich abgeschlossen werden konnte.</returns>
		public static ObjektID FügeEin(ObjektID elementId, ObjektID layerId, Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.Farbe farbe)
		{
			return FügeEin(elementId, layerId, farbe, "EARTH");
		}

		#region Methoden

		#region Löschen

		[SuppressMessage("Microsoft.Usage", "CA2216:DisposableTypesShouldDeclareFinalizer")]
		internal static void Lösche(string layerName)
		{
			if (Layer.IstVorhanden(layerName))
			{
				var layerId = Layer.GibID(layerName);

				// Hatches on a locked layer cannot be opened for write, so nothing on such a layer
				// is deleted.
				if (Layer.IstGültig(layerId) && !Layer.IstGesperrt(layerId))
				{
					var db = HostApplicationServices.WorkingDatabase;

					using (var transaction = db.TransactionManager.StartTransaction())
					{
						var btr = transaction.GetObject(db.CurrentSpaceId, OpenMode.ForRead) as BlockTableRecord;

						if (btr != null && btr.IsReadEnabled)
							foreach (var objectId in btr)
							{
								// Erased or null Ids are skipped before GetObject, because opening
								// them would throw.
								if (objectId.IsErased || objectId.IsNull)
									continue;

								try
								{
									// The last argument opens objects even on locked layers; the
									// layer itself was already checked above.
									var dbObject = transaction.GetObject(objectId, OpenMode.ForRead, false, true);

									if (dbObject is Hatch)
									{
										var hatch = dbObject as Hatch;

										if (ObjektID.Gib(hatch.LayerId) == layerId)
										{
											// The hatch is opened for write before it is deleted.
											// Lösche(ObjektID) is given only the Id.
											hatch.UpgradeOpen();
											Lösche(hatch.Id);
										}
									}
								}

								catch (Teigha.Runtime.Exception e)
								{
									// Errors are logged per object, so one faulty object does not
									// stop the loop over the remaining ones.
									Fehler.Info(e);
								}

								catch (System.Exception e)
								{
									Fehler.Info(e);
								}
							}

						transaction.Commit();
					}
				}
			}
		}
		#endregion
		#endregion
		#region Hilfsmethoden

		[SuppressMessage("Microsoft.Usage", "CA2216:DisposableTypesShouldDeclareFinalizer")]
		private static void FügeInAktuellenBereichEin(Entity entity)
		{
			var db = HostApplicationServices.WorkingDatabase;
			// This transaction is committed and disposed here. The append then only takes
			// effect through the caller's transaction, which is still open.
			var transaction = db.TransactionManager.StartTransaction();

			try
			{
				var btr = (BlockTableRecord)transaction.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
				btr.AppendEntity(entity);
				transaction.AddNewlyCreatedDBObject(entity, true);
				transaction.Commit();
			}

			catch (Teigha.Runtime.Exception e)
			{
				Fehler.Info(e);
				transaction.Abort();
			}

			finally
			{
				transaction.Dispose();
			}
		}

		#region neue Methoden

		#region Anzeigen
		internal static void FügeEin(ObjektID objektId, string color, string layerName)
		{
			var farbe = new Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.Farbe(color);

			FügeEin(objektId, layerName, farbe, "EARTH");
		}

		/// <summary>
		/// Versucht eine Schraffur zusätzlich zu erstellen.
		/// <para>HINWEIS: 
		/// Es wird eine Transaktion für die AutoCAD Datenbank erstellt.</para>
		/// </summary>
		///
		/// <param name="objektId">Die Objekt-ID, deren Element eine Schraffur erhalten soll.</param>
		/// <param name="layerName">Der Name des Layers, in welchen die Schraffur eingefügt werden soll</param>
		/// <param name="farbe">Die Farbe der Schraffur.</param>
		/// <param name="musterName">Der Name des Musters.</param>
		///
		/// <returns>Die Objekt-ID der Schraffur, wenn diese Operation erfolgreich abgeschlossen werden konnte.</returns>
		internal static ObjektID FügeEin(ObjektID objektId, string layerName, Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.Farbe farbe,
			string musterName)
		{
			ObjektID schraffurId = null;
			// The name is corrected first, so the layer that gets created and the layer that gets
			// checked carry the same name.
			layerName = Layer.KorrigiereName(layerName);
			var layerId = Layer.Erzeuge(layerName);

			if (Layer.IstGültig(layerId))
			{
				schraffurId = FügeEin(objektId, layerId, farbe, musterName);
			}

			// Null is returned when no valid layer could be created.
			return schraffurId;
		}

		/// <summary>
		/// Versucht eine Schraffur zusätzlich zu erstellen.
		/// <para>HINWEIS: 
		/// Es wird eine Transaktion für die AutoCAD Datenbank erstellt.</para>
		/// </summary>
		///
		/// <param name="objektId">Die Objekt-ID, deren Element eine Schraffur erhalten soll.</param>
		/// <param name="layerId">Die Objekt-ID des Layers, in welchem die Schraffur eingefügt werden soll</param>
		/// <param name="farbe">Die Farbe der Schraffur.</param>
		/// <param name="musterName">Der Name des Musters.</param>
		///
		/// <returns>Die Objekt-ID der Schraffur, wenn diese Operation erfolgreich abgeschlossen werden konnte.</returns>
		public static ObjektID FügeEin(ObjektID objektId, ObjektID layerId, Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.Farbe farbe,
			string musterName)
		{
			ObjektID schraffurId = null;
			var db = HostApplicationServices.WorkingDatabase;

			using (var transaction = db.TransactionManager.StartTransaction())
			{
				var schraffur = new Hatch();

				try
				{
					var btr = (BlockTableRecord)transaction.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);

					schraffur.SetDatabaseDefaults(db);
					schraffur.SetHatchPattern(HatchPatternType.PreDefined, musterName);
					schraffur.Color = farbe.GibColor();
					schraffur.LayerId = layerId.GibObjectID();

					// Associative means the hatch follows changes to its boundary element.
					schraffur.Associative = true;
					schraffur.Normal = Vector3d.ZAxis;

					var objId = btr.AppendEntity(schraffur);
					transaction.AddNewlyCreatedDBObject(schraffur, true);
					// The loop is taken from the element's own Id, so the element must already
					// belong to the database.
					var idCollection = new ObjectIdCollection { objektId.GibObjectID() };

					schraffur.AppendLoop(HatchLoopTypes.Default, idCollection);
					schraffur.EvaluateHatch(true);
					// The hatch is moved behind all other elements only after it has its boundary
					// and has been evaluated.
					Sortierung.SetzeReihenfolge(ObjektID.Gib(objId),
						Sortierung.Reihenfolge.HinterAlle);

					schraffurId = new ObjektID(schraffur.Id);
					transaction.Commit();
					// Dispose comes after Commit. On an exception only the transaction is
					// discarded.
					schraffur.Dispose();
				}

				catch (Teigha.Runtime.Exception e)
				{
					Fehler.Info(e);
					transaction.Abort();
				}
			}

			// Null means the hatch was not created; the catch handles only Teigha exceptions.
			return schraffurId;
		}

		/// <summary>
		/// Versucht eine Schraffur zusätzlich zu erstellen.
		/// <para>HINWEIS: 
		/// Es wird eine Transaktion für die AutoCAD Datenbank erstellt.</para>
		/// </summary>
		///
		/// <param name="objektId">Die Objekt-ID, deren Element eine Schraffur erhalten soll.</param>
		/// <param name="layerId">Die Objekt-ID des Layers, in welchem die Schraffur eingefügt werden soll</param>
		/// <param name="farbe">Die Farbe der Schraffur.</param>
		/// <param name="musterName">Der Name des Musters.</param>
		/// <param name="musterSkalierung">Die Skalierung des Musters.</param>
		/// <param name="musterWinkel">Der Winkel des Musters.</param>
		///
		/// <returns>Die Objekt-ID der Schraffur, wenn diese Operation erfolgreich abgeschlossen werden konnte.</returns>
		public static ObjektID FügeEin(ObjektID objektId, ObjektID layerId, Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.Farbe farbe,
			string musterName, double musterSkalierung, double musterWinkel)
		{
			ObjektID schraffurId = null;
			var db = HostApplicationServices.WorkingDatabase;

			using (var transaction = db.TransactionManager.StartTransaction())
			{
				var schraffur = new Hatch();

				try
				{
					var btr = (BlockTableRecord)transaction.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);

					schraffur.SetDatabaseDefaults(db);
					schraffur.SetHatchPattern(HatchPatternType.PreDefined, musterName);
					// Scale and angle are set before AppendLoop and EvaluateHatch, so the pattern
					// is computed with these values.
					schraffur.PatternScale = musterSkalierung;
					schraffur.PatternAngle = musterWinkel;
					schraffur.Color = farbe.GibColor();
					schraffur.LayerId = layerId.GibObjectID();

					var objId = btr.AppendEntity(schraffur);
					var idCollection = new ObjectIdCollection { objektId.GibObjectID() };

					schraffur.AppendLoop(HatchLoopTypes.Default, idCollection);
					schraffur.EvaluateHatch(true);
					// The hatch is registered with the transaction before the draw order is
					// changed.
					transaction.AddNewlyCreatedDBObject(schraffur, true);
					Sortierung.SetzeReihenfolge(ObjektID.Gib(objId),
						Sortierung.Reihenfolge.HinterAlle);

					schraffurId = new ObjektID(schraffur.Id);
					transaction.Commit();
					schraffur.Dispose();
				}

				catch (Teigha.Runtime.Exception e)
				{
					Fehler.Info(e);
					transaction.Abort();
				}
			}

			return schraffurId;
		}

		/// <summary>
		/// Versucht eine Schraffur zusätzlich zu erstellen.
		/// <para>HINWEIS: 
		/// Es wird eine Transaktion für die AutoCAD Datenbank erstellt.</para>
		/// </summary>
		///
		/// <param name="schraffurId">Die Objekt-ID, von der Schraffur</param>
		/// <param name="objektId">Die Objekt-ID, deren Element einer Schraffur zugewiesen werden soll.</param>
		internal static void FügeEin(ObjektID schraffurId, ObjektID objektId)
		{
			using (var transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
			{
				try
				{
					// The hard cast throws InvalidCastException if the Id does not belong to a
					// hatch, and the catch below does not handle that.
					var hatch = (Hatch)transaction.GetObject(schraffurId.GibObjectID(), OpenMode.ForWrite);

					if (hatch != null && hatch.IsWriteEnabled)
					{
						var idCollection = new ObjectIdCollection { objektId.GibObjectID() };

						hatch.AppendLoop(HatchLoopTypes.Default, idCollection);
						hatch.EvaluateHatch(true);
						// Commit happens only inside the check. When the check fails, the using
						// block disposes the transaction without a commit.
						transaction.Commit();
						hatch.Dispose();
					}
				}

				catch (Teigha.Runtime.Exception e)
				{
					Fehler.Info(e);
					transaction.Abort();
				}
			}
		}

		/// <summary>
		/// Versucht eine Schraffur zu erstellen.
		/// </summary>
		///
		/// <param name="farbe">Die Farbe der Schraffur.</param>
		/// <param name="layerName">Der Name des Layers, in welchem die Schraffur erstellt werden soll.</param>
		/// <param name="musterName">Der Name des Musters</param>
		///
		/// <returns>Wenn die Operation ausgeführt werden kann, dann die Objekt ID der Schraffur, anderenfalls eine ungültige Objekt ID.</returns>
		internal static ObjektID Erzeuge(Color farbe, string layerName, string musterName)
		{
			var hatch = new Hatch();
			// An empty ObjektID rather than null is returned when the layer is invalid or an error
			// occurs.
			ObjektID schraffurId = new ObjektID();
			layerName = Layer.KorrigiereName(layerName);

			var db = HostApplicationServices.WorkingDatabase;

			using (var transaction = db.TransactionManager.StartTransaction())
			{
				try
				{
					var btr = (BlockTableRecord)transaction.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
					var layerId = Layer.Erzeuge(layerName);

					if (Layer.IstGültig(layerId))
					{
						hatch.SetDatabaseDefaults(db);
						hatch.SetHatchPattern(HatchPatternType.PreDefined, musterName);
						hatch.Color = farbe;
						hatch.LayerId = layerId.GibObjectID();
						// The hatch is appended without a pattern loop and without
						// AddNewlyCreatedDBObject; boundaries can be added later with
						// FügeEin(schraffurId, objektId).
						schraffurId = Sollavex.CAD.EngineDWG.Elemente.ObjektID.Gib(btr.AppendEntity(hatch));
					}

					transaction.Commit();
				}

				catch (Teigha.Runtime.Exception e)
				{
					Fehler.Info(e);
					transaction.Abort();
				}
			}

			// The hatch is disposed after the transaction has ended, in every case, including when
			// it was never appended.
			hatch.Dispose();

			return schraffurId;
		}
		#endregion
		#endregion
		#endregion			
	}
}
