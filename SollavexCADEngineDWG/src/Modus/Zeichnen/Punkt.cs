/*
 * Places one point entity at each left click, converted to world coordinates and inserted on the
 * current layer with the current color. The mode ends after one point unless it is continuous, and
 * a right click ends it at once. Mouse moves do nothing, so this mode shows no preview.
 */
using System.Drawing;
using System.Windows.Forms;
using Teigha.DatabaseServices;

using PunktA = Sollavex.CAD.EngineDWG.Elemente.Punkt;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Sollavex.CAD.EngineDWG.Layerly;
using Sollavex.Einstellung.Programm;
using Sollavex.Gemeinsam.Logbuch;

namespace Sollavex.CAD.EngineDWG.Modus.Zeichnen
{
    class Punkt : ZeichnenBasis
    {
        #region Methods

        protected override ObjektID Zeichne(System.Drawing.Point punkt)
        {
            return PunktA.FügeEin(PunktA.GibWCS(punkt.X, punkt.Y), LayerId, Farbe);
        }

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    // PunktAlt records the last click, although a point needs no second position.
                    PunktAlt = new System.Drawing.Point(e.X, e.Y);
                    Zeichne(new System.Drawing.Point(e.X, e.Y));

                    if (IstKontinuierlich)
                    {
                        //Nichts wird gemacht.
                    }
                    else
                    {
                        BeendeModus();
                    }
                    break;

                case MouseButtons.Right:
                    BeendeModus();
                    break;
            }
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        { }
        #endregion
    }
}
