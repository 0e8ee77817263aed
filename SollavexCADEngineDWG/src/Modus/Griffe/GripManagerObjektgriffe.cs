/*
 * Manages the object grips of selected drawing entities and runs grip drags that reshape or move
 * them. UpdateSelection calls EntityShowGrip for each entity, which rebuilds its GripData into
 * GripDataDict, splitting it into plain grips and subentity groups, and shows it.
 * AktualisiereGriffe then marks grips that share a position so only one of each group is drawn. A
 * drag starts in MoveAllSelected or OnMouseDown, which set grip statuses to DragImageGrip, append
 * one GripDragObjektgriff per affected entity or subentity path to m_aDrags, add them to the
 * active view and set BasePoint and LastPoint. SetValue updates the previews, and DragFinal
 * applies or aborts them, rebuilds the grips and empties m_aDrags. Because the start methods only
 * append to m_aDrags, each start must be closed by DragFinal before the next one.
 */
using System;
using System.Collections.Generic;

using Teigha.DatabaseServices;
using Teigha.GraphicsSystem;
using Teigha.Geometry;
using Teigha.GraphicsInterface;

using Sollavex.Gemeinsam.Basis;
using Sollavex.Gemeinsam.Logbuch;
using Sollavex.CAD.EngineDWG.Elemente;

using GripDrawType = Teigha.DatabaseServices.GripData.DrawType;

namespace Sollavex.CAD.EngineDWG.Modus.Griffe
{
    /// <summary>
    /// Grip manager for object grips, meaning vertex grips and the computed segment-midpoint grips,
    /// built on the shared grip state kept by GripManagerBasis.
    /// </summary>
    class GripManagerObjektgriffe : GripManagerBasis
    {
        /// <summary>
        /// Drag objects of the running drag. The start methods and SetzeZuVerschiebenden fill it,
        /// and DragFinal empties it.
        /// </summary>
        protected GripDragObjektgriffCollection m_aDrags;

        public GripManagerObjektgriffe()
            : base()
        {
            m_aDrags = new GripDragObjektgriffCollection();
        }

        public override void Uninit()
        {
            base.Uninit();

            // After Uninit, no drag method may be called, because each of them iterates m_aDrags.
            m_aDrags = null;
        }

        public override void Init(LayoutHelperDevice pDevice, Model gsModule, Database pDb)
        {
            base.Init(pDevice, gsModule, pDb);
        }

        /// <summary>
        /// Called for every cursor update during a drag. Each drag object rebuilds its preview
        /// clone for the snapped point, and LastPoint keeps that point for the next relative step.
        /// </summary>
        public void SetValue(Point3d ptValue)
        {
            FangeAmGitter(ref ptValue);
            foreach (GripDragObjektgriff pDrag in m_aDrags)
            {
                pDrag.CloneEntity(ptValue);
            }

            LastPoint = ptValue;
        }

        /// <summary>
        /// Prepares a drag of the single grip of the entity that lies at punkt. The tolerance of
        /// double.Epsilon makes this an effectively exact match. The matched grip becomes the only
        /// entry of _allWarmGrips, so DragFinal later resets just that one to WarmGrip. If no grip
        /// matches, nothing is queued. Unlike the mouse-driven starts, the drag is neither notified
        /// nor added to the view, since SetzeSeitenlänge follows it directly with DragFinal.
        /// </summary>
        public void SetzeZuVerschiebenden(ObjektID objektID, Point3d punkt)
        {
            ObjectId idEntity = objektID.GibObjectID();

            foreach (GripData pData in GripDataDict[idEntity].DataArray)
            {
                if (pData.Point.IsEqualTo(punkt, new Tolerance(double.Epsilon, double.Epsilon)))
                {
                    pData.Status = GripDrawType.DragImageGrip;
                    BasePoint = punkt;

                    _allWarmGrips = new GripDataCollection() { pData };

                    m_aDrags.Add(new GripDragObjektgriff(idEntity, this));
                    break;
                }
            }
        }

        /// <summary>
        /// Moves Punkt2 along the line from Punkt1 so that its distance from Punkt1 becomes länge.
        /// For example, with Punkt1 (0,0,0), Punkt2 (3,4,0) and länge 10, the unit direction is
        /// (0.6,0.8,0) and the target is (6,8,0). The grip at Punkt2 is then dragged there in one
        /// step. When grid snapping is on, DragFinal snaps the target, so the resulting length can
        /// differ from länge.
        /// </summary>
        public void SetzeSeitenlänge(GriffInfo griffInfo, double länge)
        {
            Vector3d dRichtung = griffInfo.Punkt1.GetVectorTo(griffInfo.Punkt2);
            dRichtung = dRichtung.GetNormal();

            Point3d ptFürS1 = griffInfo.Punkt1.Add(dRichtung.MultiplyBy(länge));

            SetzeZuVerschiebenden(griffInfo.ObjektID, griffInfo.Punkt2);
            BearbeiteGriffEnde(ptFürS1.X, ptFürS1.Y, ptFürS1.Z);
        }

        /// <summary>
        /// Starts a drag of all selected entities. It needs a grip near the cursor and at least one
        /// WarmGrip, otherwise it returns false without queuing anything. The base point is the
        /// cursor position in world coordinates, not a grip point, so the whole selection moves
        /// relative to where the user clicked.
        /// </summary>
        public bool MoveAllSelected(int x, int y)
        {
            EndHover();

            GripDataCollection pWarmGrips = new GripDataCollection();
            LocateGripsAt(x, y, ref pWarmGrips, false);

            if (pWarmGrips.Count > 0)
            {
                _allWarmGrips = new GripDataCollection();

                LocateGripsByStatus(GripDrawType.WarmGrip, ref _allWarmGrips);

                if (_allWarmGrips.Count == 0)
                {
                    // there are no warm grips
                    return false;
                }

                // Chooses per entity type which grips are dragged. A Circle drags only its first
                // grip, a Line only its last, and any other entity all of its grips. Each entity
                // with plain grips gets one drag object.
                foreach (var item in GripDataDict)
                {
                    bool bAssigned = false;

                    if (item.Value.DataArray.Count > 0)
                    {

                        // The entity is opened only to test its type and is disposed right after.
                        using (var entity = item.Key.GetObject(OpenMode.ForRead, true, true))
                        {
                            if (entity is Circle)
                            {
                                // insert the unstretchable grip only
                                item.Value.DataArray[0].Status = GripDrawType.DragImageGrip;
                            }
                            else if (entity is Line)
                            {
                                // insert the stretchable grips only
                                item.Value.DataArray[item.Value.DataArray.Count - 1].Status = GripDrawType.DragImageGrip;
                            }
                            else if (entity is Entity)
                            {
                                // insert all the grips
                                foreach (GripData data in item.Value.DataArray)
                                {
                                    data.Status = GripDrawType.DragImageGrip;
                                }
                            }
                        }

                        bAssigned = true;

                        m_aDrags.Add(
                            new GripDragObjektgriff(item.Key, this)
                        );
                    }

                    // Every grip of a subentity group gets its own drag by path. The loop stops
                    // after the first group once this entity has any drag, so later subentity
                    // groups add nothing.
                    foreach (GripDataSubentity subEntData in item.Value.DataSub)
                    {
                        foreach (GripData data in subEntData.SubData)
                        {
                            bAssigned = true;

                            m_aDrags.Add(
                                new GripDragObjektgriff(data.SubentityPath, this)
                            );
                        }
                        if (bAssigned) break;
                    }
                }

                // Clones are taken before any update so each drag has its own copy to transform.
                // Adding the drag to the view makes it draw as the live preview.
                using (View view = HelperDevice.ActiveView)
                {
                    foreach (GripDragObjektgriff drag in m_aDrags)
                    {
                        // begin the drag process
                        drag.NotifyDragStarted();

                        // clone the entity before updating them
                        drag.CloneEntity();

                        view.Add(drag);
                    }
                }

                // set our base point, basis for relative movements, and the last point
                Point3d ptValue = GripAux.ToEyeToWorld(HelperDevice, x, y);

                BasePoint = ptValue;
                LastPoint = ptValue;
            }
            else
            {
                // there are no grips near the mousepoint to handle
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts a drag of hot grips at a mouse click. If no grip anywhere is hot yet, the grips
        /// under the cursor become hot. If some are already hot, the clicked grips keep their
        /// status and the existing hot set is dragged instead. Returns false when nothing is near
        /// the cursor or no grip is hot.
        /// </summary>
        public bool OnMouseDown(int x, int y)
        {
            EndHover();

            GripDataCollection pWarmGrips = new GripDataCollection();
            LocateGripsAt(x, y, ref pWarmGrips);

            if (pWarmGrips.Count > 0)
            {
                // The scan stops at the first HotGrip found, whether in plain grips or in
                // subentity grips.
                bool bAllCold = true;
                foreach (var item in GripDataDict)
                {
                    foreach (GripData data in item.Value.DataArray)
                    {
                        if (GripDrawType.HotGrip == data.Status)
                        {
                            bAllCold = false;
                            break;
                        }
                    }

                    foreach (GripDataSubentity subEntData in item.Value.DataSub)
                    {
                        foreach (GripData data in subEntData.SubData)
                        {
                            if (GripDrawType.HotGrip == data.Status)
                            {
                                bAllCold = false;
                                break;
                            }
                        }
                        if (!bAllCold)
                            break;
                    }

                    if (!bAllCold)
                        break;
                }

                if (bAllCold)
                {
                    foreach (GripData pData in pWarmGrips)
                    {
                        pData.Status = GripDrawType.HotGrip;
                    }
                }

                // _allWarmGrips here holds the hot grips, so DragFinal can return exactly these to
                // WarmGrip afterwards.
                _allWarmGrips = new GripDataCollection();

                LocateGripsByStatus(GripDrawType.HotGrip, ref _allWarmGrips);

                if (_allWarmGrips.Count == 0)
                {
                    // there are no warm grips
                    return false;
                }

                foreach (GripData pData in _allWarmGrips)
                {
                    pData.Status = GripDrawType.DragImageGrip;
                }

                foreach (var item in GripDataDict)
                {
                    bool bAssigned = false;

                    foreach (GripData data in item.Value.DataArray)
                    {
                        // This adds one drag object for the first marked grip, so an object with
                        // several hot grips still gets a single drag object.
                        if (GripDrawType.DragImageGrip == data.Status)
                        {
                            bAssigned = true;

                            // insert the drag object if at least one grip is selected
                            m_aDrags.Add(
                                new GripDragObjektgriff(item.Key, this)
                            );
                            break;
                        }
                    }

                    // Unlike plain grips, each dragged subentity grip gets its own drag object by
                    // path. The scan of groups stops after the first group in which any drag was
                    // assigned for this entity.
                    foreach (GripDataSubentity subEntData in item.Value.DataSub)
                    {
                        foreach (GripData data in subEntData.SubData)
                        {
                            if (GripDrawType.DragImageGrip == data.Status)
                            {
                                bAssigned = true;

                                // insert the drag object if at least one grip is selected
                                m_aDrags.Add(
                                    new GripDragObjektgriff(data.SubentityPath, this)
                                );
                            }
                        }
                        if (bAssigned) break;
                    }
                }

                using (View view = HelperDevice.ActiveView)
                {
                    foreach (GripDragObjektgriff drag in m_aDrags)
                    {
                        // begin the drag process
                        drag.NotifyDragStarted();

                        // clone the entity before updating them
                        drag.CloneEntity();

                        view.Add(drag);
                    }
                }

                // set our base point, basis for relative movements, and the last point
                Point3d ptValue = pWarmGrips[0].Point;

                BasePoint = ptValue;
                LastPoint = ptValue;
            }
            else
            {
                // there are no grips near the mousepoint to handle
                return false;
            }

            return true;
        }

        /// <summary>
        /// Ends a drag. When bearbeitenOk is true, each drag moves its entity grips to the snapped
        /// point and is notified as ended. Otherwise it is notified as aborted and ptFinal goes
        /// unused. In both cases the preview is erased and the entity's grips are rebuilt from its
        /// current geometry.
        /// </summary>
        public void DragFinal(Point3d ptFinal, bool bearbeitenOk)
        {
            FangeAmGitter(ref ptFinal);

            using (View view = HelperDevice.ActiveView)
            {
                foreach (GripDragObjektgriff drag in m_aDrags)
                {
                    if (bearbeitenOk)
                    {
                        drag.MoveEntityGrips(ptFinal);
                        drag.NotifyDragEnded();
                    }
                    else
                        drag.NotifyDragAborted();

                    view.Erase(drag);
                    // The grips are rebuilt before drag.Uninit, while the drag can still report
                    // its EntityId.
                    EntityShowGrip(drag.EntityId());

                    // free memory
                    drag.Uninit();
                }
            }
            m_aDrags.Clear();

            // The shared and invisible flags are recomputed only after a completed edit.
            if (bearbeitenOk)
                AktualisiereGriffe();

            if (_allWarmGrips != null)
            {
                foreach (GripData pData in _allWarmGrips)
                {
                    pData.Status = GripDrawType.WarmGrip;
                }
            }

            _allWarmGrips = null;
        }

        /// <summary>
        /// Removes an entity's grips from the display and from GripDataDict, if it has any. The
        /// entity is unhighlighted in every case, and GripsDone is signalled only when bFireDone is
        /// set.
        /// </summary>
        protected override void LöscheGriffe(Entity ent, ObjectId id, bool bFireDone)
        {
            GripDataExt pGripData;
            if (GripDataDict.TryGetValue(id, out pGripData))
            {
                ent.SetGripStatus(GripStatus.GripsToBeDeleted);

                foreach (GripData data in pGripData.DataArray)
                {
                    HideGrip(data);
                }
                pGripData.DataArray = null;

                int nSubEntCount = pGripData.DataSub.Count;
                for (int idx = 0; idx < nSubEntCount; idx++)
                {
                    foreach (GripData data in pGripData.DataSub[idx].SubData)
                    {
                        HideGrip(data);
                    }
                }

                GripDataDict.Remove(id);
            }

            ent.Unhighlight();

            if (bFireDone)
            {
                ent.SetGripStatus(GripStatus.GripsDone);
            }
        }

        /// <summary>
        /// Rebuilds the grips of one entity. Old grips are removed first, so the later
        /// GripDataDict.Add does not meet an existing key. Extended grip data is tried first. If
        /// the entity provides none, plain grip points are used, with extra midpoint grips for
        /// polylines. Any exception is logged instead of thrown, so UpdateSelection carries on with
        /// the next entity.
        /// </summary>
        void EntityShowGrip(ObjectId id)
        {
            try
            {
                Entity ent = (Entity)id.GetObject(OpenMode.ForRead, true, true);

                if (null != ent && ent.IsReadEnabled)
                {
                    LöscheGriffe(ent, id, false);

                    GripDataCollection gripDatas = null;

                    // I test sub entity paths first
                    Teigha.DatabaseServices.GripDataCollection subentDatas = new Teigha.DatabaseServices.GripDataCollection();
                    // A true return means the entity supplied full grip data, and each entry is
                    // wrapped with its own grip point.
                    if (ent.GetGripPoints(subentDatas, ActiveViewUnitSize(), GRIPSIZE, ActiveViewDirection(), GetGripPointsFlags.GripPointsOnly))
                    {
                        gripDatas = new GripDataCollection();
                        foreach (Teigha.DatabaseServices.GripData data in subentDatas)
                        {
                            gripDatas.Add(
                                new GripData(id, data, data.GripPoint, this, GriffInfo.GriffTyp.Objektgriff)
                            );
                        }
                    }
                    else
                    {
                        gripDatas = new GripDataCollection();

                        // second test regular entity grips
                        Point3dCollection grips = new Point3dCollection();
                        ent.GetGripPoints(grips, null, null);

                        Point3d ptOld = new Point3d();
                        bool firstGrip = true;

                        // For a Polyline, even entries of the point list are treated as vertices
                        // with Index idx/2. Each odd entry is replaced by a midpoint grip computed
                        // from the previous entry and the next even one. With six points, idx 1
                        // gives a segment between vertices 0 and 1. At idx 5, indexEnd wraps to 0,
                        // giving the segment from vertex 2 back to vertex 0.
                        if (ent is Polyline)
                        {
                            for (int idx = 0; idx < grips.Count; idx++)
                            {
                                Point3d gripPoint = grips[idx];
                                if (0 == idx % 2)
                                {
                                    GripData data = new GripData(id, gripPoint, this, GriffInfo.GriffTyp.Objektgriff);
                                    data.Index = idx / 2;
                                    gripDatas.Add(data);
                                }
                                else
                                {
                                    // indexStart is a vertex number. indexEnd is a list position
                                    // and is halved to a vertex number at the call below.
                                    int indexStart = (idx - 1) / 2;
                                    int indexEnd = (idx + 1) % grips.Count;

                                    Point3d valueEnd = grips[indexEnd];

                                    GripData data = ErzeugeMittelgriff(id, ptOld, valueEnd, indexStart, indexEnd / 2);
                                    gripDatas.Add(data);
                                }

                                ptOld = gripPoint;
                            }
                        }
                        else if (ent is Polyline3d)
                        {

                            for (int idx = 0; idx < grips.Count; idx++)
                            {
                                Point3d gripPoint = grips[idx];
                                GripData data = new GripData(id, gripPoint, this, GriffInfo.GriffTyp.Objektgriff);
                                data.Index = idx;
                                gripDatas.Add(data);
                            }

                            bool bIsClosed = (ent as Polyline3d).Closed;

                            for (int idx = 0; idx < grips.Count; idx++)
                            {
                                Point3d gripPoint = grips[idx];
                                if (!firstGrip)
                                {
                                    GripData data = ErzeugeMittelgriff(id, ptOld, gripPoint, idx - 1, idx);
                                    gripDatas.Add(data);
                                }

                                ptOld = gripPoint;
                                firstGrip = false;
                            }

                            if (bIsClosed)
                            {
                                int endIndex = grips.Count - 1;
                                Point3d gripPointEnd = grips[endIndex];
                                Point3d gripPointOpen = grips[0];
                                GripData data = ErzeugeMittelgriff(id, gripPointEnd, gripPointOpen, endIndex, 0);
                                gripDatas.Add(data);
                            }
                        }
                        else
                        {
                            foreach (Point3d gripPoint in grips)
                            {
                                gripDatas.Add(
                                    new GripData(id, gripPoint, this, GriffInfo.GriffTyp.Objektgriff)
                                );
                            }
                        }
                    }

                    if (null != gripDatas)
                    {
                        GripDataExt pData = new GripDataExt();

                        // Grips that carry a subentity path are grouped by path in DataSub, with
                        // several grips allowed per path. Grips without a path go to DataArray,
                        // which is created on first use.
                        foreach (GripData pRef in gripDatas)
                        {
                            FullSubentityPath path = new FullSubentityPath();

                            if (pRef.EntPath(out path))
                            {
                                // if entity path is supplied, add to entity paths array
                                // Multiple grips can be belongs to one entitypath

                                bool bFound = false;
                                GripDataSubentityCollection subentities = pData.DataSub;
                                for (int idx = 0; idx < subentities.Count; idx++)
                                {
                                    if (subentities[idx].EntPath == path)
                                    {
                                        bFound = true;
                                        subentities[idx].SubData.Add(pRef);
                                        break;
                                    }
                                }
                                if (!bFound)
                                {
                                    GripDataSubentity pNew = new GripDataSubentity();
                                    pNew.EntPath = path;
                                    pNew.SubData.Add(pRef);
                                    pData.DataSub.Add(pNew);
                                }
                            }
                            else
                            {
                                if (null == pData.DataArray)
                                    pData.DataArray = new GripDataCollection();

                                pData.DataArray.Add(pRef);
                            }
                        }

                        GripDataDict.Add(id, pData);

                        foreach (GripData pData2 in gripDatas)
                        {
                            ShowGrip(pData2);
                        }
                    }
                    ent.Dispose();
                }
                else
                {
                    // Reached when the id does not yield an entity open for reading.
                    Fehler.Info("XXX Gripmanager: Beim Daten-Grip-Events für ein Objekt konnte kein entsprechendes Objekt gefunden werden");
                }
            }
            catch (Exception ex)
            {
                Fehler.Info("XXX Gripmanager: Beim Hinzufügen von Daten-Grips ist ein Fehler aufgetreten.", ex, true);
            }
        }

        /// <summary>
        /// Builds a midpoint grip for the segment from ptOld to gripPoint. The grip also carries
        /// both endpoints, their vertex indices, the segment length and its angle measured on a
        /// default-constructed Plane. For example, (0,0,0) to (4,2,0) gives the midpoint (2,1,0)
        /// and a length of about 4.47.
        /// </summary>
        private GripData ErzeugeMittelgriff(ObjectId id, Point3d ptOld, Point3d gripPoint, int indexStart, int indexEnd)
        {
            Point3d ptMid = new Point3d((gripPoint.X + ptOld.X) / 2.0, (gripPoint.Y + ptOld.Y) / 2.0, (gripPoint.Z + ptOld.Z) / 2.0);
            Vector3d v = ptOld.GetVectorTo(gripPoint);

            double rotation = v.AngleOnPlane(new Plane());
            double length = ptOld.DistanceTo(gripPoint);

            return new GripData(id, ptMid, this, GriffInfo.GriffTyp.ObjektgriffMitte, rotation, length, ptOld, gripPoint, indexStart, indexEnd);
        }

        /// <summary>
        /// Rebuilds grips for each given entity, then recomputes the shared flags across all grips
        /// in GripDataDict.
        /// </summary>
        public void UpdateSelection(ObjectIdCollection selected)
        {
            foreach (ObjectId item in selected)
            {
                EntityShowGrip(item);
            }

            AktualisiereGriffe();
        }

        /// <summary>
        /// Finds grips at the same position and keeps only one of each group visible. Grips are
        /// collected in dictionary order. A group is a run of consecutive entries within 1e-6 of
        /// the run's first grip, so coinciding grips separated in the list by a grip elsewhere are
        /// not grouped.
        /// </summary>
        void AktualisiereGriffe()
        {
            // Alle Griffe in einem Array ablegen
            GripDataCollection all_gripdatas = new GripDataCollection();

            foreach (var item in GripDataDict)
            {
                foreach (GripData data in item.Value.DataArray)
                {
                    all_gripdatas.Add(data);
                }
                foreach (GripDataSubentity subEntData in item.Value.DataSub)
                {
                    foreach (GripData data in subEntData.SubData)
                    {
                        all_gripdatas.Add(data);
                    }
                }
            }

            int nGripCount = all_gripdatas.Count;

            for (int idx = 0; idx < nGripCount; idx++)
            {
                GripData pData = all_gripdatas[idx];

                // Each grip is reset first, so a grip with no neighbour at its position ends up
                // visible and unshared.
                pData.Invisible = false;
                pData.Shared = false;

                IntegerCollection aIndices = new IntegerCollection();
                aIndices.Add(idx);

                Point3d basePoint = pData.Point;

                for (int jdx = idx + 1; jdx < nGripCount; jdx++)
                {
                    // The run ends at the first grip that is not at this position.
                    if (!basePoint.IsEqualTo(all_gripdatas[jdx].Point, new Tolerance(1e-6, 1e-6)))
                        break;

                    aIndices.Add(jdx);
                }

                if (aIndices.Count < 2)
                    continue;

                // The visible grip is the first in the run whose Data is null or does not request
                // SkipWhenShared. If none qualifies, the first grip of the run stays visible.
                int nNonInvisibleIndex = 0;
                int nIndicesCount = aIndices.Count;
                for (int jdx = 0; jdx < nIndicesCount; jdx++)
                {
                    GripData gripData = all_gripdatas[aIndices[jdx]];
                    bool bCanSkip = true;
                    if (null != gripData.Data && gripData.Data.SkipWhenShared)
                        bCanSkip = false;

                    if (bCanSkip)
                    {
                        nNonInvisibleIndex = jdx;
                        break;
                    }
                }

                // All grips of the run are marked shared, and all except the chosen one are
                // hidden.
                for (int jdx = 0; jdx < nIndicesCount; jdx++)
                {
                    GripData sharedData = all_gripdatas[aIndices[jdx]];
                    sharedData.Shared = true;
                    sharedData.Invisible = jdx != nNonInvisibleIndex;
                }
            }
        }

        protected override void AktualisiereGriffe(ObjectIdCollection objectIds)
        {
            UpdateSelection(objectIds);
        }

        #region Grip Actions

        /// <summary>
        /// Base-class grip actions mapped to the drag methods. The update and end handlers convert
        /// screen coordinates to world points. The abort handlers pass an origin point that is not
        /// applied, because bearbeitenOk is false.
        /// </summary>
        public override bool VerschiebeAlleStart(int x, int y)
        {
            return MoveAllSelected(x, y);
        }
        public override void VerschiebeAlleUpdate(int x, int y)
        {
            SetValue(GripAux.ToEyeToWorld(HelperDevice, x, y));
        }
        public override void VerschiebeAlleEnde(int x, int y)
        {
            DragFinal(GripAux.ToEyeToWorld(HelperDevice, x, y), true);
        }
        public override void VerschiebeAlleAbbruch()
        {
            DragFinal(new Point3d(), false);
        }

        public override bool BearbeiteGriffStart(int x, int y)
        {
            return OnMouseDown(x, y);
        }
        public override void BearbeiteGriffUpdate(int x, int y)
        {
            SetValue(GripAux.ToEyeToWorld(HelperDevice, x, y));
        }
        public override void BearbeiteGriffEnde(int x, int y)
        {
            DragFinal(GripAux.ToEyeToWorld(HelperDevice, x, y), true);
        }
        public override void BearbeiteGriffEnde(double x, double y, double z)
        {
            DragFinal(new Point3d(x, y, z), true);
        }
        public override void BearbeiteGriffAbbruch()
        {
            DragFinal(new Point3d(), false);
        }

        #endregion

        /// <summary>
        /// When grid snapping is on, X and Y are rounded to the nearest multiple of the grid size
        /// and Z is kept. With size 10, (13,27,5) becomes (10,30,5). Math.Round rounds midpoints to
        /// even, so 15 gives 20 and 25 also gives 20. A grid size of 0 makes the coordinates NaN.
        /// </summary>
        private void FangeAmGitter(ref Point3d ptValue)
        {
            if (Zeichnung.IstGitterFang)
            {
                double dGröße = Zeichnung.GitterFangGröße;

                double dx = Math.Round(ptValue.X / dGröße) * dGröße;
                double dy = Math.Round(ptValue.Y / dGröße) * dGröße;
                double dz = ptValue.Z;

                ptValue = new Point3d(dx, dy, dz);
            }
        }
    }
}
