using System;

using Sollavex.Gemeinsam.Logbuch;

using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;

using Elem = Sollavex.CAD.EngineDWG.Elemente.Objekt;
using Pnkt = Sollavex.CAD.EngineDWG.Elemente.Punkt;

namespace Sollavex.CAD.EngineDWG.Modus.Griffe
{
	internal class GripDragRahmengriff : DrawableImp
	{
		private readonly FullSubentityPath _subEntityPath;

		private readonly GripManagerBasis _gripMgr;

		private Entity _cloneEntity;

		private Point3d _ptStartPunkt3D;
		private Point3d _ptDragAt3D;
		private Point3d _ptEntityOffset3D;
		private Extents3d _extents;

		public GripDragRahmengriff()
		{ }

		/// <param name="id"></param>
		/// <param name="pGripManager"></param>
		/// <param name="startPunkt"></param>
		public GripDragRahmengriff(ObjectId id, GripManagerBasis pGripManager, Point3d startPunkt)
		{ // setting up the member data...

			_subEntityPath = new FullSubentityPath([id], SubentityId.Null);
			_gripMgr = pGripManager;
			_ptStartPunkt3D = startPunkt;
			_ptDragAt3D = startPunkt;
			Elem.GibAusmasse(Elemente.ObjektID.Gib(id), ref _extents);

			// Holds the size of the extents as width, height and depth, not a position. Extents
			// (2,3,0) to (7,5,0) give (5,2,0).
			_ptEntityOffset3D = new Point3d(_extents.MaxPoint.X - _extents.MinPoint.X, _extents.MaxPoint.Y - _extents.MinPoint.Y, _extents.MaxPoint.Z - _extents.MinPoint.Z);
		}

		public void Uninit()
		{
			if (_cloneEntity != null)
			{
				_cloneEntity.Dispose();
			}

			_cloneEntity = null;
		}

		/// <param name="traits"></param>
		/// <returns></returns>
		protected override int SubSetAttributes(DrawableTraits traits)
		{
			int iZaehler;
			if (null == _cloneEntity)
			{
				AttributesFlags flag = AttributesFlags.DrawableIsInvisible;
				// GetHashCode of an enum returns its underlying integer, which is how the flags
				// are returned as int. Without a clone the drawable reports itself invisible.
				iZaehler = flag.GetHashCode();
				return iZaehler;
			}

			iZaehler = _cloneEntity.SetAttributes(traits);
			if (traits is SubEntityTraits str)
			{
				// The preview is always drawn without fill.
				str.FillType = FillType.FillNever;
				return iZaehler;
			}

			{
				// Traits that are not subentity traits get no attribute flags.
				AttributesFlags flag1 = 0;
				iZaehler = flag1.GetHashCode();
				return iZaehler;
			}
		}

		/// <summary>
		/// Hier wird die gezogene Kopie gezeichnet.
		/// </summary>
		/// <param name="pWorldDraw">
		/// A pointer to a WorldDraw object to the transient drawing system.
		/// </param>
		/// <returns>
		/// True if graphics were drawn, otherwise false.
		/// </returns>
		protected override bool SubWorldDraw(WorldDraw pWorldDraw) =>
				(null == _cloneEntity) ? true : _cloneEntity.WorldDraw(pWorldDraw);

		/// <summary>
		/// Hier wird die gezogene Kopie im Viewport gezeichnet.
		/// </summary>
		/// <param name="vd">The ViewportDraw object to handle the rendering.</param>
		protected override void SubViewportDraw(ViewportDraw vd)
		{
			if (null != _cloneEntity)
			{
				_cloneEntity.ViewportDraw(vd);
			}
		}

		/// <summary>
		/// Gibt die Objekt ID der Entität zurück
		/// </summary>
		/// <returns>Objekt ID der Entität.</returns>
		public ObjectId EntityId()
		{
			ObjectId[] ids = _subEntityPath.GetObjectIds();
			// The last id in the path is the dragged entity itself.
			return ids[ids.Length - 1];
		}

		/// <summary>
		/// Hier werden Kopie vom Original an <see cref="_cloneEntity"/> zugewiesen.
		/// </summary>
		public void CloneEntity()
		{
			// Any earlier preview is released before a new one is made.
			if (null != _cloneEntity)
			{
				_cloneEntity.Dispose();
			}

			_cloneEntity = null;

			using DBObject pObj = EntityId().GetObject(OpenMode.ForRead);

			if (pObj is Entity pEntity && _gripMgr != null)
			{
				if (pEntity.CloneMeForDragging)
				{
					_cloneEntity = (Entity)pEntity.Clone();
				}

				if (null == _cloneEntity)
				{
					// Entities that do not allow cloning for dragging get a circle as placeholder
					// preview, with the original's properties copied. Undo recording is turned off
					// so the preview never enters the undo history.
					_cloneEntity = new Circle();
					_cloneEntity.DisableUndoRecording(true);
					_cloneEntity.SetPropertiesFrom(pEntity);
				}
			}
		}

		/// <summary>
		/// Hier wird geprüft, ob Griffdaten vorhanden sind, und die Nummern der gezogenen Griffe übergeben.
		/// </summary>
		/// <param name="pVertNums"> Nummern der gezogenen Griffe.</param>
		/// <returns> true, wenn Griffdaten vorhanden sind.</returns>
		private bool CheckDragGripPoints(out IntegerCollection pVertNums)
		{
			bool bDragGripsFound = false;

			if (_gripMgr.GripDataDict.Count > 0)
			{
				GripDataCollection gripData;

				if (IsSelectedPoint())
				{
					gripData = _gripMgr.GetSubentGripData(_gripMgr.GripDataDict[EntityId()], _subEntityPath).SubData;
				}
				else
				{
					gripData = _gripMgr.GripDataDict[EntityId()].DataArray;
				}

				pVertNums = new IntegerCollection();

				int iCtr = 0;
				foreach (GripData grip in gripData)
				{
					if (grip.Data != null)
					{
						bDragGripsFound = true;
					}

					// The position in the collection is recorded, not the grip itself. Only grips
					// in drag-image state count.
					if (grip.Status == Teigha.DatabaseServices.GripData.DrawType.DragImageGrip)
					{
						pVertNums.Add(iCtr);
					}

					iCtr++;
				}
			}
			else
			{
				pVertNums = null;
			}

			return bDragGripsFound;
		}

		/// <summary>
		/// Hier wird der Unterelement-Typ geprüft.
		/// </summary>
		/// <returns> True, wenn ein Unterelement gewählt ist.</returns>
		private bool IsSelectedPoint()
		{
			// A zero index pointer means no subentity is selected.
			if (_subEntityPath.SubentId.IndexPtr != System.IntPtr.Zero)
			{
				return (SubentityType.Null != _subEntityPath.SubentId.Type);
			}

			return false;
		}

		/// <summary>
		/// Hier wird der Pfad eines Unterelements übergeben und der Unterelement-Typ geprüft.
		/// </summary>
		/// <param name="pSubGripPath">FullSubEntityPath vom Unterelement.</param>
		/// <returns> True, wenn ein Unterelement gewählt ist.</returns>
		private bool HaveSubentIndex(out FullSubentityPath pSubGripPath)
		{
			pSubGripPath = _subEntityPath;
			return IsSelectedPoint();
		}

		/// <summary>
		/// Hier wird die Kopie erzeugt und an den Endpunkt gezogen.
		/// </summary>
		/// <param name="ptMoveAt"> Endpunkt vom Maus Click.</param>
		public void CloneEntity(Point3d ptMoveAt)
		{
			CloneEntity();

			if (_cloneEntity != null)
			{
				try
				{
					if (!_cloneEntity.IsAProxy)
					{
						_ = CheckDragGripPoints(out IntegerCollection vertNums);

						// Grip index 0 means moving the element. Any other first index is cast
						// directly to a grip type, so grip order must match the GriffTyp values.
						// An empty list throws here and is swallowed by the catch below.
						Matrix3d dragMat = vertNums.Contains(0)
							? DragMatrix(ptMoveAt, GriffInfo.GriffTyp.VerschiebenMitte)
							: DragMatrix(ptMoveAt, (GriffInfo.GriffTyp)vertNums[0]);
						_cloneEntity.TransformBy(dragMat);

						// The preview copy's own grips are marked for deletion.
						_cloneEntity.SetGripStatus(GripStatus.GripsToBeDeleted);

						// Without a model, the helper device is invalidated so the view redraws.
						if (_gripMgr.Model != null)
						{
							_gripMgr.Model.OnModified(this, null);
						}
						else
						{
							_gripMgr.HelperDevice.Invalidate();
						}
					}
				}
				catch (System.Exception)
				{ }

				// The drag position is updated even when the transform above failed.
				_ptDragAt3D = ptMoveAt;
			}
		}

		/// <summary>
		/// Hier wird die Entität an den Endpunkt gezogen.
		/// </summary>
		/// <param name="ptMoveAt"> Endpunkt vom Maus Click.</param>
		public void MoveEntity(Point3d ptMoveAt)
		{
			_ = CheckDragGripPoints(out IntegerCollection vertexNums);

			if (vertexNums != null && vertexNums.Count > 0)
			{

				Matrix3d dragMat = vertexNums.Contains(0)
					? DragMatrix(ptMoveAt, GriffInfo.GriffTyp.VerschiebenMitte)
					: DragMatrix(ptMoveAt, (GriffInfo.GriffTyp)vertexNums[0]);
				TransformEntity(dragMat);
			}
			else
			{
				Fehler.Info("Kein Grip");
			}

			return;
		}

		/// <summary>
		/// Erstellt Zeichnungsoperation Matrix.
		/// </summary>
		/// <param name="ptMoveAt">Endpunkt vom Maus Click.</param>
		/// <param name="iGriffTypen">Griffe-Typ.</param>
		/// <returns>Liefert ein Ergebnis der Zeichnungsoperation.</returns>
		private Matrix3d DragMatrix(Point3d ptMoveAt, GriffInfo.GriffTyp iGriffTypen)
		{
			// Displacement is always measured from the drag start, not from the last position.
			// Each preview clones the original again and applies the full transform, so steps
			// never add up.
			Vector3d displacement = ptMoveAt - _ptStartPunkt3D;
			Matrix3d mat;
			switch (iGriffTypen)
			{
				case GriffInfo.GriffTyp.VerschiebenMitte:
				mat = Matrix3d.Displacement(displacement);
				break;

				case GriffInfo.GriffTyp.SkalierenUntenLinks:
				{
					// The fixed point is the start grip plus the size, i.e. the opposite corner.
					// With start (2,3) and size (5,2) the base is (7,5).
					Point3d basePt = _ptStartPunkt3D.Add(_ptEntityOffset3D.GetAsVector());
					// Skallierung wenn der Entität von die Mitte skalieret wird
					double dObenRechts = (_ptEntityOffset3D.X - displacement.X) / _ptEntityOffset3D.X;
					double dUntenLinks = (_ptEntityOffset3D.Y - displacement.Y) / _ptEntityOffset3D.Y;
					// The larger of the X and Y ratios wins, so scaling stays uniform. Dragging
					// left by 1 on width 5 gives (5+1)/5 = 1.2.
					double dSkallierung = dObenRechts > dUntenLinks ? dObenRechts : dUntenLinks;

					// A factor of zero or less would collapse or mirror the element past the fixed
					// corner, so it falls back to 1, i.e. no change.
					if (!(dSkallierung > 0) || double.IsInfinity(dSkallierung))
					{
						dSkallierung = 1;
					}

					mat = Matrix3d.Scaling(dSkallierung, basePt);
				}
				break;

				case GriffInfo.GriffTyp.SkalierenObenRechts:
				{
					// Die Stelle der Skalierung, diese Stelle bleibt fest
					Point3d basePt = _ptStartPunkt3D.Subtract(_ptEntityOffset3D.GetAsVector());
					// Skallierung wenn der Entität von die Mitte skalieret wird
					double dObenRechts = (_ptEntityOffset3D.X + displacement.X) / _ptEntityOffset3D.X;
					double dUntenLinks = (_ptEntityOffset3D.Y + displacement.Y) / _ptEntityOffset3D.Y;
					double dSkallierung = dObenRechts > dUntenLinks ? dObenRechts : dUntenLinks;

					if (!(dSkallierung > 0) || double.IsInfinity(dSkallierung))
					{
						dSkallierung = 1;
					}

					mat = Matrix3d.Scaling(dSkallierung, basePt);
				}
				break;

				case GriffInfo.GriffTyp.SkalierenObenLinks:
				{
					// Base is the opposite corner (bottom right) of the top-left grip. Z is set to
					// 0 here, unlike the first two scaling cases.
					Point3d basePt = new(_ptStartPunkt3D.X + _ptEntityOffset3D.X, _ptStartPunkt3D.Y - _ptEntityOffset3D.Y, 0);
					double dObenLinks = (_ptEntityOffset3D.X - displacement.X) / _ptEntityOffset3D.X;
					double dUntenRechts = (_ptEntityOffset3D.Y + displacement.Y) / _ptEntityOffset3D.Y;
					double dSkallierung = dObenLinks > dUntenRechts ? dObenLinks : dUntenRechts;

					if (!(dSkallierung > 0) || double.IsInfinity(dSkallierung))
					{
						dSkallierung = 1;
					}

					mat = Matrix3d.Scaling(dSkallierung, basePt);
				}
				break;

				case GriffInfo.GriffTyp.SkalierenUntenRechts:
				{
					Point3d basePt = new(_ptStartPunkt3D.X - _ptEntityOffset3D.X, _ptStartPunkt3D.Y + _ptEntityOffset3D.Y, 0);
					double dUntenRechts = (_ptEntityOffset3D.X + displacement.X) / _ptEntityOffset3D.X;
					double dObenLinks = (_ptEntityOffset3D.Y - displacement.Y) / _ptEntityOffset3D.Y;
					double dSkallierung = dUntenRechts > dObenLinks ? dUntenRechts : dObenLinks;

					if (!(dSkallierung > 0) || double.IsInfinity(dSkallierung))
					{
						dSkallierung = 1;
					}

					mat = Matrix3d.Scaling(dSkallierung, basePt);
				}
				break;

				case GriffInfo.GriffTyp.RotierenMitte:
				{
					Point3d basePt = Pnkt.BerechneMittelpunkt(Pnkt.GibPunkt(_extents.MinPoint), Pnkt.GibPunkt(_extents.MaxPoint)).GibPoint3d();
					Vector3d endCenVec= ptMoveAt - basePt;
					// Beim rotieren wird die ursprungliche Blickrichtung von YAxis angenommen
					double dWinkel = endCenVec.X > 0 ? -endCenVec.GetAngleTo(Vector3d.YAxis) : Vector3d.YAxis.GetAngleTo(endCenVec);
					mat = Matrix3d.Rotation(dWinkel, Vector3d.ZAxis, basePt);
				}
				break;

				case GriffInfo.GriffTyp.Dreieck:
				mat = Matrix3d.Identity;
				break;
				case GriffInfo.GriffTyp.Quadrat:
				mat = Matrix3d.Identity;
				break;
				default:
				mat = Matrix3d.Identity;
				break;
			}

			return mat;
		}

		/// <summary>
		/// Die Method Transformiert ein Original Entität bzw. die Entität wird Verschoben.
		/// </summary>
		/// <param name="dragMat">Ergebnis von <see cref="DragMatrix(Point3d, GriffInfo.GriffTyp)"/>.</param>
		private void TransformEntity(Matrix3d dragMat)
		{
			using Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction();

			try
			{
				using Entity? ent = tr.GetObject(EntityId(), OpenMode.ForWrite) as Entity;

				// Proxies and objects not open for write are left unchanged, and the transaction
				// is then not committed.
				if (ent != null && !ent.IsAProxy && ent.IsWriteEnabled)
				{
					ent.TransformBy(dragMat);
					tr.Commit();
				}
			}
			catch (System.Exception ex)
			{
				Fehler.Info("Entität nicht gefunden", ex, true);
				tr.Abort();
				return;
			}
		}

		/// <summary>
		/// Methode wird vom System aufgerufen, wenn das 'Ziehen' anfängt.
		/// </summary>
		public void NotifyDragStarted()
		{

			using DBObject pObj = EntityId().GetObject(OpenMode.ForRead);
			if (pObj is Entity pEntity)
			{
				pEntity.SetDragStatus(DragStatus.DragStart);
			}
		}

		/// <summary>
		/// Diese Methode wird vom System aufgerufen, wenn das 'Ziehen' beendet ist.
		/// </summary>
		public void NotifyDragEnded()
		{
			using DBObject pObj = EntityId().GetObject(OpenMode.ForRead);
			if (pObj is Entity pEntity)
			{
				pEntity.SetDragStatus(DragStatus.DragEnd);
			}
		}

		/// <summary>
		/// Diese Methode wird vom System aufgerufen, wenn das 'Ziehen' abgebrochen wird.
		/// </summary>
		public void NotifyDragAborted()
		{
			using DBObject pObj = EntityId().GetObject(OpenMode.ForRead);
			if (pObj is Entity pEntity)
			{
				pEntity.SetDragStatus(DragStatus.DragAbort);
			}
		}
	}
}
