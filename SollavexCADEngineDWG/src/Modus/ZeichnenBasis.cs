/*
 * Base for freehand-style drawing modes. While the left button is held, each mouse move draws from
 * the previous point to the current one through the overridable Zeichne(punktAlt, punkt), which
 * returns null here. A preview is drawn in a fixed grey by swapping the colour temporarily, and
 * its object id is kept so LöscheVorschau can delete it in a database transaction; deactivation
 * does this too. Right click or Escape ends the mode through BearbeitungsModus. New drawings use
 * the current layer, a by-layer colour and, once activated, a fixed line weight.
 */
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Sollavex.CAD.EngineDWG.Layerly;
using Sollavex.CAD.EngineDWG.Properties;
using Sollavex.Gemeinsam.Logbuch;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Sollavex.CAD.EngineDWG.Modus
{
    class ZeichnenBasis : ModusBasis
    {
        private Farbe _farbe;
        private bool _istVorschau;
        private Farbe _vorschauFarbe;
        /// <summary>
        /// Id of the last preview object drawn by ZeichneVorschau; LöscheVorschau deletes it when
        /// set.
        /// </summary>
        private ObjektID _vorschauLinieId;
        private LineWeight _stärke;
        private bool _istErsterPunkt;

        public Farbe Farbe
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._farbe;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._farbe = value;
            }
        }
        protected bool IstVorschau
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._istVorschau;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._istVorschau = value;
            }
        }
        protected Farbe VorschauFarbe
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._vorschauFarbe;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._vorschauFarbe = value;
            }
        }
        protected ObjektID VorschauLinieId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._vorschauLinieId;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._vorschauLinieId = value;
            }
        }
        public LineWeight Stärke
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._stärke;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._stärke = value;
            }
        }
        protected bool IstErsterPunkt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._istErsterPunkt;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._istErsterPunkt = value;
            }
        }
        /// <summary>
        /// Both flags are read from Zeichnung on each access, so a change takes effect without
        /// re-creating the mode.
        /// </summary>
        public bool IstKontinuierlich
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Zeichnung.IstKontinuierlich == true;
            }
        }
        public bool IstRechtwinklig
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Zeichnung.IstOrthogonal == true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ZeichnenBasis()
        {
            // Constructor defaults are the drawing cursor, a colour taken from the layer, the
            // current layer and the default line weight. The preview colour is a light grey of
            // 200,200,200.
            this.ModusTyp = ModusTyp.Zeichnen;
            Cursor = KonvertiereMausCursor(Resources.Zeichnen128);
            IstErsterPunkt = true;
            Farbe = new Farbe()
            {
                Typ = Farbe.Farbtyp.VonLayer,
            };
            LayerId = Layer.GibAktuellen();
            Stärke = LineWeight.ByLineWeightDefault;
            VorschauFarbe = new Farbe()
            {
                R = 200,
                G = 200,
                B = 200,
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void BeiAktivierung()
        {
            IstErsterPunkt = true;
            // Replaces the constructor's default line weight on every activation.
            Stärke = LineWeight.LineWeight005;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void BeiDeaktivierung()
        {
            // Removes any leftover preview before telling the editor the drawing changed.
            LöscheVorschau();
            BearbeitungsModus.ZeichnungGeändert();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual ObjektID Zeichne(Point punkt)
        {
            // Returns null when the editor is not ready or when drawing throws. The exception is
            // logged, and the drawing is refreshed either way.
            if (IstCADeditorInitialisiert() == false)
            {
                return null;
            }
            ObjektID objektId = null;
            try
            {
                objektId = Zeichne(this.PunktAlt, punkt);
            }
            catch (Exception exception)
            {
                Fehler.Info(exception, true);
            }

            Zeichnung.Aktualisiere(true);
            return objektId;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual ObjektID Zeichne(Point punktAlt, Point punkt)
        {
            // Subclasses override this to create the object between the two points; returning null
            // here means the base mode draws nothing.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void ZeichneVorschau(Point punkt)
        {
            IstVorschau = true;
            // The colour is cloned out and back so the preview grey does not stay as the mode's
            // colour. Zeichne catches its own exceptions, so the restore always runs.
            Farbe farbe = (Farbe)Farbe.Clone();
            Farbe = VorschauFarbe;
            VorschauLinieId = Zeichne(punkt);
            Farbe = (Farbe)farbe.Clone();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LöscheVorschau()
        {
            // Deletion runs in a transaction on the working database and is committed before the
            // minimal refresh; on error it is logged and the transaction aborted. IstVorschau is
            // cleared even when there was nothing to delete.
            if (VorschauLinieId != null && VorschauLinieId.IstNull == false)
            {
                using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    try
                    {
                        Objekt.Lösche(this.VorschauLinieId);
                        tr.Commit();
                        Zeichnung.AktualisiereMinimal();
                    }
                    catch (Exception exception)
                    {
                        Fehler.Info(exception, true);
                        tr.Abort();
                    }
                }
            }
            IstVorschau = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    // PunktAlt is set before drawing, so this first call gets the same point as
                    // both ends.
                    this.PunktAlt = new Point(e.X, e.Y);
                    Zeichne(new Point(e.X, e.Y));
                    Zeichnung.Aktualisiere();
                    break;
                case MouseButtons.Right:
                    BeendeModus();
                    break;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Runs only while the left button is held: it draws from PunktAlt to the cursor, then
            // advances PunktAlt. For example, a press at (5,5) and a move to (8,6) draw
            // (5,5)-(8,6), and the next move starts at (8,6).
            if (e.Button == MouseButtons.Left && Aktiv == true)
            {
                Zeichne(new Point(e.X, e.Y));
                this.PunktAlt = new Point(e.X, e.Y);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    // Marking Escape as an input key lets it reach OnKeyDown instead of being
                    // handled as a dialog key.
                    e.IsInputKey = true;
                    break;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    e.Handled = true;
                    BeendeModus();
                    break;
            }
        }
    }
}
