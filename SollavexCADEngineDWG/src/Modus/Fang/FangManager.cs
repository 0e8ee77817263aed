/*
 * Finds drawing objects under the cursor with a screen-space selection in the active view, and
 * marks the endpoint nearest the cursor on each touched curve with a snap marker. All position and
 * area lookups lead into FindeSelektierbareObjekteInBereich, which turns two pixel corners into a
 * view selection. ZeichneEntityFangPunkte reads BerührteElemente, makes one FangPunkt per curve
 * and adds it to the view. FangPunkteDerZeichnung remembers the added markers so
 * LöscheEntityFangPunkte can erase them before the next round. All view access goes through the
 * helper device of the shared engine service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.GraphicsInterface;
using Teigha.DatabaseServices;
using Teigha.Geometry;

using Sollavex.CAD.EngineDWG;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Auswahl;
using Teigha.GraphicsSystem;

namespace Sollavex.CAD.EngineDWG.Modus.Fang
{
    class FangManager
    {
        /// <summary>
        /// Half-width in pixels of the pick box around a cursor position, so a value of 10 gives a
        /// box 20 pixels wide.
        /// </summary>
        public const int Toleranz = 10;

        /// <summary>
        /// Objects whose curve endpoints ZeichneEntityFangPunkte marks; nothing in this class adds
        /// to this list.
        /// </summary>
        public List<ObjektID> BerührteElemente;
        /// <summary>
        /// Markers currently added to the active view, kept so they can be erased again.
        /// </summary>
        public List<FangPunkt> FangPunkteDerZeichnung;
        /// <summary>
        /// Marker set last by ZeichneEntityFangPunkte, or null when no touched curve yielded an
        /// endpoint.
        /// </summary>
        public FangPunkt AktuellerFangPunkt { get; private set; }

        public Teigha.GraphicsSystem.LayoutHelperDevice HelperDevice { get { return CADengineService.GibSingleton().HelperDevice; } }

        public FangManager()
        {
            BerührteElemente = new List<ObjektID>();
            FangPunkteDerZeichnung = new List<FangPunkt>();

            Init();
        }

        public void Init()
        {
            InitSnapper();
        }

        private void InitSnapper() 
        { 
        }
        private void UnInitSnapper(){}

        public List<ObjektID> FindeSelektierbareUnselektierteObjekteAnPos(int x, int y)
        {
            return FindeSelektierbareUnselektierteObjekteInBereich(x + Toleranz, y + Toleranz, x - Toleranz, y - Toleranz);
        }

        public List<ObjektID> FindeSelektierbareUnselektierteObjekteInBereich(int x1, int y1, int x2, int y2)
        {
            return FindeSelektierbareObjekteInBereich(x1, y1, x2, y2);
        }

        public List<ObjektID> FindeSelektierbareObjekteInBereich(int x1, int y1, int x2, int y2)
        {
            ObjectIdCollection objectIdCollectionTemp = new ObjectIdCollection();

            using (Teigha.GraphicsSystem.View view = CADengineService.GibSingleton().HelperDevice.ActiveView)
            {
                Point2dCollection points = new Point2dCollection(new Point2d[] { new Point2d(x1, y1), new Point2d(x2, y2) });
                // The reactor collects hits into objectIdCollectionTemp and is given the id of the
                // current space.
                SelectionReaktorCollection reaktor = new SelectionReaktorCollection(objectIdCollectionTemp, CADengineService.GibSingleton().DataBase.CurrentSpaceId);
                // The order of the corners picks the mode: x1 < x2 gives Window, otherwise
                // Crossing. Position lookups pass x+Toleranz first, so for x=100, y=50 the corners
                // are (110,60) and (90,40) and the mode is Crossing.
                view.Select(points, reaktor, x1 < x2 ? Teigha.GraphicsSystem.SelectionMode.Window : Teigha.GraphicsSystem.SelectionMode.Crossing);
            }

            return ObjektID.Konvertiere(objectIdCollectionTemp);
        }

        public List<ObjektID> FindeSelektierbareObjekteAnPos(int x, int y, bool tolerant = true)
        {
            if (tolerant)
            {
                return FindeSelektierbareObjekteInBereich(x + Toleranz, y + Toleranz, x - Toleranz, y - Toleranz);
            }
            else
            {
                // Even the non-tolerant lookup uses a small box reaching 1 pixel to each side of
                // the point.
                return FindeSelektierbareObjekteInBereich(x + 1, y + 1, x - 1, y - 1);
            }
        }

        public void ZeichneEntityFangPunkte(Punkt mausPunkt)
        {
            try
            {
                // Markers from the previous call are removed first, so only the current set stays
                // visible.
                LöscheEntityFangPunkte();
                AktuellerFangPunkt = null;

                foreach (ObjektID objektID in BerührteElemente)
                {

                    using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                    {
                        // Objects that are not curves give null here and are skipped.
                        Curve curve = transaction.GetObject(objektID.GibObjectID(), OpenMode.ForRead) as Curve;
                        if (curve != null && curve.IsReadEnabled)
                        {
                            Point3dCollection points = new Point3dCollection();
                            IntegerCollection indizeCollection = new IntegerCollection();

                            // Only end snap points are requested; the curve's start and end points
                            // are passed as the pick and last points.
                            curve.GetObjectSnapPoints(ObjectSnapModes.ModeEnd, 0, curve.StartPoint, curve.EndPoint, Matrix3d.Identity, points, indizeCollection);

                            if (points.Count == 0)
                            {
                                continue;
                            }

                            // Linear search for the endpoint closest to the cursor by world
                            // distance; because the comparison is strict, a tie keeps the earlier
                            // index.
                            double abstand = double.MaxValue;
                            int bestIndex = 0;
                            for (int i = 0; i < points.Count; i++)
                            {
                                var a = mausPunkt.GibPoint3d() - points[i];

                                if (a.Length < abstand)
                                {
                                    abstand = a.Length;
                                    bestIndex = i;
                                }
                            }

                            FangPunkt fangPunkt = new FangPunkt(Punkt.GibPunkt(points[bestIndex]));
                            FangPunkteDerZeichnung.Add(fangPunkt);
                            ZeigeFangPunkt(fangPunkt);
                            // With several touched curves, the marker of the last curve in list
                            // order remains the current snap point.
                            AktuellerFangPunkt = fangPunkt;
                        }
                    }
                }

            }
            catch (Teigha.Runtime.Exception exc)
            {
                // Only engine runtime exceptions are logged here; markers added before the failure
                // stay both in the view and in the list.
                Sollavex.Gemeinsam.Logbuch.Fehler.Info(exc, true);
            }
        }

        public void LöscheEntityFangPunkte()
        {
            using (Teigha.GraphicsSystem.View view = HelperDevice.ActiveView)
            {
                foreach (FangPunkt fangPunkt in FangPunkteDerZeichnung)
                {
                    view.Erase(fangPunkt);
                }

                // The list is emptied after erasing, so a repeated call does not erase the same
                // markers a second time.
                FangPunkteDerZeichnung.Clear();
            }
        }

        protected void ZeigeFangPunkt(FangPunkt fangPunkt)
        {
            using (Teigha.GraphicsSystem.View view = HelperDevice.ActiveView)
            {
                view.Add(fangPunkt);
            }
        }
    }

}
