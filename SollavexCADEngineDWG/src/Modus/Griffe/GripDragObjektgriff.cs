/*
 * Drives grip dragging for one entity, or one subentity of it, in two phases. While the cursor
 * moves, a clone of the entity is re-created and its grips are moved, so the clone draws as a live
 * preview through the drawable overrides. When the drag is applied, the same offset is used to
 * move grips on the real entity, opened for write. The grips to move come from the grip manager's
 * GripDataDict: grips marked as drag-image grips are moved, and grips carrying data switch to the
 * AppData-based move calls. The Notify methods pass drag start, end and abort to the entity, and
 * end and abort also clear the preview elements.
 */
using System;
using System.Collections.Generic;
using Sollavex.CAD.EngineDWG.Modus.Vorschau;
using Sollavex.Gemeinsam.Logbuch;
using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;
using Teigha.Geometry;
using Teigha.GraphicsSystem;
using Teigha.Runtime;


namespace Sollavex.CAD.EngineDWG.Modus.Griffe
{
    internal class GripDragObjektgriff : DrawableImp
    {
        /// <summary>
        /// Path to the dragged object. Its last object id is the entity itself, and a non-null
        /// subentity id limits the drag to that subentity's grips.
        /// </summary>
        private FullSubentityPath m_entPath;
        /// <summary>
        /// Preview copy drawn in place of the entity; while it is null the drawable reports itself
        /// invisible. It is disposed here, by Uninit or by the next CloneEntity.
        /// </summary>
        private Entity m_clonedEnt;
        /// <summary>
        /// Supplies the base point, grip data, view unit size and direction, and the model or
        /// device to redraw. It is null after the parameterless constructor, in which case
        /// CloneEntity makes no clone.
        /// </summary>
        private readonly GripManagerObjektgriffe m_gripManager;


        public GripDragObjektgriff()
        {
            m_gripManager = null;
        }


        public void Uninit()
        {
            if (m_clonedEnt != null)
                m_clonedEnt.Dispose();

            m_clonedEnt = null;
        }


        public GripDragObjektgriff(ObjectId id, GripManagerObjektgriffe pGripManager)
        {
            ObjectId[] ids = new ObjectId[1];
            ids[0] = id;
            // A path with a null subentity id makes IsSubEntPath false, so the whole entity's
            // grips are used.
            m_entPath = new FullSubentityPath(ids, SubentityId.Null);

            m_gripManager = pGripManager;
        }


        public GripDragObjektgriff(FullSubentityPath entPath, GripManagerObjektgriffe pGripManager)
        {
            m_entPath = entPath;
            m_gripManager = pGripManager;
        }


        /// <summary>
        /// Attributes come from the clone. For entity traits, fill is switched off and the clone's
        /// flags are returned; any other trait type yields DrawableNone.
        /// </summary>
        protected override int SubSetAttributes(DrawableTraits traits)
        {
            if (null == m_clonedEnt)
                return AttributesFlags.DrawableIsInvisible.GetHashCode();

            int retVal = m_clonedEnt.SetAttributes(traits);

            SubEntityTraits entTraits = traits as SubEntityTraits;

            if(entTraits != null)
            {
                entTraits.FillType = FillType.kFillNever;
                return retVal;
            }

            return AttributesFlags.DrawableNone.GetHashCode();
        }


        protected override bool SubWorldDraw(WorldDraw pWorldDraw)
        {
            if(null != m_clonedEnt)
                return m_clonedEnt.WorldDraw(pWorldDraw);

            return true;
        }


        protected override void SubViewportDraw(ViewportDraw vd)
        {
            if(null != m_clonedEnt)
                m_clonedEnt.ViewportDraw(vd);
        }



        /// <summary>
        /// The entity is the last id in the path, so for a nested path this is the innermost
        /// object.
        /// </summary>
        public ObjectId EntityId()
        {
            ObjectId[] ids = m_entPath.GetObjectIds();

            return ids[ids.Length - 1];
        }



        public void CloneEntity()
        {
            if (m_clonedEnt != null)
                m_clonedEnt.Dispose();

            m_clonedEnt = null;

            // Opened for read even if erased or on a locked layer. The opened object is disposed
            // in finally, while the clone stays.
            var handle = EntityId().GetObject(OpenMode.ForRead, true, true);

            try
            {
                if (handle is Entity && m_gripManager != null)
                {
                    var ent = (Entity)handle;

                    // An entity that does not allow cloning for dragging, or whose Clone gives
                    // null, is shown instead as a circle. The circle takes the original's
                    // properties, has color index 9 and has undo recording off.
                    if (ent.CloneMeForDragging)
                        m_clonedEnt = (Entity)ent.Clone();

                    //Fallback circle :
                    if (null == m_clonedEnt)
                    {
                        m_clonedEnt = new Circle();
                        m_clonedEnt.DisableUndoRecording(true);
                        m_clonedEnt.SetPropertiesFrom(ent);
                        m_clonedEnt.ColorIndex = 9;
                    }
                }
            }
            finally
            {
                if (handle != null)
                    handle.Dispose();
            }
        }

        public void CloneEntity(Point3d ptMoveTo)
        {
            // A fresh clone is made on every call, so each move starts from the original entity's
            // geometry and offsets never accumulate.
            CloneEntity();

            // no object to move ...
            if (m_clonedEnt == null)
                return;

            // Any exception thrown while moving the clone's grips is caught and dropped, leaving
            // the clone as it stands.
            try
            {
                if (!m_clonedEnt.IsAProxy)
                {
                    IntegerCollection gripIndices;
                    bool hasSubentGrips = GetGripsToBeMoved(out gripIndices);

                    // Offset from the grip base point; for example, base (10,0,0) and target
                    // (15,5,0) give (5,5,0).
                    Vector3d vect = ptMoveTo - m_gripManager.BasePoint;

                    vorschauManager.ZeichneEntityVorschauElemente(
                        new Sollavex.CAD.EngineDWG.Elemente.Punkt(m_gripManager.BasePoint.X, m_gripManager.BasePoint.Y, m_gripManager.BasePoint.Z),
                        new Sollavex.CAD.EngineDWG.Elemente.Punkt(ptMoveTo.X, ptMoveTo.Y, ptMoveTo.Z));

                    // Grips with data are moved through AppData pointers. These are read from the
                    // clone's own freshly queried grip list, matched by position to the stored
                    // dragged-grip indices.
                    if (hasSubentGrips)
                    {
                        Teigha.DatabaseServices.GripDataCollection subGrips = new Teigha.DatabaseServices.GripDataCollection();

                        if (IsSubEntPath())
                            m_clonedEnt.GetGripPointsAtSubentityPath(m_entPath, subGrips, m_gripManager.ActiveViewUnitSize(), m_gripManager.GRIPSIZE, m_gripManager.ActiveViewDirection(), GetGripPointsFlags.kGripPointsOnly);
                        else
                            m_clonedEnt.GetGripPoints(subGrips, m_gripManager.ActiveViewUnitSize(), m_gripManager.GRIPSIZE, m_gripManager.ActiveViewDirection(), GetGripPointsFlags.kGripPointsOnly);

                        // Indices beyond the clone's grip count are skipped, so trailing entries
                        // of the array stay as zero pointers.
                        IntPtr[] appData = new IntPtr[(uint)gripIndices.Count];
                        int i = 0;

                        foreach (int index in gripIndices)
                        {
                            if (index < subGrips.Count)
                                appData[i++] = subGrips[index].AppData;
                        }

                        if (IsSubEntPath())
                        {
                            FullSubentityPath[] path = new FullSubentityPath[1];
                            path[0] = m_entPath;

                            m_clonedEnt.MoveGripPointsAtSubentityPaths(
                                path, appData, vect,
                                MoveGripPointsFlags.kOriginalEntity);

                            m_clonedEnt.SetSubentityGripStatus(GripStatus.kGripsToBeDeleted, m_entPath);
                        }
                        else
                        {
                            m_clonedEnt.MoveGripPointsAt(appData, vect, MoveGripPointsFlags.kStretchAsRubberBand);
                            m_clonedEnt.SetGripStatus(GripStatus.kGripsToBeDeleted);
                        }
                    }
                    else
                    {
                        // On the index path, a single dragged midpoint grip (ObjektgriffMitte) is
                        // replaced by its two end grips, so both ends move together. On a Polyline
                        // the end indices are doubled; for example, Punkt1Index 3 and Punkt2Index
                        // 4 become grips 6 and 8.
                        if (gripIndices.Count == 1)
                        {
                            GripDataCollection gripData = IsSubEntPath() ?
                                m_gripManager.GetSubentGripData(
                                    m_gripManager.GripDataDict[EntityId()], m_entPath).SubData
                                :
                                m_gripManager.GripDataDict[EntityId()].DataArray;

                            int gripIndex = gripIndices[0];

                            if (gripData[gripIndex].Typ == GriffInfo.GriffTyp.ObjektgriffMitte)
                            {
                                GripData controlGrip = gripData[gripIndex];

                                if (m_clonedEnt is Teigha.DatabaseServices.Polyline)
                                    gripIndices = new IntegerCollection(new int[2] { controlGrip.Punkt1Index * 2,
                                                                                      controlGrip.Punkt2Index * 2});
                                else
                                    gripIndices = new IntegerCollection(new int[2] { controlGrip.Punkt1Index,
                                                                                      controlGrip.Punkt2Index});
                            }
                        }

                        m_clonedEnt.MoveGripPointsAt(gripIndices, vect);
                        // The clone's grips are marked for deletion once moved.
                        m_clonedEnt.SetGripStatus(GripStatus.kGripsToBeDeleted);
                    }

                    // The redraw goes through the model's modified event when a model is set;
                    // otherwise the helper device is invalidated.
                    if (m_gripManager.Model != null)
                        m_gripManager.Model.OnModified(this, null);
                    else
                        m_gripManager.HelperDevice.Invalidate();

                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Resolved from the CADengineService singleton on every access.
        /// </summary>
        private VorschauManager vorschauManager { get { return CADengineService.GibSingleton().VorschauManager; } }

        /// <summary>
        /// Applies the drag to the real entity. Unlike the preview, AppData pointers here come from
        /// the stored grip data in GripDataDict, not from a re-query.
        /// </summary>
        public void MoveEntityGrips(Point3d ptMoveTo)
        {
            IntegerCollection gripIndices;
            bool hasSubentGrips = GetGripsToBeMoved(out gripIndices);
            Vector3d vect = ptMoveTo - m_gripManager.BasePoint;

            try
            {
                DBObject handle = EntityId().GetObject(OpenMode.ForWrite);
                try
                {
                    if ((handle is Entity) && !handle.IsAProxy)
                    {
                        Entity ent = handle as Entity;

                        GripDataCollection gripData = IsSubEntPath() ?
                            m_gripManager.GetSubentGripData(
                                m_gripManager.GripDataDict[EntityId()], m_entPath).SubData
                            :
                            m_gripManager.GripDataDict[EntityId()].DataArray;

                        if (hasSubentGrips)
                        {
                            // As in the preview, indices beyond the stored grip count are skipped,
                            // leaving zero pointers at the end.
                            IntPtr[] data = new IntPtr[(uint)gripIndices.Count];
                            int i = 0;

                            foreach (int index in gripIndices)
                            {
                                if (index < gripData.Count)
                                    data[i++] = gripData[index].Data.AppData;
                            }

                            if (IsSubEntPath())
                            {
                                FullSubentityPath[] path = new FullSubentityPath[1];
                                path[0] = m_entPath;

                                ent.MoveGripPointsAtSubentityPaths(
                                    path, data, vect,
                                    MoveGripPointsFlags.kOriginalEntity);
                            }
                            else
                            {
                                ent.MoveGripPointsAt(data, vect, MoveGripPointsFlags.kStretchAsRubberBand);
                            }
                        }
                        else
                        {
                            // Same midpoint-to-endpoints substitution as in CloneEntity(Point3d),
                            // including the doubling for Polyline.
                            if (gripIndices.Count == 1)
                            {
                                int gripIndex = gripIndices[0];

                                if (gripData[gripIndex].Typ == GriffInfo.GriffTyp.ObjektgriffMitte)
                                {
                                    GripData controlGrip = gripData[gripIndex];

                                    if (ent is Teigha.DatabaseServices.Polyline)
                                        gripIndices = new IntegerCollection(new int[2] { controlGrip.Punkt1Index * 2,
                                                                                          controlGrip.Punkt2Index * 2});
                                    else
                                        gripIndices = new IntegerCollection(new int[2] { controlGrip.Punkt1Index,
                                                                                          controlGrip.Punkt2Index});
                                }
                            }
                            ent.MoveGripPointsAt(gripIndices, vect);

                            // RecordGraphicsModified is called on this index path only.
                            ent.RecordGraphicsModified(true);
                        }
                    }
                }
                finally
                {
                    if (handle != null)
                        handle.Dispose();
                }
            }
            catch (KeyNotFoundException)
            {
                // A missing GripDataDict entry for the entity ends up here and is logged with the
                // entity id. Any other failure is logged with the exception text and id.
                Fehler.Info(Sollavex.CAD.EngineDWG.Properties.Resources.AC_CreateAndMoveGrips_Ohnegrip1 + EntityId());
            }
            catch (System.Exception ex)
            {
                Fehler.Info(ex.ToString() + " " + EntityId());
            }
        }



        /// <summary>
        /// The drag status goes to the entity opened for read, even if it is erased or on a locked
        /// layer. Start draws no preview itself.
        /// </summary>
        public void NotifyDragStarted()
        {
            DBObject handle = EntityId().GetObject(OpenMode.ForRead, true, true);
            try
            {
                if(handle is Entity)
                       ((Entity)handle).SetDragStatus(DragStatus.kDragStart);
            }
            finally
            {
                if(handle != null)
                    handle.Dispose();
            }
        }



        public void NotifyDragEnded()
        {
            DBObject handle = EntityId().GetObject(OpenMode.ForRead, true, true);
            try
            {
                if(handle is Entity)
                {
                    ((Entity)handle).SetDragStatus(DragStatus.kDragEnd);

                    // Clears the preview elements drawn by ZeichneEntityVorschauElemente during
                    // CloneEntity(Point3d).
                    vorschauManager.LöscheEntityVorschauElemente();
                }
            }
            finally
            {
                if(handle != null)
                    handle.Dispose();
            }
        }



        public void NotifyDragAborted()
        {
            DBObject handle = EntityId().GetObject(OpenMode.ForRead, true, true);
            try
            {
                if (handle is Entity)
                {
                    ((Entity)handle).SetDragStatus(DragStatus.kDragAbort);

                    // Abort clears the preview the same way as a normal end.
                    vorschauManager.LöscheEntityVorschauElemente();
                }
            }
            finally
            {
                if (handle != null)
                    handle.Dispose();
            }
        }


// Interne Hilfs-Funktionen --------------------------------------------------------------------------------

        private bool GetGripsToBeMoved(out IntegerCollection gripIndices)
        {
            // A grip counts as dragged when its status is kDragImageGrip, and its position in the
            // collection is stored as the index. Any grip with non-null Data makes the result
            // true, even one that is not dragged. With no entry for the entity, gripIndices is
            // null and the result is false.
            bool hasSubentGrips = false;
            Dictionary<ObjectId, GripDataExt> gripData = m_gripManager.GripDataDict;

            if(m_gripManager.GripDataDict.Count > 0 && gripData.ContainsKey(EntityId()))
            {
                GripDataCollection griffDaten = IsSubEntPath() ?
                    m_gripManager.GetSubentGripData(m_gripManager.GripDataDict[EntityId()], m_entPath).SubData
                    :
                    m_gripManager.GripDataDict[EntityId()].DataArray;

                gripIndices = new IntegerCollection();

                int i = 0;
                foreach (GripData thisGrip in griffDaten)
                {
                    if (thisGrip.Data != null)
                        hasSubentGrips = true;

                    if (thisGrip.Status == Teigha.DatabaseServices.GripData.DrawType.kDragImageGrip)
                        gripIndices.Add(i);

                    i++;
                }
            }
            else
                gripIndices = null;

            return hasSubentGrips;
        }


        private bool IsSubEntPath()
        {
            bool retVal = false;

            IntPtr zeroPtr = new IntPtr();

            // The path is treated as a subentity path only when the index pointer is non-zero and
            // the subentity type is not Null.
            if (m_entPath.SubentId.IndexPtr != zeroPtr && (int)m_entPath.SubentId.Type != (int)SubentityType.Null)
                retVal = true;

            return retVal;
        }


        private bool subentpath(out FullSubentityPath subentpath)
        {
            // Returns the stored path and reports whether it names a subentity.
            subentpath = m_entPath;
            return IsSubEntPath();
        }
    }
}
