/*
 * Manages grips for selected entities by drawing a selection frame around each entity's extents
 * plus one middle grip. Grip entries live in GripDataDict and frames live in RahmenDict, both
 * keyed by ObjectId. A drag starts with BearbeiteGriffStart or VerschiebeAlleStart, which fill
 * _draggedRahmenGrips with drag objects that clone the entity. The
 * BearbeiteGriffUpdate/VerschiebeAlleUpdate calls reposition those clones. The matching end or
 * abort call goes through DragFinal, which moves or discards the entities, rebuilds their frames
 * and grips, and empties the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsSystem;

using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.Gemeinsam.Logbuch;

using DrawType = Teigha.DatabaseServices.GripData.DrawType;

namespace Sollavex.CAD.EngineDWG.Modus.Griffe
{
    internal class GripManagerSchraffur : GripManagerBasis
    {
        /// <summary>
        /// Margin added on every side of the extents when the frame is built; it is 0 after
        /// construction, so the frame matches the extents exactly.
        /// </summary>
        int Aussenabstand { get; set; }
        /// <summary>
        /// ID -> Rahmen
        /// </summary>
        public Dictionary<ObjectId, SelektionsrahmenSchraffur> RahmenDict { get; private set; }

        /// <summary>
        /// Drag objects for the current drag; filled by the start methods and emptied only by
        /// DragFinal.
        /// </summary>
        List<GripDragRahmengriff> _draggedRahmenGrips;

        public GripManagerSchraffur()
            : base()
        {
            this._draggedRahmenGrips = new List<GripDragRahmengriff>();

            RahmenDict = new Dictionary<ObjectId, SelektionsrahmenSchraffur>();

            Aussenabstand = 0;
        }

        public override void Uninit()
        {
            base.Uninit();
        }

        public override void Init(LayoutHelperDevice pDevice, Model gsModule, Database pDb)
        {
            base.Init(pDevice, gsModule, pDb);
        }

        /// <summary>
        /// For each dragged entity it either moves it to ptFinal and notifies the end, or notifies
        /// an abort. It then erases the preview and rebuilds the frame and middle grip so they fit
        /// the entity's extents after the move. The grips collected as hot at drag start are reset
        /// to warm afterwards.
        /// </summary>
        public void DragFinal(Point3d ptFinal, bool bOk)
        {
            using (Teigha.GraphicsSystem.View viewAcadActive = HelperDevice.ActiveView)
            {
                foreach (GripDragRahmengriff grip in _draggedRahmenGrips)
                {
                    if (bOk)
                    {
                        grip.MoveEntity(ptFinal);
                        grip.NotifyDragEnded();
                    }
                    else
                    {
                        grip.NotifyDragAborted();
                    }

                    // Erase the grip display object
                    viewAcadActive.Erase(grip);
                    AktualisiereRahmenGriff(grip.EntityId());
                    grip.Uninit();
                }
            }

            _draggedRahmenGrips.Clear();

            // Griffstati setzen auf kalt

            if (_allWarmGrips != null)
            {
                foreach (GripData grip in _allWarmGrips)
                {
                    grip.Status = DrawType.WarmGrip;
                }
            }
            _allWarmGrips = null;
        }

        /// <summary>
        /// Removes the entity's grip entry and frame if present. Errors are logged through
        /// Fehler.Info instead of propagating, but the GripsDone status is still set when bFireDone
        /// is true.
        /// </summary>
        protected override void LöscheGriffe(Entity ent, ObjectId id, bool bFireDone)
        {
            try
            {
                using (Teigha.GraphicsSystem.View viewAcad = HelperDevice.ActiveView)
                {
                    GripDataExt gripDataExt;
                    if (GripDataDict.TryGetValue(id, out gripDataExt))
                    {
                        ent.SetGripStatus(GripStatus.GripsToBeDeleted);
                        foreach (GripData gripData in gripDataExt.DataArray)
                            HideGrip(gripData);
                        gripDataExt.DataArray = null;
                        GripDataDict.Remove(id);
                    }

                    SelektionsrahmenSchraffur rahmen;
                    if (RahmenDict.TryGetValue(id, out rahmen))
                    {
                        viewAcad.Erase(rahmen);
                        RahmenDict.Remove(id);
                    }
                }
            }
            catch (Exception ex)
            {
                Fehler.Info(ex, true);
            }

            if (bFireDone)
                ent.SetGripStatus(GripStatus.GripsDone);
        }

        /// <summary>
        /// Calls LöscheGriffe first so the later Dictionary.Add calls do not throw on an id that is
        /// already registered. The frame corners are the extents pushed out by Aussenabstand.
        /// Example: extents (0,0,0)-(10,4,0) with margin 1 give (-1,-1,-1)-(11,5,1).
        /// </summary>
        private void AktualisiereRahmenGriff(ObjectId id)
        {
            try
            {
                using (Entity ent = (Entity)id.GetObject(OpenMode.ForRead))
                {
                    using (Teigha.GraphicsSystem.View viewAcad = HelperDevice.ActiveView)
                    {
                        LöscheGriffe(ent, id, false);

                        Extents3d entskton = new Extents3d();
                        Objekt.GibAusmasse(ObjektID.Gib(id), ref entskton);

                        // Rahmen anzeigen
                        Point3d p1 = new Point3d(entskton.MinPoint.X - Aussenabstand, entskton.MinPoint.Y - Aussenabstand, entskton.MinPoint.Z - Aussenabstand);
                        Point3d p2 = new Point3d(entskton.MaxPoint.X + Aussenabstand, entskton.MaxPoint.Y + Aussenabstand, entskton.MaxPoint.Z + Aussenabstand);
                        SelektionsrahmenSchraffur rahmen = new SelektionsrahmenSchraffur(p1, p2);
                        viewAcad.Add(rahmen);
                        RahmenDict.Add(id, rahmen);

                        // Mitte
                        GripDataExt gripDataExt = new GripDataExt();
                        // The single middle grip is placed at the point computed from the two
                        // frame corners; it is the only grip this manager creates per entity.
                        Point3d mid = Punkt.BerechneMittelpunkt(Punkt.GibPunkt(p1), Punkt.GibPunkt(p2)).GibPoint3d();
                        GripData pMiddleGrip = new GripData(id, mid, this, GriffInfo.GriffTyp.VerschiebenMitte);
                        ShowGrip(pMiddleGrip);
                        gripDataExt.DataArray.Add(pMiddleGrip);
                        GripDataDict.Add(id, gripDataExt);
                    }
                }
            }
            catch (Exception ex)
            {
                Fehler.Info(ex, true);
            }
        }

        /// <summary>
        /// Because one try wraps the whole loop, an exception on one id skips the remaining ids.
        /// The rebuild runs only if no grip entry is left after deletion.
        /// </summary>
        protected override void AktualisiereGriffe(ObjectIdCollection objectIds)
        {
            try
            {
                foreach (ObjectId id in objectIds)
                {
                    using (Entity ent = (Entity)id.GetObject(OpenMode.ForRead))
                    {
                        LöscheGriffe(ent, id, false);
                        if (!GripDataDict.ContainsKey(id))
                        {
                            AktualisiereRahmenGriff(id);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Fehler.Info(ex, true);
            }
        }

        /// <summary>
        /// Returns false when no grip lies under the pixel or no grip ends up hot. Despite its
        /// name, bIsAlreadyHot stays true only when no grip is hot yet, and in that case the first
        /// grip found becomes hot. Every hot grip except a triangle grip is switched to
        /// DragImageGrip. Each entity owning such a grip gets a drag object anchored at the
        /// cursor's world point, so triangle grips stay hot but are not dragged.
        /// </summary>
        public override bool BearbeiteGriffStart(int x, int y)
        {
            EndHover();

            GripDataCollection selGripDataColl = new GripDataCollection();
            LocateGripsAt(x, y, ref selGripDataColl);
            if (selGripDataColl.Count > 0)
            {
                // hot grip gem. Aufgabenstellung
                // Wer hot ist, bleibt hot

                bool bIsAlreadyHot = true;
                foreach (KeyValuePair<ObjectId, GripDataExt> kvp in GripDataDict)
                {
                    foreach (GripData d in kvp.Value.DataArray)
                    {
                        if (DrawType.HotGrip == d.Status)
                        {
                            bIsAlreadyHot = false;
                            break;
                        }
                    }

                    if (!bIsAlreadyHot)
                        break;
                }

                if (bIsAlreadyHot)
                {
                    selGripDataColl[0].Status = DrawType.HotGrip;
                }

                // all warm grip (the hot one below)
                _allWarmGrips = new GripDataCollection();
                LocateGripsByStatus(DrawType.HotGrip, ref _allWarmGrips);
                if (_allWarmGrips.Count == 0)
                    return false; // should have at least one grip warm

                foreach (GripData d in _allWarmGrips)
                {
                    if (d.Typ != GriffInfo.GriffTyp.Dreieck)
                        d.Status = DrawType.DragImageGrip;
                }

                foreach (KeyValuePair<ObjectId, GripDataExt> kvp in GripDataDict)
                    foreach (GripData d in kvp.Value.DataArray)
                        if (DrawType.DragImageGrip == d.Status)
                            _draggedRahmenGrips.Add(new GripDragRahmengriff(kvp.Key, this, GripAux.ToEyeToWorld(HelperDevice, x, y)));

                using (Teigha.GraphicsSystem.View viewAcadActive = HelperDevice.ActiveView)
                {
                    foreach (GripDragRahmengriff grip in _draggedRahmenGrips)
                    {
                        grip.NotifyDragStarted();
                        grip.CloneEntity();
                        viewAcadActive.Add(grip);
                    }
                }

                // The drag measures from the picked grip's point, not from the cursor position.
                BasePoint = selGripDataColl[0].Point;
                LastPoint = BasePoint;
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Moves each clone to the cursor's world position and records it as LastPoint.
        /// </summary>
        public override void BearbeiteGriffUpdate(int x, int y)
        {
            Point3d currentPoint = GripAux.ToEyeToWorld(HelperDevice, x, y);

            foreach (GripDragRahmengriff grip in _draggedRahmenGrips)
                grip.CloneEntity(currentPoint);

            LastPoint = currentPoint;
        }

        public override void BearbeiteGriffEnde(int x, int y)
        {
            DragFinal(GripAux.ToEyeToWorld(HelperDevice, x, y), true);
        }

        public override void BearbeiteGriffEnde(double x, double y, double z)
        {
            Point3d p = new Point3d(x, y, z);
            DragFinal(p, true);
        }

        /// <summary>
        /// The point is ignored because DragFinal with bOk false only aborts.
        /// </summary>
        public override void BearbeiteGriffAbbruch()
        {
            DragFinal(new Point3d(0, 0, 0), false);
        }

        /// <summary>
        /// Drags every entity that has at least one grip by marking its first grip as
        /// DragImageGrip. Unlike BearbeiteGriffStart it does not fill _allWarmGrips. It returns
        /// true only if at least one drag object was created, with BasePoint set at the cursor
        /// rather than at a grip.
        /// </summary>
        public override bool VerschiebeAlleStart(int x, int y)
        {
            EndHover();

            bool bSuccess = false;

            // Alle Rahmen aktiv setzen
            foreach (KeyValuePair<ObjectId, GripDataExt> kvp in GripDataDict)
            {
                if (0 < kvp.Value.DataArray.Count)
                {
                    kvp.Value.DataArray[0].Status = DrawType.DragImageGrip;
                    _draggedRahmenGrips.Add(new GripDragRahmengriff(kvp.Key, this, GripAux.ToEyeToWorld(HelperDevice, x, y)));
                }
            }

            using (Teigha.GraphicsSystem.View viewAcadActive = HelperDevice.ActiveView)
            {
                foreach (GripDragRahmengriff grip in _draggedRahmenGrips)
                {
                    grip.NotifyDragStarted();
                    grip.CloneEntity();
                    viewAcadActive.Add(grip);
                }
            }

            if (0 < _draggedRahmenGrips.Count)
            {
                BasePoint = GripAux.ToEyeToWorld(HelperDevice, x, y);
                LastPoint = BasePoint;

                bSuccess = true;
            }

            return bSuccess;
        }
        /// <summary>
        /// The move-all drag reuses the single-grip update, end and abort paths, since both work on
        /// _draggedRahmenGrips.
        /// </summary>
        public override void VerschiebeAlleUpdate(int x, int y)
        {
            BearbeiteGriffUpdate(x, y);
        }

        public override void VerschiebeAlleEnde(int x, int y)
        {
            BearbeiteGriffEnde(x, y);
        }

        public override void VerschiebeAlleAbbruch()
        {
            BearbeiteGriffAbbruch();
        }
    }
}
