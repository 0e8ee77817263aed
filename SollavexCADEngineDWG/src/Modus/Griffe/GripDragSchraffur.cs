/*
 * Shows a live preview while an entity's grips are dragged, and then writes the final transform to
 * the database entity. The constructor stores the entity id as a one-element subentity path, along
 * with the start point and the size of the entity's extents. On each drag update,
 * CloneEntity(Point3d) clones the original again and transforms only that clone, which
 * SubWorldDraw and SubViewportDraw then render. MoveEntity builds the same matrix and applies it
 * to the stored entity inside a transaction. Both choose the transform from the grip indices that
 * the grip manager marks as drag-image grips. The Notify methods set the drag status on the stored
 * entity.
 */
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Ereignis;
using System;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;

namespace Sollavex.CAD.EngineDWG.Modus.Griffe
{
    /// <summary>
    /// Entwurfobjekt für das Ziehen an Griffen einer Schraffur.
    /// Das Objekt wird geclont und transformiert
    /// </summary>
    class GripDragSchraffur : DrawableImp
    {



        /// <summary>
        /// Full subentity path
        /// </summary>
        FullSubentityPath idPath;

        /// <summary>
        /// This drag object's proxy entity.
        /// This is the entity that will be cloned in the constructor from the
        /// entity being hosted.
        /// Here the original input entity is cloned and later made to become a dragging proxy
        /// or just a ordinary drawing.
        /// </summary>
        Entity m_pEntity;

        /// <summary>
        /// The original starting point
        /// </summary>
        Point3d m_startPoint;

        /// <summary>
        /// The previous starting point
        /// </summary>
        Point3d m_prevPoint;
      

        /// <summary>
        /// Extents of the source object, filled in by the constructor; the rotation case uses their
        /// midpoint as its centre.
        /// </summary>
        private Extents3d extents;

        /// <summary>
        /// Width, height and depth of the extents (max minus min), stored as a point; the scaling
        /// cases divide by these values.
        /// </summary>
        private Point3d size;





        /// <summary>
        /// Stays null when the default constructor is used or when null is passed in, and
        /// CloneEntity then creates no clone, so nothing is drawn.
        /// </summary>
        private readonly GripManagerBasis pGripManager;


        /// <summary>
        /// With no grip manager, CloneEntity never sets a clone, so SubSetAttributes reports this
        /// drawable as invisible.
        /// </summary>
        public GripDragSchraffur()
        {
           
            pGripManager = null;
        }

        public GripDragSchraffur(ObjectId id, GripManagerBasis pGripManager, Point3d startPunkt)
        {
          
            // Store our associated full subentity path for later use.
            ObjectId[] IDs = new ObjectId[1];
            IDs[0] = id;
            // The path holds only the given id, so EntityId always returns that id.
            idPath = new FullSubentityPath(IDs, SubentityId.Null);

            // The field is readonly and is only assigned here, so a null argument leaves it null.
            if (pGripManager != null)
            {
                this.pGripManager = pGripManager;
            }
            // Both points start at the grip's pick point, and every later matrix is measured from
            // m_startPoint.
            m_startPoint= startPunkt;
            m_prevPoint = startPunkt;
            Elemente.Objekt.GibAusmasse(ObjektID.Gib(id), ref extents);
            // Example: extents from (0,0,0) to (10,5,0) give size (10,5,0).
            size = new Point3d(extents.MaxPoint.X - extents.MinPoint.X, extents.MaxPoint.Y - extents.MinPoint.Y, extents.MaxPoint.Z - extents.MinPoint.Z);
           

        }


        /// <summary>
        /// Releases the clone; after this the preview draws nothing until CloneEntity is called
        /// again.
        /// </summary>
        public void Uninit()
        {
            if (m_pEntity != null)
            {
                m_pEntity.Dispose();
                m_pEntity = null;
            }
        }

        protected override int SubSetAttributes(DrawableTraits traits)
        {
            // Without a clone the drawable is reported invisible, so the graphics system skips it.
            if (null == m_pEntity)
                return (int)AttributesFlags.kDrawableIsInvisible;
            // The clone sets its own traits first, and then filling is switched off for subentity
            // traits so the preview is drawn without fill.
            int result = m_pEntity.SetAttributes(traits);

            if (traits is SubEntityTraits)
            {
                (traits as SubEntityTraits).FillType = FillType.kFillNever;

                return result;
            }
            // For traits that are not SubEntityTraits, the clone's result is dropped and no
            // drawable flags are returned.
            return (int)AttributesFlags.kDrawableNone;
        }



        // Our drag clone entity participates in the draw chain.

        protected override bool SubWorldDraw(WorldDraw pWorldDraw)
        {
            // With no clone this returns true, so there is nothing to draw; otherwise the result
            // comes from the clone's own WorldDraw.
            return (null == m_pEntity || m_pEntity.WorldDraw(pWorldDraw));
        }

        protected override void SubViewportDraw(ViewportDraw vd)
        {
            if (null != m_pEntity)
                m_pEntity.ViewportDraw(vd);
        }

        // Convenience functions to answer quick queries about the input entity

        public ObjectId EntityId()
        {
            // The path was built from a single id, so the last element is the entity itself.
            ObjectId[] idL = idPath.GetObjectIds();

            return idL[idL.Length - 1];
        }

        /// <summary>
        /// Disposes any earlier clone first, so repeated drag updates do not pile up copies.
        /// </summary>
        public void CloneEntity()
        {
            if (m_pEntity != null)
            {
                m_pEntity.Dispose();
            }
            m_pEntity = null;

            using (DBObject obj = EntityId().GetObject(OpenMode.ForRead))
            {
                Entity ent = obj as Entity;
                // Nothing is cloned unless a grip manager is present.
                if (ent != null && pGripManager != null)
                {
                    // Actually clone the entity for dragging, but only if the flag says it wants to be cloned for dragging.
                    if (ent.CloneMeForDragging)
                    {
                        m_pEntity = (Entity)ent.Clone();
                    }

                    // If the entity does not want to be cloned for dragging, a new Circle takes
                    // its properties instead, and undo recording is disabled on it.
                    if (null == m_pEntity)
                    {
                        m_pEntity = new Circle();
                        m_pEntity.DisableUndoRecording(true);
                        m_pEntity.SetPropertiesFrom(ent);
                    }
                }
            }
        }

            /// <summary>
            /// Reads the grip data stored for the entity, either the subentity data or the whole
            /// entity's array. It returns true if any grip carries Data, and it puts the positions
            /// of grips whose status is kDragImageGrip into gripPoints. Example: statuses [other,
            /// drag, drag] give gripPoints {1, 2}. When the dictionary is empty, gripPoints is null
            /// and the result is false.
            /// </summary>
            private bool CheckSubentityPath(out Teigha.Geometry.IntegerCollection gripPoints)
            {

                //Überprüfe ob teile der Selktion noch im Griffe Dickt vorhanden sind. Wenn nein, dann soll der Griffe nicht angezeigt werden
                bool griffeunvollständig = false;

                if (pGripManager.GripDataDict.Count > 0 )
                {
                    GripDataCollection gripDataCollection;
                    // Whether the subentity lookup or the whole-entity array is used depends on
                    // HasSubents.
                    if (HasSubents())
                    {
                        gripDataCollection = pGripManager.GetSubentGripData(pGripManager.GripDataDict[EntityId()], idPath).SubData;
                    }
                    else
                    {
                        gripDataCollection = pGripManager.GripDataDict[EntityId()].DataArray;
                    }

                    gripPoints = new IntegerCollection();

                    int i = 0;
                    foreach (GripData gripData in gripDataCollection)
                    {
                        // See whether or not to highlight this grip point
                        if (gripData.Data != null)
                        {
                            griffeunvollständig = true;
                        }
                        if (gripData.Status == Teigha.DatabaseServices.GripData.DrawType.kDragImageGrip)
                            gripPoints.Add(i);
                        i++;
                    }
                }
                else
                {
                    gripPoints = null;
                }
                return griffeunvollständig;
            }
        /// <summary>
        /// True only when the path's subentity id has a non-zero index pointer and a non-zero type.
        /// </summary>
        private bool HasSubents()
        {
            return idPath.SubentId.IndexPtr != IntPtr.Zero && idPath.SubentId.Type != 0x00;
        }

        /// <summary>
        /// Returns the stored path through the out parameter and reports whether it addresses a
        /// subentity.
        /// </summary>
        private bool ExplodeSelectedPointObjectPreview(out FullSubentityPath path)
        {
            // Store path in an out param and return value is if
            // it's to a subentity.
            //
            path = idPath;
            return HasSubents();
        }
    










        /// <summary>
        /// The original is cloned again before each transform, so the matrix, which is always
        /// measured from m_startPoint, is applied to an untransformed copy and does not add up
        /// across updates.
        /// </summary>
        public void CloneEntity(Point3d ptMoveAt)
        {
            CloneEntity();

            if (null != m_pEntity)
            {
                try
                {
                    if (!m_pEntity.IsAProxy)
                    {
                        IntegerCollection gripPoints;
                        CheckSubentityPath(out gripPoints);

                        Matrix3d mat;
                        // Index 0 among the dragged grips means the whole entity is moved.
                        // Otherwise the first dragged index is cast to GriffInfo.GriffTyp to
                        // choose the kind of transform.
                        if (gripPoints.Contains(0))
                        {
                            mat = BerechneLetztePosition(ptMoveAt, GriffInfo.GriffTyp.VerschiebenMitte);
                        }
                        else
                        {
                            mat = BerechneLetztePosition(ptMoveAt, (GriffInfo.GriffTyp)gripPoints[0]);
                        }

                        // Perform our visible transformation, only the clone is transformed.
                        m_pEntity.TransformBy(mat);
                        // Only the clone is transformed. Afterwards the model is told about the
                        // change, or, if there is no model, the helper device is invalidated so
                        // the view is redrawn.
                        m_pEntity.SetGripStatus(GripStatus.kGripsToBeDeleted);
                        if (pGripManager.Model != null)
                        {
                            pGripManager.Model.OnModified(this, null);
                        }
                        else
                        {
                            pGripManager.HelperDevice.Invalidate();
                        }

                    }
                }
                catch (Exception) { }
                // Exceptions from the steps above are swallowed, and the previous point is still
                // updated whenever a clone exists.
                m_prevPoint = ptMoveAt;
            }
        }




        /// <summary>
        /// Uses the same grip-to-transform choice as CloneEntity(Point3d), but applies the matrix
        /// to the stored database entity instead of to the preview clone.
        /// </summary>
        public void MoveEntity(Point3d ptMoveAt)
        {
            IntegerCollection gripPoints;
            CheckSubentityPath(out gripPoints);


            Matrix3d mat;
            if (gripPoints.Contains(0))
            {
                mat = BerechneLetztePosition(ptMoveAt, GriffInfo.GriffTyp.VerschiebenMitte);
            }
            else
            {
                mat = BerechneLetztePosition(ptMoveAt, (GriffInfo.GriffTyp)gripPoints[0]);
            }


            TransformOriginalEntity(mat);
        }

        /// <summary>
        /// Builds the matrix from the total displacement between m_startPoint and ptMoveAt. Grip
        /// types without a case of their own get the identity matrix.
        /// </summary>
        private Matrix3d BerechneLetztePosition(Point3d ptMoveAt, GriffInfo.GriffTyp typ)
        {
            // Compute the transform ourselves.  This is done by displacing
            // from the starting position by the required amount.
            Vector3d displacement = ptMoveAt - m_startPoint;
            switch (typ)
            {
                case GriffInfo.GriffTyp.VerschiebenMitte:
                    return Matrix3d.Displacement(displacement);
                case GriffInfo.GriffTyp.SkalierenUntenLinks:
                    // Scales about the point offset from the start point by the whole size in
                    // every axis, using the larger of the X and Y factors. Example: size (10,5),
                    // displacement (2,-1) gives 0.8 and 1.2, so 1.2 is used. A factor of zero or
                    // less is replaced by 1.
                    Point3d pointuntenlinks = new Point3d(m_startPoint.X + size.X, m_startPoint.Y + size.Y, m_startPoint.Z + size.Z);
                    double faktorX1 = (size.X - displacement.X) / size.X;
                    double faktorY1 = (size.Y - displacement.Y) / size.Y;
                    double skalar1 = (faktorX1 > faktorY1) ? faktorX1 : faktorY1;
                    if(skalar1<=0)
                    {
                        skalar1 = 1;
                    }
                    return Matrix3d.Scaling(skalar1, pointuntenlinks);
                case GriffInfo.GriffTyp.SkalierenObenRechts:
                    // Works like the case above, but the displacement is added and the base point
                    // lies the whole size below the start point.
                    Point3d pointobenrechts = new Point3d(m_startPoint.X - size.X, m_startPoint.Y - size.Y, m_startPoint.Z - size.Z);
                    double faktorX2 = (size.X + displacement.X) / size.X;
                    double faktorY2 = (size.Y + displacement.Y) / size.Y;
                    double skalar2 = (faktorX2 > faktorY2) ? faktorX2 : faktorY2;
                    if (skalar2 <= 0)
                    {
                        skalar2 = 1;
                    }
                    return Matrix3d.Scaling(skalar2, pointobenrechts);
                    
                case GriffInfo.GriffTyp.SkalierenObenLinks:
                    // Mixed corner: the X factor subtracts the displacement and the Y factor adds
                    // it. The base point's Z is set to 0.
                    Point3d pointobenlinks = new Point3d(m_startPoint.X + size.X, m_startPoint.Y - size.Y, 0);
                    double faktorX3 = (size.X - displacement.X) / size.X;
                    double faktorY3 = (size.Y + displacement.Y) / size.Y;
                    double skalar3 = (faktorX3 > faktorY3) ? faktorX3 : faktorY3;
                    if (skalar3 <= 0)
                    {
                        skalar3 = 1;
                    }
                    return Matrix3d.Scaling(skalar3, pointobenlinks);
                case GriffInfo.GriffTyp.SkalierenUntenRechts:
                    // This is the mirror of the previous case: the X factor adds the displacement,
                    // the Y factor subtracts it, and Z is again set to 0.
                    Point3d pointuntenrechts = new Point3d(m_startPoint.X - size.X, m_startPoint.Y + size.Y, 0);
                    double faktorX4 = (size.X + displacement.X) / size.X;
                    double faktorY4 = (size.Y - displacement.Y) / size.Y;
                    double skalar4 = (faktorX4 > faktorY4) ? faktorX4 : faktorY4;
                    if (skalar4 <= 0)
                    {
                        skalar4 = 1;
                    }
                    return Matrix3d.Scaling(skalar4, pointuntenrechts);
                    
                case GriffInfo.GriffTyp.RotierenMitte:
                    // Rotates about the midpoint of the extents by an angle measured from the +Y
                    // direction, not from the start point. Example: a cursor straight to the right
                    // of the centre gives vtd1 = (1,0,0), so the angle is -π/2, a clockwise
                    // quarter turn about Z.
                    Point3d center = Sollavex.CAD.EngineDWG.Elemente.Punkt.BerechneMittelpunkt(Punkt.GibPunkt(extents.MinPoint), Punkt.GibPunkt(extents.MaxPoint)).GibPoint3d();

                    Vector3d vtd1 = ptMoveAt - center;
                    double winkel = (vtd1.X > 0) ? -vtd1.GetAngleTo(Vector3d.YAxis) : Vector3d.YAxis.GetAngleTo(vtd1);
                return Matrix3d.Rotation(winkel, Vector3d.ZAxis, center);
                case GriffInfo.GriffTyp.Dreieck:

                    break;
                case GriffInfo.GriffTyp.Quadrat:
                    break;
                default:
                    break;
            }

            return Matrix3d.Identity;
        }

        private void TransformOriginalEntity(Matrix3d mat)
        {
            //open the original entity for write
            //transactions table

            using (var tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    using (var ent = tr.GetObject(EntityId(), OpenMode.ForWrite) as Entity)
                    {
                        // The transaction is committed only for a writable entity that is not a
                        // proxy. In every other case it is disposed without a commit.
                        if (ent != null && !ent.IsAProxy && ent.IsWriteEnabled)
                        {
                            ent.TransformBy(mat);
                            tr.Commit();
                        }
                    }


                }
                catch (System.Exception ex)
                {
                    // Any failure is logged and the transaction is aborted, so the entity is left
                    // as it was.
                    Sollavex.Gemeinsam.Logbuch.Fehler.Info("Fehler bei der Bearbeitung", ex, true);
                    tr.Abort();
                }
            }
        }

        // These notify methods tell the hosted input entity that it is
        // being affected by a grip point editing operation.

        public void NotifyDragStarted()
        {
            // This participates in the protocol for dragging.
            using (DBObject obj = EntityId().GetObject(OpenMode.ForRead))
            {
                // Opening for read is enough here; only the entity's drag status is set, here to
                // the start value.
                if (obj is Entity)
                {
                    (obj as Entity).SetDragStatus(DragStatus.kDragStart);
                }
            }
        }

        public void NotifyDragEnded()
        {
            // This participates in the protocol for dragging.
            using (DBObject obj = EntityId().GetObject(OpenMode.ForRead))
            {
                // Marks the drag as ended on the stored entity.
                if (obj is Entity)
                {
                    (obj as Entity).SetDragStatus(DragStatus.kDragEnd);
                }
            }
        }

        public void NotifyDragAborted()
        {
            // This participates in the protocol for dragging.
            using (DBObject obj = EntityId().GetObject(OpenMode.ForRead))
            {
                // Marks the drag as aborted on the stored entity.
                if (obj is Entity)
                {
                    (obj as Entity).SetDragStatus(DragStatus.kDragAbort);
                }
            }
        }
    }

}
