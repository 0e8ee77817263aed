namespace Sollavex.CAD.EngineDWG.Modus
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Elemente;
    using Elemente.Eigenschaften;
    using Teigha.DatabaseServices;
    using Properties;
    using Vorschau;
    using Zeichnen;
    using Punkt = Elemente.Punkt;


    /// <summary>
    /// Oberklasse von allen Zeichenmodi.
    /// </summary>
    internal abstract class ZeichnenBasisNEU : ZeichnenBasis
    {
        #region private

        private VorschauBasis vorschau;
        private Punkt punkt;
        private List<Punkt> punkte;
        private List<Point> punkte2D;
        private ZeichnenZustand zustand;
        #endregion

        /// <summary>
        /// Das Zeichnen eines Objektes.
        /// </summary>
        /// <returns>Die ID des erstellten Objektes.</returns>
        protected abstract ObjektID ZeichneObjekt();

        #region protected

        /// <summary>
        /// Die Anzahl der eingegebenen Punkte.
        /// </summary>
        protected int AnzahlPunkte;

        /// <summary>
        /// Die aktuelle Mausposition in Pixeln.
        /// </summary>
        protected Point Punkt2D;

        /// <summary>
        /// Die Zeichenvorschau.
        /// </summary>
        protected VorschauBasis Vorschau { get => this.vorschau; set => this.vorschau = value; }

        /// <summary>
        /// Der aktuelle Punkt in Weltkoordinaten.
        /// </summary>
        protected Punkt Punkt { get => this.punkt; set => this.punkt = value; }


        /// <summary>
        /// Eine Liste mit allen Punkten des neu gezeichneten Elementes.
        /// </summary>
        protected List<Punkt> Punkte { get => this.punkte; set => this.punkte = value; }


        /// <summary>
        /// Eine Liste mit allen Punkten des neu gezeichneten Elementes in Pixeln.
        /// </summary>
        protected List<Point> Punkte2D { get => this.punkte2D; set => this.punkte2D = value; }


        /// <summary>
        /// Der Zustand des Zeichnens, so dass ersichtlich ist ob die Vorschau oder das Zeichenobjekt gezeichnet wird.
        /// </summary>
        protected ZeichnenZustand Zustand { get => this.zustand; set => this.zustand = value; }


        /// <summary>
        /// Der Fangmanager der Zeichnung.
        /// </summary>
        protected Fang.FangManager FangManager => CADengineService.GibSingleton().FangManager;
        #endregion

        /// <summary>
        /// Konstruktor
        /// </summary>
        protected ZeichnenBasisNEU()
        {
            // These are the defaults for new elements: colour by layer, the current layer, and the
            // default line weight. BeiAktivierung replaces the weight.
            Farbe = new Farbe() { Typ = Farbe.Farbtyp.VonLayer };
            LayerId = Layerly.Layer.GibAktuellen();
            Stärke = LineWeight.ByLineWeightDefault;
            AnzahlPunkte = 0;
            Punkte = new List<Punkt>();
            Punkte2D = new List<Point>();
            ModusTyp = Modus.ModusTyp.Zeichnen;
            Cursor = KonvertiereMausCursor(Resources.Zeichnen128);

            Zustand = ZeichnenZustand.Initial;
            // Snap points left over from earlier drawing are discarded when the mode is created.
            FangManager.FangPunkteDerZeichnung.Clear();
        }

        #region Private Methoden
        /// <summary>
        /// Vorinitialisierung zur neuen Zeichnung.
        /// </summary>
        protected override void BeiAktivierung()
        {
            Zustand = ZeichnenZustand.Initial;
            // Each activation sets the line weight to LineWeight005, overriding the constructor
            // default.
            Stärke = LineWeight.LineWeight005;
        }

        /// <summary>
        /// Deaktiviert diese Klasse und aktualisiert die Zeichnung.
        /// </summary>
        protected override void BeiDeaktivierung()
        {
            Vorschau.LöscheVorschau();

            BearbeitungsModus.ZeichnungGeändert();
        }

        /// <summary>
        /// Rastet den aktuellen Punkt auf das Gitter ein, wenn der Gitterfang aktiv ist.
        /// </summary>
        private void PrüfeGitterFang()
        {
            if (Zeichnung.IstGitterFang)
            {
                double gitterGröße = Zeichnung.GitterFangGröße;
                // The point is rounded to the nearest multiple of the grid size. With grid 10,
                // 23.7 becomes 20 and 26 becomes 30. Math.Round rounds halves to even, so 25
                // becomes 20.
                Punkt.X = Math.Round(Punkt.X / gitterGröße) * gitterGröße;
                Punkt.Y = Math.Round(Punkt.Y / gitterGröße) * gitterGröße;
            }
        }

        /// <summary>
        /// Richtet den aktuellen Punkt orthogonal zum letzten Punkt aus, wenn der Orthogonalmodus aktiv ist.
        /// </summary>
        /// <param name="anzahl">Die Anzahl der bisher eingegebenen Punkte.</param>
        /// <param name="e">Die Mausereignisdaten.</param>
        private void PrüfeOrthogonal(int anzahl, MouseEventArgs e)
        {
            // Orthogonal mode needs more than one stored point. The last point is read at
            // AnzahlPunkte - 1, so AnzahlPunkte must match the lists.
            if (Zeichnung.IstOrthogonal && anzahl > 1)
            {
                Punkt letzterPunkt = Punkte[AnzahlPunkte - 1];
                Point letzterPunkt2D = Punkte2D[AnzahlPunkte - 1];

                // The axis is chosen from the pixel offsets. If the vertical offset is larger, X
                // is locked and the line runs vertically; otherwise Y is locked. Example: last
                // point (100,100) and mouse (110,160) gives X = 100. A tie locks Y.
                if (Math.Abs(letzterPunkt2D.X - e.X) < Math.Abs(letzterPunkt2D.Y - e.Y))
                {
                    Punkt2D.X = letzterPunkt2D.X;
                    Punkt.X = letzterPunkt.X;
                    return;
                }

                Punkt2D.Y = letzterPunkt2D.Y;
                Punkt.Y = letzterPunkt.Y;
            }
        }

        /// <summary>
        /// Lässt das Zeichenobjekt oder die Vorschau zeichnen.
        /// </summary>
        protected void Zeichne()
        {
            // Before the editor is initialised nothing is drawn and no preview is deleted.
            if (!CADeditorBasis.IstCADeditorInitialisiert())
            {
                return;
            }

            // Löscht die vorhergehende Vorschau.
            Vorschau.LöscheVorschau();
            // The previous preview and its entity snap points are removed on every call, so they
            // do not pile up.
            FangManager.LöscheEntityFangPunkte();

            // Wenn das Zeichnen fertig ist dann Zeichne Objekt...
            if (Zustand == ZeichnenZustand.Fertig)
            {
                // In state Fertig the real object is drawn instead of a preview. Its returned id
                // is not used here.
                ZeichneObjekt();

                return;
            }

            // Ansonsten Zeichne Vorschau.
            Vorschau.ZeichneVorschau(Punkte2D, Punkte, Zustand, LayerId);
        }
        #endregion

        #region Steuerungskommunikation
        #region OnPreviewKeyDown

        /// <summary>
        /// Das wird ausgelöst wenn der Modus aktiv ist und eine Taste gedrückt wurde.
        /// </summary>
        /// <param name="sender">Das Zeichnungsfeld welches das Event Gemeldet hat.</param>
        /// <param name="e">Die Vorschau des Tastenereignisses.</param>
        public override void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    e.IsInputKey = true;
                    break;
            }
        }
        #endregion
        #region OnKeyDown

        /// <summary>
        /// Das wird ausgelöst wenn der Modus aktiv ist und eine Taste gedrückt wurde.
        /// </summary>
        /// <param name="sender">Das Zeichnungsfeld welches das Event Gemeldet hat.</param>
        /// <param name="e">Die Tastaturereignisdaten.</param>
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
        #endregion
        #region OnMouseDown
        /// <summary>
        /// Das wird ausgelöst wenn der Modus aktiv ist und eine Maustaste gedrückt wurde.
        /// </summary>
        /// <param name="sender">Das Zeichnungsfeld welches das Event Gemeldet hat.</param>
        /// <param name="e">Die Mausereignisdaten.</param>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if(e.Button == MouseButtons.Left)
            {
                Punkt2D = new Point(e.X, e.Y);
                Punkt = Punkt.GibWCS(Punkt2D.X, Punkt2D.Y);
                // The point count is taken before the point is adjusted. PrüfeOrthogonal uses it
                // to decide whether a previous point exists.
                int anzahl = Punkte2D.Count;
                // Grid snapping runs before the orthogonal lock. The locked axis therefore takes
                // the last point's exact value, while the other axis stays on the grid.
                PrüfeGitterFang();
                PrüfeOrthogonal(anzahl, e);
            }
        }
        #endregion
        #region OnMouseMove
        /// <summary>
        /// Das wird ausgelöst wenn der Modus aktiv ist und die Maus bewegt wurde.
        /// </summary>
        /// <param name="sender">Das Zeichnungsfeld welches das Event Gemeldet hat.</param>
        /// <param name="e">Die Mausereignisdaten.</param>
        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Tracking happens only while no button is held. Moves with a button held are ignored.
            if (e.Button != MouseButtons.None)
            {
                return;
            }

            // In state Initial there is no point to track, so nothing is updated yet.
            if (Aktiv && Zustand != ZeichnenZustand.Initial)
            {
                Punkt2D = new Point(e.X, e.Y);
                int anzahl = Punkte2D.Count;
                Punkt = Punkt.GibWCS(Punkt2D.X, Punkt2D.Y);
                PrüfeGitterFang();
                PrüfeOrthogonal(anzahl, e);
            }
        }
        #endregion
        #endregion
    }
}
