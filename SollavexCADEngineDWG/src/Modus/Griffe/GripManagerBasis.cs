/*
 * Keeps the grips of selected drawing entities, finds which grips lie under a cursor position in
 * device pixels, and switches them between warm and hover display states. Init wires in the helper
 * device, graphics model and database, and copies the grip size, object limit and colours from the
 * host application settings. GripDataDict, keyed by entity ObjectId, is the shared store that
 * every lookup walks, including the per-subentity grip lists. Subclasses fill that store through
 * the abstract update and delete hooks and carry out moving and editing. Uninit releases the
 * references; Init can be called again afterwards because it recreates the collections when they
 * are null.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Sollavex.CAD.EngineDWG.Auswahl;
using Sollavex.CAD.EngineDWG.Elemente;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Teigha.GraphicsSystem;
using Math = System.Math;

namespace Sollavex.CAD.EngineDWG.Modus.Griffe
{
    internal abstract class GripManagerBasis
    {
        /// <summary>
        /// Start at the origin in the constructor; only this class and subclasses can change them.
        /// </summary>
        [CompilerGenerated]
	    public Point3d BasePoint { get; protected set; }

        [CompilerGenerated]
	    public Point3d LastPoint { get; protected set; }

        /// <summary>
        /// Grip size in device pixels, used both as the half-width of the hit box around a grip and
        /// as the pixel length in ActiveViewUnitSize.
        /// </summary>
        [CompilerGenerated]
	    public int GRIPSIZE { get; private set; }

        [CompilerGenerated]
	    public int GRIPOBJLIMIT { get; private set; }

        [CompilerGenerated]
	    public EntityColor GRIPCOLOR { get; private set; }

        [CompilerGenerated]
	    public EntityColor GRIPHOVER { get; private set; }

        [CompilerGenerated]
	    public EntityColor GRIPHOT { get; private set; }

        [CompilerGenerated]
        public Model Model { get; private set; }

        [CompilerGenerated]
	    public LayoutHelperDevice HelperDevice { get; private set; }

        /// <summary>
        /// Grip data per entity; each value holds the entity's own grips in DataArray and grips per
        /// subentity in DataSub.
        /// </summary>
        [CompilerGenerated]
	    internal Dictionary<ObjectId, GripDataExt> GripDataDict { get; private set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
	    protected GripManagerBasis()
        {
            _hoverGripsColl = new GripDataCollection();
            BasePoint = Point3d.Origin;
            LastPoint = Point3d.Origin;
            GripDataDict = new Dictionary<ObjectId, GripDataExt>();
        }

        /// <summary>
        /// Sets the collections to null, so EndHover and the grip lookups need a fresh Init before
        /// they are used again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Uninit()
        {
            HelperDevice = null;
            Model = null;
            _hoverGripsColl = null;
            _database = null;
            GripDataDict = null;
        }

        /// <summary>
        /// The grip settings are read once here, so later changes to the host settings only take
        /// effect on the next Init.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
	    public virtual void Init(LayoutHelperDevice pDevice, Model gsModule, Database pDb)
        {
            HelperDevice = pDevice;
            Model = gsModule;
            _database = pDb;

            if (_hoverGripsColl == null)
                _hoverGripsColl = new GripDataCollection();

            if (GripDataDict == null)
                GripDataDict = new Dictionary<ObjectId, GripDataExt>();

            HostApplicationServices hostApplicationServices = HostApplicationServices.Current;
            GRIPSIZE = hostApplicationServices.GRIPSIZE;
            GRIPOBJLIMIT = hostApplicationServices.GRIPOBJLIMIT;

            // The host settings are colour indices, so each colour is built with the ByAci method.
            GRIPCOLOR = new EntityColor(ColorMethod.ByAci, hostApplicationServices.GRIPCOLOR);
            GRIPHOVER = new EntityColor(ColorMethod.ByAci, hostApplicationServices.GRIPHOVER);
            GRIPHOT = new EntityColor(ColorMethod.ByAci, hostApplicationServices.GRIPHOT);
        }

	    protected abstract void AktualisiereGriffe(ObjectIdCollection objectIds);

        [MethodImpl(MethodImplOptions.NoInlining)]
	    public bool HebeGriffeHervorAnPosition(int x, int y)
        {
            return StartHover(x, y);
        }

        /// <summary>
        /// Converts the ids to an ObjectIdCollection and hands them to the subclass implementation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
	    public void AktualisiereGriffe(List<ObjektID> objekte)
        {
            ObjectIdCollection ids = ObjektID.Konvertiere(objekte);
            AktualisiereGriffe(ids);
        }

        protected abstract void LöscheGriffe(Entity ent, ObjectId id, bool bFireDone);

        /// <summary>
        /// Deletes the grips of each object in turn, always with bFireDone set to true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
	    public void LöscheGriffe(List<ObjektID> objekte)
        {
            foreach (var objektID in objekte)
            {
                LöscheGriffe(objektID);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
	    public void LöscheGriffe(ObjektID objektID)
        {
            LöscheGriffe(objektID.GibObjectID(), true);
        }

        /// <summary>
        /// Opens the entity read-only, skipping erased objects but allowing locked layers, and
        /// disposes it once the subclass hook returns, so the hook must not keep the Entity.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
	    public void LöscheGriffe(ObjectId id, bool bFireDone)
        {
            using (Entity ent = (Entity)id.GetObject(OpenMode.ForRead, false, true))
            {
                LöscheGriffe(ent, id, bFireDone);
            }
        }        

        /// <summary>
        /// Passing false for bFindGripPoint skips the hit test, so the 0, 0 coordinates are ignored
        /// and every grip, subentity grips included, is listed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual List<GriffInfo> GibGriffInfosAlle()
        {
            List<GriffInfo> griffInfoListe = new List<GriffInfo>();

            GripDataCollection griffDatenAlle = new GripDataCollection();
            LocateGripsAt(0, 0, ref griffDatenAlle, false);

            if (griffDatenAlle.Count > 0)
            {
                foreach (GripData pg in griffDatenAlle)
                {
                    griffInfoListe.Add(new GriffInfo(ObjektID.Gib(pg.EntityId), pg.Typ, Punkt.GibPunkt(pg.Point)));
                }
            }

            return griffInfoListe;
        }

        /// <summary>
        /// Only the entity's DataArray grips are listed, not its subentity grips; an object that
        /// has no entry gives an empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual List<GriffInfo> GibGriffInfos(ObjektID objektID)
        {
            List<GriffInfo> griffInfoListe = new List<GriffInfo>();

            if (GripDataDict.ContainsKey(objektID.GibObjectID()))
            {
                foreach (GripData pg in GripDataDict[objektID.GibObjectID()].DataArray)
                {
                    griffInfoListe.Add(new GriffInfo(ObjektID.Gib(pg.EntityId), pg.Typ, Punkt.GibPunkt(pg.Point)));
                }
            }

            return griffInfoListe;
        }

        /// <summary>
        /// Unlike the other two lookups, this one also copies each grip's index, angle, length and
        /// the two neighbouring points with their indexes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual List<GriffInfo> GibGriffInfos(int x, int y)
        {
            List<GriffInfo> griffInfoListe = new List<GriffInfo>();

            GripDataCollection griffDatenAnCursorPos = new GripDataCollection();
            LocateGripsAt(x, y, ref griffDatenAnCursorPos);

            if (griffDatenAnCursorPos.Count > 0)
            {
                foreach (GripData pg in griffDatenAnCursorPos)
                {
                    griffInfoListe.Add(new GriffInfo(ObjektID.Gib(pg.EntityId), pg.Typ, Punkt.GibPunkt(pg.Point), pg.Index, pg.Winkel, pg.Länge, pg.Punkt1, pg.Punkt2, pg.Punkt1Index, pg.Punkt2Index));
                }
            }

            return griffInfoListe;
        }

        /// <summary>
        /// Grips that StartHover switched to the hover state, kept so that EndHover can switch them
        /// back.
        /// </summary>
        protected GripDataCollection _hoverGripsColl;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void LocateGripsAtInt(int x, int y, ref GripDataCollection aRes, GripDataCollection coll, Point3d ptFirst, Tolerance tol, bool bFfindGripPoint)
        {
            foreach (GripData pGrip in coll)
            {
                if (bFfindGripPoint)
                {
                    Point3d ptGrip = pGrip.Point;

                    if (aRes.Count == 0)
                    {
                        // The hit test only runs while aRes is empty; the active view is fetched
                        // and disposed for each grip tested.
                        using (View view = HelperDevice.ActiveView)
                        {
                            Point3d deviceGripPoint = ptGrip.TransformBy(view.WorldToDeviceMatrix);
                            double dXDist = Math.Abs(x - deviceGripPoint.X);
                            double dYDist = Math.Abs(y - deviceGripPoint.Y);

                            // A square box test: with GRIPSIZE 5 and a selection tolerance of 3, a
                            // grip whose device point is at most 8 pixels away on both the X and
                            // the Y axis is a hit.
                            if (dXDist <= GRIPSIZE + Selektion.Toleranz &&
                                dYDist <= GRIPSIZE + Selektion.Toleranz)
                            {
                                ptFirst = ptGrip;
                                aRes.Add(pGrip);
                            }
                        }
                    }
                    else
                    {
                        // Grips stacked on the first hit are matched in world coordinates within
                        // the caller's tolerance, not by pixel distance.
                        if (ptGrip.IsEqualTo(ptFirst, tol))
                        {
                            aRes.Add(pGrip);
                        }
                    }
                }

                else
                {
                    aRes.Add(pGrip);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void LocateGripsAt(int x, int y, ref GripDataCollection aRes)
        {
            LocateGripsAt(x, y, ref aRes, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void LocateGripsAt(int x, int y, ref GripDataCollection aRes, bool bFindGripPoint)
        {
            Point3d ptFirst = new Point3d();
            // Allows 1e-4 both for comparing points and for comparing vectors.
            Tolerance tol = new Tolerance(1e-4, 1e-4);
            foreach (var pair in GripDataDict)
            {
                LocateGripsAtInt(x, y, ref aRes, pair.Value.DataArray, ptFirst, tol, bFindGripPoint);
                if (aRes.Count > 0)
                    ptFirst = aRes[0].Point;

                foreach (GripDataSubentity subentityGripData in pair.Value.DataSub)
                {
                    LocateGripsAtInt(x, y, ref aRes, subentityGripData.SubData, ptFirst, tol, bFindGripPoint);
                    if (aRes.Count > 0)
                        ptFirst = aRes[0].Point;
                }
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void LocateGripsByStatus(global::Teigha.DatabaseServices.GripData.DrawType eStatus, ref GripDataCollection aResult)
        {
            foreach (var pair in GripDataDict)
            {
                foreach (GripData pGrip in pair.Value.DataArray)
                {
                    if (pGrip.Status == eStatus)
                    {
                        aResult.Add(pGrip);
                    }
                }

                foreach (object o in pair.Value.DataSub)
                {
                    foreach (GripData pGrip2 in (o as GripDataSubentity).SubData)
                    {
                        if (pGrip2.Status == eStatus)
                        {
                            aResult.Add(pGrip2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds the last grip passed to ShowGrip.
        /// </summary>
        protected GripData pGripTest;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ShowGrip(GripData pGrip)
        {
            int nViews = HelperDevice.NumViews;
            pGripTest = pGrip;
            for (int i = 0; i < nViews; ++i)
            {
                HelperDevice.ViewAt(i).Add(pGrip);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void HideGrip(GripData pGrip)
        {
            int nViews = HelperDevice.NumViews;
            for (int i = 0; i < nViews; ++i)
            {
                HelperDevice.ViewAt(i).Erase(pGrip);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool StartHover(int x, int y)
        {
            // The previous hover is ended first, so grips that are no longer under the cursor go
            // back to warm.
            EndHover();
            GripDataCollection hotGripsColl = new GripDataCollection();
            LocateGripsAt(x, y, ref hotGripsColl);
            bool bRet = false;

            if (hotGripsColl.Count != 0)
            {
                // The old collection is replaced only when something was hit; otherwise it stays
                // as EndHover left it, cleared.
                _hoverGripsColl = hotGripsColl;
                foreach (GripData grip in _hoverGripsColl)
                {
                    // Only warm grips become hover grips; grips that are hot or in another state
                    // keep their status.
                    if (grip.Status == global::Teigha.DatabaseServices.GripData.DrawType.WarmGrip)
                    {
                        grip.Status = global::Teigha.DatabaseServices.GripData.DrawType.HoverGrip;
                        // With a graphics model only the changed grip is redrawn; without one the
                        // whole device is invalidated.
                        if (Model != null)
                        {

                            Model.OnModified(grip, null);
                        }
                        else
                        {
                            HelperDevice.Invalidate();
                        }
                    }
                }
                bRet = true;
            }

            return bRet;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool EndHover()
        {
            bool bRet = false;

            if (_hoverGripsColl.Count > 0)
            {
                foreach (GripData grip in _hoverGripsColl)
                {
                    if (global::Teigha.DatabaseServices.GripData.DrawType.HoverGrip == grip.Status)
                    {
                        grip.Status = global::Teigha.DatabaseServices.GripData.DrawType.WarmGrip;
                        if (Model != null)
                        {
                            Model.OnModified(grip, null);
                        }
                        else
                        {
                            HelperDevice.Invalidate();
                        }
                    }
                }
                _hoverGripsColl.Clear();
                bRet = true;
            }

            return bRet;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
	    public double ActiveViewUnitSize()
        {
            Vector3d vOut;

            using (View activeView = HelperDevice.ActiveView)
            {
                Extents2d ext2d = activeView.Viewport;
                // Example: a viewport 1000 pixels wide showing a field 50 units wide gives 20
                // pixels per unit, so GRIPSIZE 5 becomes 0.25 units and, before the transform,
                // 0.05 units per pixel.
                Point2d textScreenSize = new Point2d(Math.Abs((ext2d.MaxPoint.X - ext2d.MinPoint.X) / activeView.FieldWidth), Math.Abs((ext2d.MaxPoint.Y - ext2d.MinPoint.Y) / activeView.FieldHeight));

                Vector3d vOutBase = new Vector3d((GRIPSIZE / textScreenSize.X), 0.0, 0.0);
                vOut = vOutBase.TransformBy(activeView.ViewingMatrix);
            }

            // With GRIPSIZE 0 this is 0 divided by 0, which gives NaN.
            return vOut.Length / GRIPSIZE;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Vector3d ActiveViewDirection()
        {
            using (View activeView = HelperDevice.ActiveView)
            {
                var vector = activeView.Position - activeView.Target;
                return vector.GetNormal();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
	    public GripDataSubentity GetSubentGripData(GripDataExt ext, FullSubentityPath entPath)
        {
            int ix = 0;

            foreach (object o in ext.DataSub)
            {
                if ((o as GripDataSubentity).EntPath == entPath)
                {
                    return ext.DataSub[ix];
                }

                ++ix;
            }

            return ext.DataSub[0];
        }

        /// <summary>
        /// Moving all grips is split into start, update, end and cancel steps that subclasses
        /// implement.
        /// </summary>
        public abstract bool VerschiebeAlleStart(int x, int y);
        public abstract void VerschiebeAlleUpdate(int x, int y);
        public abstract void VerschiebeAlleEnde(int x, int y);
        public abstract void VerschiebeAlleAbbruch();

        /// <summary>
        /// Editing a single grip uses the same steps, with the end also accepted as a 3D point.
        /// </summary>
        public abstract bool BearbeiteGriffStart(int x, int y);
        public abstract void BearbeiteGriffUpdate(int x, int y);
        public abstract void BearbeiteGriffEnde(int x, int y);
        public abstract void BearbeiteGriffEnde(double x, double y, double z);
        public abstract void BearbeiteGriffAbbruch();

        /// <summary>
        /// Does nothing in this class; subclasses may override it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void DeselektiereAlleGriffeAußer(GriffInfo griffInfo)
        {

        }

        /// <summary>
        /// Set by Init and cleared by Uninit.
        /// </summary>
        protected Database _database;

        protected GripDataCollection _allWarmGrips;
    }
}
