/*
 * Shows one preview drawable spanning two points in the active view and replaces the previous
 * preview on each call. ZeichneEntityVorschauElemente erases what VorschauElementeDerZeichnung
 * holds, creates a VorschauElement from the two points and this manager, records it and adds it to
 * the view.
 */
using System;
using System.Collections.Generic;

using Sollavex.CAD.EngineDWG.Elemente;
using Teigha.DatabaseServices;

namespace Sollavex.CAD.EngineDWG.Modus.Vorschau
{
    class VorschauManager
    {
        public List<ObjektID> VorschauElemente;
        public List<VorschauElement> VorschauElementeDerZeichnung;

        public Teigha.GraphicsSystem.LayoutHelperDevice HelperDevice { get { return CADengineService.GibSingleton().HelperDevice; } }

        public VorschauManager()
        {
            VorschauElemente = new List<ObjektID>();
            VorschauElementeDerZeichnung = new List<VorschauElement>();
        }

        public void Init()
        {
        }

        public void UnInit()
        {
        }

        public void ZeichneEntityVorschauElemente(Punkt punkt1, Punkt punkt2)
        {
            try
            {
                // Erasing first means at most one preview is left in the list after a successful
                // call.
                LöscheEntityVorschauElemente();

                VorschauElement vorschauElement = new VorschauElement(punkt1, punkt2, this);
                VorschauElementeDerZeichnung.Add(vorschauElement);
                ZeigeVorschauPunkt(vorschauElement);
            }
            catch (Exception exc)
            {
                // Any exception is logged. If creating the element fails after erasing, no preview
                // remains in the view.
                Sollavex.Gemeinsam.Logbuch.Fehler.Info(exc, true);
            }
        }

        public void LöscheEntityVorschauElemente()
        {
            using (Teigha.GraphicsSystem.View view = HelperDevice.ActiveView)

            {
                foreach (VorschauElement vorschauElement in VorschauElementeDerZeichnung)
                {
                    view.Erase(vorschauElement);
                }

                // The list is cleared after erasing, so the next call starts from an empty list.
                VorschauElementeDerZeichnung.Clear();
            }
        }

        protected void ZeigeVorschauPunkt(VorschauElement vorschauElement)
        {
            using (Teigha.GraphicsSystem.View view = HelperDevice.ActiveView)
            {
                view.Add(vorschauElement);
            }
        }
    }

}
