/*
 * Lets the user insert a named block by dragging a rectangle with two left clicks, using the same
 * click, move and orthogonal-lock flow as the image mode. The two screen corners are converted to
 * world points and sorted into lower-left and upper-right. A point computed from these two corners
 * by BerechneMittelpunkt is used as the insertion point. The rectangle's width and height are
 * passed to the block insert together with the file path, layer and color. A right click, or a
 * finished rectangle outside continuous mode, ends the mode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Teigha.Geometry;

using Sollavex.CAD.EngineDWG.Elemente;
using BlockApi = Sollavex.CAD.EngineDWG.Elemente.Block;
using PunktApi = Sollavex.CAD.EngineDWG.Elemente.Punkt;
using Sollavex.Gemeinsam.Logbuch;

namespace Sollavex.CAD.EngineDWG.Modus.Zeichnen
{
    class Block : Rechteck_ALT
    {
        #region Properties

        public string Name { get; set; }

        public string DateiPfadUndName { get; set; }

        public Point3d Skalierung { get; set; }

        #endregion

        #region Fields

        protected System.Drawing.Point MausPunkt;

        #endregion

        #region Constructor

        public Block()
        {
            Skalierung = new Point3d(1, 1, 1);
        }

        /// <summary>
        /// Name must be set before the second click, because ZeichneBlock calls Name.Equals. A null
        /// Name throws inside the try block, the exception is logged, and nothing is inserted.
        /// </summary>
        public Block(string name)
        {
            this.Name = name;
            Skalierung = new Point3d(1, 1, 1);
        }

        public Block(string name, Point3d skalierung)
        {
            this.Name = name;
            this.Skalierung = new Point3d(skalierung.X, skalierung.Y, skalierung.Z);
        }

        #endregion

        #region Methods

        protected ObjektID ZeichneBlock(System.Drawing.Point punktAlt, System.Drawing.Point punkt)
        {
            ObjektID id = new ObjektID();

            try
            {
                PunktApi p1 = PunktApi.GibWCS(punktAlt.X, punktAlt.Y);
                PunktApi p3 = PunktApi.GibWCS(punkt.X, punkt.Y);
                // Only X and Y of this point are read below, so its Z of 1 has no effect on the
                // result.
                Point3d p2 = new Point3d(p3.X, p3.Y, 1f);
                // Min and max make the result independent of drag direction. World points (50,80)
                // and (10,20) give sp1 (10,20), sp2 (50,80), width 40 and height 60.
                double x1 = Math.Min(p1.X, p2.X);
                double y1 = Math.Min(p1.Y, p2.Y);
                double x2 = Math.Max(p1.X, p2.X);
                double y2 = Math.Max(p1.Y, p2.Y);
                double xmin0 = Math.Min(p1.X, p2.X);
                double w = Math.Abs(Math.Max(p1.X, p2.X) - xmin0);
                double ymin0 = Math.Min(p1.Y, p2.Y);
                double h = Math.Abs(Math.Max(p1.Y, p2.Y) - ymin0);
                PunktApi sp1 = new PunktApi(x1, y1, 0);
                PunktApi sp2 = new PunktApi(x2, y2, 0);
                // This point carries no position. Its X and Y hold the width and height passed to
                // BlockApi.FügeEin.
                PunktApi spPlaceholderFuerBreiteUndHoehe = new PunktApi(w, h, 1);
                // Only for the block name matching this key, the width is halved, so a 40 by 60
                // rectangle is passed as 20 by 60.
                if (Name.Equals(Schluessel.G.b000C))
                {
                    spPlaceholderFuerBreiteUndHoehe.X = w / 2; //SPEZIALFALL BLOCKHALBIEREN
                }
                PunktApi s = PunktApi.BerechneMittelpunkt(sp1, sp2);
                // id keeps the fresh ObjektID from above if anything before this line throws.
                id = BlockApi.FügeEin(Name, s, spPlaceholderFuerBreiteUndHoehe, DateiPfadUndName, LayerId, Farbe);

            }
            catch (Exception ex)
            {
                Fehler.Info(ex, true);
            }
            return id;
        }

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    if (IstErsterPunkt)
                    {
                        IstErsterPunkt = false;
                        Punkt = new System.Drawing.Point(e.X, e.Y);
                    }
                    else
                    {
                        // Punkt is the corner last set by OnMouseMove. If the mouse did not move
                        // since the first click, it is still that click, which gives a zero-size
                        // rectangle.
                        ZeichneBlock(PunktAlt, Punkt);

                        if (!IstKontinuierlich)
                        {
                            BeendeModus();
                        }
                    }

                    // Chains rectangles in continuous mode: the last corner becomes the next start
                    // corner.
                    PunktAlt = Punkt;
                    break;
                case MouseButtons.Right:
                    BeendeModus();
                    break;

            }
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (Aktiv)
            {
                if (!IstErsterPunkt)
                {
                    Punkt = new System.Drawing.Point(e.X, e.Y);

                    if (IstRechtwinklig)
                    {
                        // This is the same orthogonal lock as in the image mode. The smaller
                        // screen offset is zeroed, so the drag stays horizontal or vertical.
                        if (Math.Abs(PunktAlt.X - e.X) < Math.Abs(PunktAlt.Y - e.Y))
                        {
                            Punkt.X = PunktAlt.X;
                        }
                        else
                        {
                            Punkt.Y = PunktAlt.Y;
                        }
                    }

                    LöscheVorschau();
                    ZeichneVorschau(Punkt);
                }
            }
        }
        #endregion
    }
}
