/*
 * Draws a straight line from two clicks, optionally snapping to points of existing drawing
 * entities. Points are collected in the inherited Punkte list while Zustand moves from Keine to
 * Punkt1 to Fertig. Mouse moves replace the second point with the cursor position and call
 * Zeichne, and the finishing click fixes the second point and calls Zeichne again. ZeichneObjekt
 * inserts the line from Punkte[0] and Punkte[1] on the current layer and color. Moves with no
 * button pressed also search for entities under the cursor and show or clear their snap points.
 */
using System.Drawing;
using System.Windows.Forms;

using Teigha.DatabaseServices;

using Sollavex.Gemeinsam.Logbuch;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Layerly;
using Sollavex.Einstellung.Programm;
using Sollavex.CAD.EngineDWG.Modus.Vorschau;


using LinieApi = Sollavex.CAD.EngineDWG.Elemente.Linie;
using PunktApi = Sollavex.CAD.EngineDWG.Elemente.Punkt;



namespace Sollavex.CAD.EngineDWG.Modus.Zeichnen
{
    class Linie : ZeichnenBasisNEU
    {

        #region Fields
        protected System.Drawing.Point Punkt;
        #endregion



        #region Constructor
        public Linie()
        {
            // The preview wraps a line preview in WinkelUndXYDistanz.
            this.Vorschau = new WinkelUndXYDistanz(new Vorschau.Linie());
        }

        #endregion


        #region Methods

        protected override ObjektID ZeichneObjekt()
        {

            // Punkte must hold at least two entries, and only the first two are used.
            return LinieApi.FügeEin(Punkte[0], Punkte[1], LayerId, Farbe);
        }



        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    if (Zustand == ZeichnenZustand.Keine)
                    {
                        Zustand = ZeichnenZustand.Punkt1;
                        this.Punkt = new System.Drawing.Point(e.X, e.Y);
                        // When the drawing has snap points, the current snap point is used in
                        // place of the raw click position, so the line starts exactly on the
                        // entity's point.
                        if (!FangManager.FangPunkteDerZeichnung.IsNullOrEmpty())
                        {
                            Punkte.Add(FangManager.AktuellerFangPunkt.Punkt);
                        }

                        else
                        {
                            Punkte.Add(PunktApi.GibWCS(this.Punkt.X, this.Punkt.Y));
                        }
                    }
                    else
                    {
                        Zustand = ZeichnenZustand.Fertig;
                        if (!FangManager.FangPunkteDerZeichnung.IsNullOrEmpty())
                        {
                            // OnMouseMove has usually added a cursor point already, so index 1 is
                            // overwritten. The point is appended only if no move happened since
                            // the first click.
                            if (Punkte.Count == 1)
                            {
                                Punkte.Add(FangManager.AktuellerFangPunkt.Punkt);
                            }
                            else
                            {
                                Punkte[1] = FangManager.AktuellerFangPunkt.Punkt;
                            }

                        }

                        else
                        {
                            Punkte.Add(PunktApi.GibWCS(this.Punkt.X, this.Punkt.Y));
                        }

                        Zeichne();

                        if (!IstKontinuierlich)
                        {
                            BeendeModus();
                        }

                        else
                        {
                            //Nichts wird gemacht.
                        }

                    }
                    break;

                case MouseButtons.Right:
                    BeendeModus();
                    break;

                case MouseButtons.Middle:
                    //Nichts wird gemacht.
                    break;
            }

            // The view is refreshed after every button, including the right click that ends the
            // mode.
            Zeichnung.AktualisiereMinimal();
        }


        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (Aktiv)
            {
                if (Zustand != ZeichnenZustand.Keine)
                {
                    Punkt = new System.Drawing.Point(e.X, e.Y);
                    // Keeps the list at two entries while the line follows the cursor: the
                    // previous cursor point is removed before the new one is added.
                    if (Punkte.Count == 2)
                    {
                        Punkte.RemoveAt(1);
                    }

                    Punkte.Add(PunktApi.GibWCS(this.Punkt.X, this.Punkt.Y));
                    Zeichne();
                }
            }


            switch (e.Button)
            {
                case MouseButtons.None:

                    // The snap search runs only for moves with no button pressed. Its result is
                    // stored in FangManager.BerührteElemente, where the click handling reads the
                    // snap state.
                    FangManager.BerührteElemente = FangManager.FindeSelektierbareUnselektierteObjekteAnPos(e.X, e.Y);

                    // Both null and empty results count as "nothing touched" and clear any snap
                    // points shown before.
                    if (FangManager.BerührteElemente != null && !FangManager.BerührteElemente.IsNullOrEmpty())
                    {
                        PunktApi p = PunktApi.GibWCS(e.X, e.Y);
                        FangManager.ZeichneEntityFangPunkte(p);
                    }

                    else
                    {
                        FangManager.LöscheEntityFangPunkte();
                    }

                    Zeichnung.AktualisiereMinimal();
                    break;
            }

        }
        #endregion
    }
}
