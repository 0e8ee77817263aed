/*
 * Draws a dashed frame around the extents of each entity that has grips, with a rotation line
 * above it and a fixed set of grips, and runs the dragging of those grips. GripManagerRahmengriffe
 * keeps two maps keyed by ObjectId: the frame drawables in RahmenDict and the grip lists in the
 * inherited GripDataDict. BerechneGriffe fills both maps and LöscheGriffe empties both. A drag
 * begins with BearbeiteGriffStart or VerschiebeAlleStart, continues through any number of update
 * calls, and finishes in DragFinal via an end or abort call; DragFinal moves each entity or leaves
 * it in place and rebuilds its frame and grips. Selektionsrahmen computes the frame geometry, and
 * the manager uses the same helpers to place its grips, so frame and grips line up.
 */
using Sollavex.CAD.EngineDWG.Auswahl;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.Gemeinsam.Logbuch;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;
using Teigha.GraphicsSystem;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;

namespace Sollavex.CAD.EngineDWG.Modus.Griffe
{
    /// <summary>
    /// One Selektionsrahmen and one GripDataExt per entity, both keyed by the entity's ObjectId and
    /// kept in step by BerechneGriffe and LöscheGriffe.
    /// </summary>
    internal class GripManagerRahmengriffe : GripManagerBasis
    {
        // ------------------ Felder public ------------------

        // ------------------ Felder protected ------------------

        // ------------------ Felder private ------------------

        private Dictionary<ObjectId, Selektionsrahmen> _rahmenDict;
        /// <summary>
        /// Margin added on every side of the entity extents before frame and grips are built. A
        /// margin of 2 turns extents (0,0,0)-(10,4,0) into (-2,-2,-2)-(12,6,2); the constructor's 0
        /// makes the frame match the extents exactly.
        /// </summary>
        private int _rahmenAbstand;
        private bool _rahmenAktiv;
        /// <summary>
        /// Drag drawables of the running drag. Both start methods fill this list, every update call
        /// replays it, and DragFinal empties it. Uninit sets it to null and Init does not recreate
        /// it, so no drag method may run after Uninit.
        /// </summary>
        private List<GripDragRahmengriff> _startDragGrips;

        // ------------------ Eigenschaften public ------------------

        public Dictionary<ObjectId, Selektionsrahmen> RahmenDict
        {
            get { return _rahmenDict; }
            private set { _rahmenDict = value; }
        }

        public int RahmenAbstand
        {
            get { return _rahmenAbstand; }
            protected set { _rahmenAbstand = value; }
        }

        public bool RahmenAktiv
        {
            get { return _rahmenAktiv; }
            protected set { _rahmenAktiv = value; }
        }

        // ------------------ Eigenschaften protected ------------------

        // ------------------ Eigenschaften private ------------------

        // ------------------ Konstruktoren public ------------------

        public GripManagerRahmengriffe()
            : base()
        {
            RahmenDict = new Dictionary<ObjectId, Selektionsrahmen>();
            _startDragGrips = new List<GripDragRahmengriff>();
            RahmenAbstand = 0;
            // The selection mode is read once here; a later change of the mode does not update
            // RahmenAktiv.
            RahmenAktiv = (Sollavex.CAD.EngineDWG.Auswahl.Selektion.Selektionsart == Auswahl.Selektion.SelektionsArt.GriffeRahmen);
        }

        // ------------------ Konstruktoren protected ------------------

        // ------------------ Konstruktoren private ------------------

        // ------------------ Methoden public ------------------

        public override void Uninit()
        {
            base.Uninit();
            _startDragGrips = null;
        }

        public override void Init(LayoutHelperDevice pDevice, Teigha.GraphicsSystem.Model gsModule, Database pDb)
        {
            base.Init(pDevice, gsModule, pDb);
        }

        /// <summary>
        /// With bOk true, each entity is moved to ptFinal and notified that the drag ended. With
        /// false, only the abort is signalled and ptFinal is not read. The drawable is erased
        /// before BerechneGriffe rebuilds frame and grips from the entity's current extents, so a
        /// moved entity gets its frame at the new place.
        /// </summary>
        public void DragFinal(Point3d ptFinal, bool bOk)
        {
            using (var activeView = HelperDevice.ActiveView)
            {
                foreach (GripDragRahmengriff drag in _startDragGrips)
                {
                    if (bOk)
                    {
                        // call final implementation
                        drag.MoveEntity(ptFinal);

                        // notify and clean up
                        drag.NotifyDragEnded();
                    }
                    else
                    {
                        drag.NotifyDragAborted();
                    }

                    // close current open entity and update grips
                    activeView.Erase(drag);

                    // This rebuild is what makes frame and grips follow the entity. BerechneGriffe
                    // deletes the old ones itself first.
                    BerechneGriffe(drag.EntityId());

                    // close temp entity
                    drag.Uninit();
                }
            }

            // Emptied so the next start method begins without leftover drawables.
            _startDragGrips.Clear();

            // BearbeiteGriffStart fills _allWarmGrips, but VerschiebeAlleStart does not; after a
            // move-all drag it is null and this reset is skipped.
            if (_allWarmGrips != null)
            {
                foreach (GripData data in _allWarmGrips)
                {
                    data.Status = Teigha.DatabaseServices.GripData.DrawType.WarmGrip;
                }
            }

            // Cleared so a later DragFinal does not touch these grips again.
            _allWarmGrips = null;
        }

        /// <summary>
        /// Removes the grips and the frame recorded for id, each only if present. For an entity
        /// without grips, nothing happens apart from the optional status change. Errors are logged
        /// by Fehler.Info and swallowed. The GripsDone notice sits outside the try, so it is sent
        /// even after a failure.
        /// </summary>
        protected override void LöscheGriffe(Entity ent, ObjectId id, bool bFireDone)
        {
            try
            {
                using (var activeView = HelperDevice.ActiveView)
                {
                    GripDataExt grExt;
                    Selektionsrahmen rahmen;
                    if (GripDataDict.TryGetValue(id, out grExt))
                    {
                        // The entity is told its grips are going away only when it actually had
                        // grips recorded.
                        ent.SetGripStatus(GripStatus.GripsToBeDeleted);

                        foreach (GripData data in grExt.DataArray)
                        {
                            HideGrip(data);
                        }

                        // DataArray is nulled on the removed entry, so any holder of this
                        // GripDataExt afterwards sees null.
                        grExt.DataArray = null;
                        GripDataDict.Remove(id);
                    }
                    if (RahmenDict.TryGetValue(id, out rahmen))
                    {
                        activeView.Erase(rahmen);
                        RahmenDict.Remove(id);
                    }
                }
            }
            catch (Exception ex)
            {
                Fehler.Info(ex, true);
            }

            if (bFireDone)
            {
                ent.SetGripStatus(GripStatus.GripsDone);
            }
        }

        /// <summary>
        /// Builds one entity's frame and grips from its extents, widened by RahmenAbstand. The
        /// steps are: delete the old entries, add the frame, create six regular grips, add the
        /// dynamic-block extras, then store the grip list. Errors are logged. An exception after
        /// the frame is added leaves a frame with no grip entry.
        /// </summary>
        private void BerechneGriffe(ObjectId id)
        {
            try
            {
                using (var ent = (Entity)id.GetObject(OpenMode.ForRead))
                {
                    using (var activeView = HelperDevice.ActiveView)
                    {
                        // Without this delete, the Add calls into RahmenDict and GripDataDict
                        // below would throw for an id that already has entries.
                        LöscheGriffe(ent, id, false);

                        // berechne die Griffe
                        Extents3d ausmasse = default(Extents3d);
                        Objekt.GibAusmasse(ObjektID.Gib(id), ref ausmasse);
                        // The margin is also subtracted from Z, so the frame box grows in all
                        // three directions.
                        Point3d minPunkt = new Point3d(ausmasse.MinPoint.X - RahmenAbstand, ausmasse.MinPoint.Y - RahmenAbstand, ausmasse.MinPoint.Z - RahmenAbstand);
                        Point3d maxPunkt = new Point3d(ausmasse.MaxPoint.X + RahmenAbstand, ausmasse.MaxPoint.Y + RahmenAbstand, ausmasse.MaxPoint.Z + RahmenAbstand);

                        // zeichne Ausmasse
                        Selektionsrahmen rahmen = new Selektionsrahmen(minPunkt, maxPunkt);
                        activeView.Add(rahmen);
                        RahmenDict.Add(id, rahmen);

                        // zeichne Griffe
                        Point3d linieAnfang;
                        Point3d linieEnde;
                        // linieEnde, the top of the rotation line, becomes the last of the six
                        // regular grips.
                        Selektionsrahmen.BerechneRotationsLinie(minPunkt, maxPunkt, out linieAnfang, out linieEnde);
                        Point3dCollection griffPunkte = new Point3dCollection();
                        // Grip 0 sits at the point Punkt.BerechneMittelpunkt returns for the two
                        // corners. VerschiebeAlleStart drags whichever grip is at index 0.
                        griffPunkte.Add(Punkt.BerechneMittelpunkt(Punkt.GibPunkt(minPunkt), Punkt.GibPunkt(maxPunkt)).GibPoint3d());
                        griffPunkte.Add(minPunkt);
                        griffPunkte.Add(maxPunkt);
                        // The two mixed corners take their Z from the max and min corners, so they
                        // lie in the same plane as the min and max corners.
                        griffPunkte.Add(new Point3d(minPunkt.X, maxPunkt.Y, maxPunkt.Z));
                        griffPunkte.Add(new Point3d(maxPunkt.X, minPunkt.Y, minPunkt.Z));
                        griffPunkte.Add(linieEnde);
                        GripDataExt dataExt = new GripDataExt();
                        // The loop index doubles as the grip type. The cast (GriffInfo.GriffTyp)i
                        // ties entries 0 to 5 of griffPunkte to the first six enum values, so
                        // reordering or inserting points changes the type each grip gets.
                        for (int i = 0; i < griffPunkte.Count; i++)
                        {
                            Point3d pt = griffPunkte[i];

                            // save entity, position and grip_point on loop
                            GripData data = new GripData(id, pt, this, (GriffInfo.GriffTyp)i);
                            ShowGrip(data);
                            dataExt.DataArray.Add(data);
                        }

                        // Extra grips exist only for dynamic blocks. They are appended after the
                        // six regular ones, so they never take indices 0 to 5.
                        if (Block.IstBlockDynamisch(ObjektID.Gib(id)))
                        {
                            var eigArr = Block.GibEigenschaftenDynamisch(ObjektID.Gib(id));
                            // The arrow grip needs exactly one dynamic property that lists at
                            // least one allowed value. Zero, or two or more properties, give no
                            // arrow.
                            if (eigArr.Count == 1 && eigArr[0].InhaltErlaubt.Count > 0)
                            {
                                // draw the arrow grip
                                Point3d ptArrow = Selektionsrahmen.BerechneDreieckPosition(minPunkt, maxPunkt);
                                GripData dataArrow = new GriffDreieck(id, ptArrow, this);
                                ShowGrip(dataArrow);
                                dataExt.DataArray.Add(dataArrow);
                            }

                            var funcArr = Block.GibFunktionsNamenDynamisch(ObjektID.Gib(id));
                            // The function grip appears whenever the block has any function name,
                            // independent of the arrow rule.
                            if (funcArr.Count > 0)
                            {
                                // draw the function grip
                                Point3d ptFunc = Selektionsrahmen.BerechneQuadratPosition(minPunkt, maxPunkt);
                                GripData dataFunc = new GriffQuadrat(id, ptFunc, this);
                                ShowGrip(dataFunc);
                                dataExt.DataArray.Add(dataFunc);
                            }
                        }

                        // dictionary save
                        GripDataDict.Add(id, dataExt);
                    }
                }
            }
            catch (Exception ex)
            {
                Fehler.Info(ex, true);
            }
        }

        /// <summary>
        /// Rebuilds the grips of each listed entity. A single try wraps the whole loop, so an
        /// exception on one id skips all remaining ids.
        /// </summary>
        protected override void AktualisiereGriffe(ObjectIdCollection objectIds)
        {
            try
            {
                foreach (ObjectId id in objectIds)
                {
                    using (var ent = (Entity)id.GetObject(OpenMode.ForRead))
                    {
                        LöscheGriffe(ent, id, false);

                        // After LöscheGriffe the entry is normally gone. It survives only when
                        // deletion failed inside its catch, and skipping BerechneGriffe then
                        // avoids a duplicate-key Add.
                        if (!GripDataDict.ContainsKey(id))
                        {
                            BerechneGriffe(id);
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
        /// Starts dragging from the grip under the mouse. Returns false when no grip lies at x, y
        /// or when no grip ends up hot. Otherwise every hot grip except triangle grips becomes
        /// DragImageGrip, a drag drawable is created for each grip in that state, and BasePoint and
        /// LastPoint are set to the located grip's point.
        /// </summary>
        public override bool BearbeiteGriffStart(int x, int y)
        {
            // just to make sure no hovering stuff is still here...
            EndHover();

            GripDataCollection grips = new GripDataCollection();
            LocateGripsAt(x, y, ref grips);

            if (grips.Count > 0)
            {
                // Glück des Tüchtigen, es gibt nur einen, der genau auf der Mausposition liegt.
                // this means there is a good chance for a grip here :-)
                bool bAlloff = true;
                // Looks through every grip of every entity for one that is already hot. The two
                // breaks stop the scan at the first one found.
                foreach (KeyValuePair<ObjectId, GripDataExt> pair in GripDataDict)
                {
                    foreach (GripData data in pair.Value.DataArray)
                    {
                        if (Teigha.DatabaseServices.GripData.DrawType.HotGrip == data.Status)
                        {
                            bAlloff = false;
                            break;
                        }
                    }

                    if (!bAlloff)
                    {
                        break;
                    }
                }
                
                // setting the status to warm must be only done when the hover is not used
                if (bAlloff)
                {
                    // Only when no grip is hot yet does the first located grip become hot. If
                    // another grip is already hot, the located grip keeps its status, and the
                    // grips that are already hot are the ones dragged.
                    grips[0].Status = Teigha.DatabaseServices.GripData.DrawType.HotGrip;
                }

                _allWarmGrips = new GripDataCollection();
                // Despite the name, _allWarmGrips holds the grips that are hot at this moment.
                // DragFinal later sets these back to WarmGrip.
                LocateGripsByStatus(Teigha.DatabaseServices.GripData.DrawType.HotGrip, ref _allWarmGrips);
                if (_allWarmGrips.Count == 0)
                {
                    return false;
                }

                // change all hot grips to hot transition
                foreach (GripData data in _allWarmGrips)
                {
                    // Triangle grips stay hot, so the loop below creates no drag drawable for
                    // them.
                    if (data.Typ != GriffInfo.GriffTyp.Dreieck)
                    {
                        data.Status = Teigha.DatabaseServices.GripData.DrawType.DragImageGrip;
                    }
                }

                foreach (KeyValuePair<ObjectId, GripDataExt> pair in GripDataDict)
                {
                    foreach (GripData data in pair.Value.DataArray)
                    {
                        // One drag drawable is added per grip in this state, for that grip's
                        // owning entity. Its start point is the one GripAux.ToEyeToWorld returns
                        // for x, y.
                        if (Teigha.DatabaseServices.GripData.DrawType.DragImageGrip == data.Status)
                        {
                            _startDragGrips.Add(new GripDragRahmengriff(pair.Key, this, GripAux.ToEyeToWorld(HelperDevice, x, y)));
                        }
                    }
                }

                using (var activeView = HelperDevice.ActiveView)
                {
                    // add every drawable to the view and notify the drag start
                    foreach (GripDragRahmengriff drag in _startDragGrips)
                    {
                        // For each drawable the order is: notify the start, clone the entity, then
                        // add the drawable to the view.
                        drag.NotifyDragStarted();
                        drag.CloneEntity();
                        activeView.Add(drag);
                    }
                }

                // The base point is the located grip's position, not the mouse position.
                BasePoint = grips[0].Point;
                LastPoint = BasePoint;
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds every drawable's clone at the point GripAux.ToEyeToWorld gives for x, y, and
        /// records that point in LastPoint. Move-all drags use this same method.
        /// </summary>
        public override void BearbeiteGriffUpdate(int x, int y)
        {
            Point3d ptNew = GripAux.ToEyeToWorld(HelperDevice, x, y);

            // update all drawables with the new position
            foreach (GripDragRahmengriff drag in _startDragGrips)
            {
                drag.CloneEntity(ptNew);
            }

            LastPoint = ptNew;
        }

        public override void BearbeiteGriffEnde(int x, int y)
        {
            DragFinal(GripAux.ToEyeToWorld(HelperDevice, x, y), true);
        }

        /// <summary>
        /// Ends the drag at a given world point, with no conversion from screen coordinates.
        /// </summary>
        public override void BearbeiteGriffEnde(double x, double y, double z)
        {
            DragFinal(new Point3d(x, y, z), true); 
        }

        public override void BearbeiteGriffAbbruch()
        {
            // DragFinal does not read the point when bOk is false.
            DragFinal(new Point3d(), false);
        }

        /// <summary>
        /// Starts moving every entity that has grips, whichever grip lies under the mouse. Each
        /// entity's grip at index 0, the centre grip from BerechneGriffe, is marked DragImageGrip,
        /// and one drawable is created per entity. Unlike BearbeiteGriffStart, BasePoint is the
        /// mouse's world point, and _allWarmGrips is not set. Returns true only if at least one
        /// drawable was created.
        /// </summary>
        public override bool VerschiebeAlleStart(int x, int y)
        {
            EndHover();

            bool ret = false;

            foreach (var pair in GripDataDict)
            {
                if (pair.Value.DataArray.Count > 0)
                {
                    pair.Value.DataArray[0].Status = Teigha.DatabaseServices.GripData.DrawType.DragImageGrip;
                    _startDragGrips.Add(new GripDragRahmengriff(pair.Key, this, GripAux.ToEyeToWorld(HelperDevice, x, y)));
                }
            }

            using (var activeView = HelperDevice.ActiveView)
            {
                // add every drawable to the view and notify the drag start
                foreach (GripDragRahmengriff drag in _startDragGrips)
                {
                    drag.NotifyDragStarted();
                    drag.CloneEntity();
                    activeView.Add(drag);
                }
            }

            if (_startDragGrips.Count > 0)
            {
                BasePoint = GripAux.ToEyeToWorld(HelperDevice, x, y);
                LastPoint = BasePoint;

                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// The grip-drag methods act only on _startDragGrips, not on how it was filled, so move-all
        /// can reuse them unchanged.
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

        // ------------------ Methoden protected ------------------

        // ------------------ Methoden private ------------------

    }

    /// <summary>
    /// Transient drawable for one entity's frame: a dashed polygon through the four corners, plus
    /// the rotation line above the top edge. Its static helpers also give the manager its grip
    /// positions.
    /// </summary>
    internal class Selektionsrahmen : DrawableImp
    {
        // ------------------ Felder public ------------------

        // ------------------ Felder protected ------------------

        // ------------------ Felder private ------------------

        private readonly Point3dCollection _linienPunkte;
        /// <summary>
        /// Line type scale read by SubSetAttributes. It is 1 after the corner constructor and is
        /// recomputed on every SubViewportDraw.
        /// </summary>
        private double _linienTypMaßstab;
 
        // ------------------ Eigenschaften public ------------------

        public Point3d BasePoint
        {
            // For the corner constructor this is linieAnfang; for the parameterless one it is the
            // origin.
            get { return _linienPunkte[0]; }
        }

        // ------------------ Eigenschaften protected ------------------

        // ------------------ Eigenschaften private ------------------

        // ------------------ Konstruktoren public ------------------

        public Selektionsrahmen()
            : base()
        {
            // The parameterless constructor leaves six zero points and a scale of 0. The corner
            // constructor builds seven points.
            _linienPunkte = new Point3dCollection();
            _linienPunkte.Add(new Point3d());
            _linienPunkte.Add(new Point3d());
            _linienPunkte.Add(new Point3d());
            _linienPunkte.Add(new Point3d());
            _linienPunkte.Add(new Point3d());
            _linienPunkte.Add(new Point3d());
        }

        /// <summary>
        /// Point order: rotation start on the top edge, max corner, (maxX,minY), min corner,
        /// (minX,maxY), back to the rotation start, then up to linieEnde. The mixed corners take
        /// their Z from the min and max corners, the same way BerechneGriffe places its corner
        /// grips.
        /// </summary>
        public Selektionsrahmen(Point3d minPunkt, Point3d maxPunkt)
            : base()
        {
            // Line
            Point3d linieAnfang;
            Point3d linieEnde;
            BerechneRotationsLinie(minPunkt, maxPunkt, out linieAnfang, out linieEnde);

            _linienTypMaßstab = 1;

            _linienPunkte = new Point3dCollection();
            _linienPunkte.Add(linieAnfang);
            _linienPunkte.Add(maxPunkt);
            _linienPunkte.Add(new Point3d(maxPunkt.X, minPunkt.Y, minPunkt.Z));
            _linienPunkte.Add(minPunkt);
            _linienPunkte.Add(new Point3d(minPunkt.X, maxPunkt.Y, maxPunkt.Z));
            _linienPunkte.Add(linieAnfang);
            _linienPunkte.Add(linieEnde);
        }

        // ------------------ Konstruktoren protected ------------------

        // ------------------ Konstruktoren private ------------------

        // ------------------ Methoden public ------------------

        public static void BerechneRotationsLinie(Point3d minPunkt, Point3d maxPunkt, out Point3d linieAnfang, out Point3d linieEnde)
        {
            // Half the larger of width and height. With width 10 and height 4 this gives 5, so the
            // line reaches 5 units above the top edge. Both ends get Z 0 whatever the corners' Z.
            double abstand = Math.Max((maxPunkt.X - minPunkt.X) / 2.0, (maxPunkt.Y - minPunkt.Y) / 2.0);
            double x = Punkt.BerechneMittelpunkt(Punkt.GibPunkt(minPunkt), Punkt.GibPunkt(maxPunkt)).X;
            double y = maxPunkt.Y;

            linieAnfang = new Point3d(x, y, 0);
            linieEnde = new Point3d(x, y + abstand, 0);
        }

        public static Point3d BerechneDreieckPosition(Point3d minPunkt, Point3d maxPunkt)
        {
            // Half the width to the right of the frame: with min X 0 and max X 10, x is 15, at the
            // top edge's Y and the max Z.
            double x = maxPunkt.X + ((maxPunkt.X - minPunkt.X) / 2.0);
            return new Point3d(x, maxPunkt.Y, maxPunkt.Z);
        }

        public static Point3d BerechneQuadratPosition(Point3d minPunkt, Point3d maxPunkt)
        {
            double x = maxPunkt.X + ((maxPunkt.X - minPunkt.X) / 2.0);
            // Same x as the triangle, one third of the height below the top. For Y from 0 to 6, y
            // is 4, which puts the square below the arrow grip.
            double y = maxPunkt.Y - ((maxPunkt.Y - minPunkt.Y) / 3.0);
            return new Point3d(x, y, maxPunkt.Z);
        }

        // ------------------ Methoden protected ------------------

        protected override int SubSetAttributes(DrawableTraits traits)
        {
            // Traits are set only when they are SubEntityTraits; any other traits are left
            // untouched.
            SubEntityTraits subEntTraits = traits as SubEntityTraits;
            if (subEntTraits != null)
            {
                subEntTraits.TrueColor = new EntityColor(ColorMethod.ByAci, (short)5);
                // The line type is produced through LinienTyp.Erzeuge on every attribute pass. Its
                // scale is whatever the last draw computed.
                subEntTraits.LineType = Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.LinienTyp.Erzeuge(Metas.Tools.LinienTypenString(Metas.Tools.LinienTypen.Strich), Metas.Tools.LinienTypenString(Metas.Tools.LinienTypen.Punkt), 0.5, 3).GibObjectID();
                subEntTraits.LineTypeScale = _linienTypMaßstab;
            }

            return (int)AttributesFlags.DrawableNone;
        }

        protected override void SubViewportDraw(ViewportDraw vd)
        {
            using (var viewport = vd.Viewport)
            {
                vd.SubEntityTraits.FillType = FillType.FillNever;
                vd.SubEntityTraits.Thickness = 0.5;
                vd.Geometry.Polygon(_linienPunkte);

                // Computed after drawing, so it takes effect on the next attribute pass. With 2
                // pixels per unit the scale is 10 / 2 = 5; with 20 pixels it is 0.5. The dash
                // pattern therefore keeps about the same size on screen at any zoom.
                _linienTypMaßstab = 10.0 / viewport.GetNumPixelsInUnitSquare(_linienPunkte[0]).X;
            }
        }

        /// <summary>
        /// Replaces polygon point 2, which the corner constructor sets to (maxX,minY,minZ). The
        /// change shows on the next redraw.
        /// </summary>
        public void SetValue(Point3d pt)
        {
            _linienPunkte[2] = pt;
        }

        // ------------------ Methoden private ------------------
    }

    /// <summary>
    /// Typed GripData list over CollectionBase. The indexer casts on read, so anything put into
    /// List must be a GripData.
    /// </summary>
    internal class GripDataCollection : System.Collections.CollectionBase
    {
        public GripData this[int index]
        {
            get { return ((GripData)List[index]); }
            set { List[index] = value; }
        }

        public void Add(GripData grData)
        {
            List.Add(grData);
        }
    }

    /// <summary>
    /// All grips of one entity as stored in GripDataDict: a flat list in DataArray and subentity
    /// groups in DataSub. Both start empty, not null.
    /// </summary>
    internal class GripDataExt
    {
        private GripDataCollection _dataArray;
        private GripDataSubentityCollection _dataSub;

        public GripDataCollection DataArray
        {
            get { return _dataArray; }
            set { _dataArray = value; }
        }
        
        public GripDataSubentityCollection DataSub
        {
            get { return _dataSub; }
            set { _dataSub = value; }
        }
        
        public GripDataExt()
        {
            DataArray = new GripDataCollection();
            DataSub = new GripDataSubentityCollection();
        }
    }

    /// <summary>
    /// Pairs a full subentity path with the grips that belong to it.
    /// </summary>
    internal class GripDataSubentity
    {
        private FullSubentityPath _entPath;
        private GripDataCollection _subData;

        public GripDataSubentity()
        {
            EntPath = new FullSubentityPath();
            SubData = new GripDataCollection();
        }

        public FullSubentityPath EntPath
        {
            get { return _entPath; }
            set { _entPath = value; }
        }

        public GripDataCollection SubData
        {
            get { return _subData; }
            set { _subData = value; }
        }
    }

    /// <summary>
    /// Typed list of GripDataSubentity; the indexer casts on read.
    /// </summary>
    internal class GripDataSubentityCollection : System.Collections.CollectionBase
    {
        public GripDataSubentity this[int index]
        {
            get { return ((GripDataSubentity)List[index]); }
            set { List[index] = value; }
        }

        public void Add(GripDataSubentity grData)
        {
            List.Add(grData);
        }
    }

    /// <summary>
    /// Typed list of GripDragObjektgriff; the indexer casts on read.
    /// </summary>
    internal class GripDragObjektgriffCollection : System.Collections.CollectionBase
    {
        public GripDragObjektgriff this[int index]
        {
            get { return ((GripDragObjektgriff)List[index]); }
            set { List[index] = value; }
        }

        public void Add(GripDragObjektgriff grData)
        {
            List.Add(grData);
        }
    }
    
    /// <summary>
    /// Base for drawables that live only in the view: not persistent, and reporting a null
    /// ObjectId. Returning false from SubWorldDraw makes the graphics system call SubViewportDraw,
    /// which is where Selektionsrahmen draws.
    /// </summary>
    internal class DrawableImp : Drawable
    {
        public override bool IsPersistent
        {
            get { return false; }
        }

        public override ObjectId Id
        {
            get { return new ObjectId(); }
        }

        protected override void SubViewportDraw(ViewportDraw vd) { }

        protected override int SubSetAttributes(DrawableTraits traits)
        {
            return 0;
        }

        protected override int SubViewportDrawLogicalFlags(ViewportDraw vd)
        {
            return 0;
        }

        protected override bool SubWorldDraw(WorldDraw wd)
        {
            return false;
        }
    }
}
