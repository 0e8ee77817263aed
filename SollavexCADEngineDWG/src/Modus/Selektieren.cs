/*
 * Implements the selection mode of the drawing. While the mode is active, its mouse and key
 * handlers turn input into click selection, rubber-band area selection, hover highlighting, and
 * copy, cut, paste and delete of the selected object IDs. OnMouseDown records the press position.
 * OnMouseMove opens a rubber band once the cursor passes the system drag distance, and otherwise
 * highlights hits under the cursor. A later release or press closes the band through an area
 * selection. The fields carry state between these events: the press position, a flag telling the
 * next mouse-up that the press already selected, the Ctrl state, and the clipboard ID list with
 * its cut flag.
 */
namespace Sollavex.CAD.EngineDWG.Modus
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows;
    using System.Windows.Forms;
    using Auswahl;
    using Einstellung.Programm;
    using Elemente;
    using Properties;

    using KontextMenü;
    using Point = System.Drawing.Point;

    /// <summary>
    /// Klasse die Zeichnungselemente selektieren kann.
    /// </summary>
    internal class Selektieren : ModusBasis
    {
        #region private
        /// <summary>
        /// Pixel position of the last press. default(Point), which is (0,0), means no press is
        /// pending. It is reset on activation and after every mouse-up, so a press exactly at pixel
        /// (0,0) never starts a drag band.
        /// </summary>
        private Point mausPosition;
        /// <summary>
        /// Set by OnMouseDown when the press closed a band or hit an object. The next OnMouseUp
        /// only clears it and does nothing else for that release.
        /// </summary>
        private bool erstSelektiert;
        /// <summary>
        /// Tracks the Ctrl key through OnKeyDown and OnKeyUp. While it is true, the
        /// "LoeschenVorSelektion" setting does not clear the existing selection, so new hits are
        /// added to it.
        /// </summary>
        private bool strgAktiv;
        /// <summary>
        /// Set only by ElementeSchneideAus. ElementeFügeEin deletes the originals only when this
        /// flag is set.
        /// </summary>
        private bool ausgeschnitten;
        /// <summary>
        /// A snapshot copy of the selected IDs, not the selection's own list. It stays null until
        /// the first copy or cut.
        /// </summary>
        private List<ObjektID> zwischenablage;

        private Point steuerbareMaPos { get => this.mausPosition; set => this.mausPosition = value; }

        private bool istErstSelektiert { get => this.erstSelektiert; set => this.erstSelektiert = value; }

        private bool istStrgAktiv { get => this.strgAktiv; set => this.strgAktiv = value; }

        private bool istAusgeschnitten { get => this.ausgeschnitten; set => this.ausgeschnitten = value; }

        private List<ObjektID> Zwischenablage { get => this.zwischenablage; set => this.zwischenablage = value; }

        /// <summary>
        /// The selection's own list. Every path that clears the selection copies this list first,
        /// so the IDs survive Selektion.Lösche.
        /// </summary>
        private List<ObjektID> Selektierte => Selektion.Selektierte;

        private List<ObjektID> Hervorgehobene => Selektion.Hervorgehobene;
        #endregion

        #region internal

        protected Griffe.GripManagerBasis GripManager => CADengineService.GibSingleton().GripManager;

        internal KontextMenü.ObjektGriffKontextMenü ObjektGriffKontextMenü => BearbeitungsModus.ObjektGriffKontextMenü;
        #endregion

        /// <summary>
        /// Konstruktor
        /// </summary>
        public Selektieren()
        {
            Cursor = KonvertiereMausCursor(Resources.Auswählen128);

            base.ModusTyp = Modus.ModusTyp.Selektieren;
            this.steuerbareMaPos = default(Point);
            this.istErstSelektiert = false;
            this.istStrgAktiv = false;
            this.istAusgeschnitten = false;
        }

        /// <summary>
        /// Initialisiert diese Klasse neu.
        /// </summary>
        protected override void BeiAktivierung()
        {
            // Resets only the press position. The clipboard, the cut flag and the Ctrl flag
            // survive a reactivation.
            this.steuerbareMaPos = default(Point);
        }

        /// <summary>
        /// Wenn der Modus deaktiviert wird, werden Hervorhebungen und Gummiband zurückgesetzt.
        /// </summary>
        protected override void BeiDeaktivierung()
        {
            // Removes hover highlights and any open rubber band. It also drops the Ctrl state, so
            // a key-up missed while inactive cannot leave additive selection switched on.
            Selektion.HebeObjekteNichtHervorAlle();
            LöscheGummiband();
            istStrgAktiv = false;
        }

        /// <summary>
        /// Auswahl selbst löschen.
        /// </summary>
        public override void Lösche()
        {
            Selektion.Lösche();
        }

        #region KontextMenü Funktionen

        /// <summary>
        /// Fügt die zwischengespeicherten Elemente ein.
        /// </summary>
        public void ElementeFügeEin()
        {
            // Inserts copies of the clipboard objects. A null ids result means nothing was
            // inserted, and then the method does nothing, including keeping the cut flag.
            Objekt.FügeEin(Zwischenablage, out List<ObjektID> ids);

            if (ids != null)
            {
                // Replaces the current selection with the new copies, then switches the edit mode
                // to element moving.
                Lösche();

                Selektion.SelektiereObjekte(ids);
                BearbeitungsModus.AktiviereElementVerschieben();

                // For a cut, the originals are deleted only after their copies exist. The
                // clipboard is then dropped so the same originals are not deleted again by a later
                // paste.
                if (istAusgeschnitten)
                {
                    Objekt.Lösche(Zwischenablage);
                    Zwischenablage = null;

                    istAusgeschnitten = false;
                }

                Objekt.Aktualisiere(ids);
                Zeichnung.Aktualisiere(true);
            }
        }

        /// <summary>
        /// Speichert die selektierten Elemente zwischen.
        /// </summary>
        public void ElementeKopiere()
        {
            // Copies the list because Selektierte changes with every later selection.
            Zwischenablage = new List<ObjektID>(Selektierte);
            istAusgeschnitten = false;
        }

        /// <summary>
        /// Löscht die selektierten Elemente.
        /// </summary>
        public void ElementeLösche()
        {
            // The snapshot must be taken before Selektion.Lösche. Selektierte is the selection's
            // own list, so the IDs would otherwise be lost.
            List<ObjektID> ids = new List<ObjektID>(Selektierte);

            Selektion.Lösche();

            Objekt.Lösche(ids); 
            BearbeitungsModus.ZeichnungGeändert();
        }

        /// <summary>
        /// Speichert die selektierten Elemente zwischen und markiert sie als ausgeschnitten.
        /// </summary>
        public void ElementeSchneideAus()
        {
            // The order matters: ElementeKopiere resets the cut flag to false, so the flag is set
            // afterwards.
            ElementeKopiere();
            istAusgeschnitten = true;
        }
        #endregion

        #region Events
        #region On_Mouse_Down

        /// <summary>
        /// Stellt die beiden Standardfälle der Selektion dar. Klick-Selektion und Gummiband.
        /// </summary>
        /// <param name="sender">Das Zeichnungsfeld welches das Event Gemeldet hat.</param>
        /// <param name="e">Die Maus Ereignisdaten.</param>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            // The selection type Nicht switches off all mouse handling of this mode.
            if (Selektion.Selektionsart == Selektion.SelektionsArt.Nicht) return;

            // Stored for the drag threshold in OnMouseMove and for the release logic in OnMouseUp.
            steuerbareMaPos = new Point(e.X, e.Y);

            switch (e.Button)
            {
                case MouseButtons.Left:
                    // A press while a band is open closes it. Objects are selected in the pixel
                    // rectangle from StartSelPoint to the press point.
                    if (GummibandAktiv)
                    {
                        // With "LoeschenVorSelektion" on and Ctrl not held, the previous selection
                        // is replaced. With Ctrl held, new hits are added to it.
                        if (Einstellungen.Programm.EigenschaftenListe.EigenschaftenBool["LoeschenVorSelektion"]
                            && !istStrgAktiv)
                        {
                            Selektion.Lösche();
                        }

                        //wenn alle Objekte im Rahmen sind

                        Selektion.SelektiereObjekteInBereich((int)CADengineService.GibSingleton().StartSelPoint.X,
                                                             (int)CADengineService.GibSingleton().StartSelPoint.Y,
                                                             e.X,
                                                             e.Y);
                        LöscheGummiband();

                        // Tells the matching mouse-up that this press is already handled, so the
                        // release does not open a new band.
                        this.istErstSelektiert = true;
                        break;
                    }
                    if (Einstellungen.Programm.EigenschaftenListe.EigenschaftenBool["LoeschenVorSelektion"]
                            && !istStrgAktiv)
                    {
                        Selektion.Lösche();
                    }


                    // Click selection. With no hit the flag stays false, so the following release
                    // may open a band.
                    if (Selektion.SelektiereObjekteAnPos(e.X, e.Y).Count > 0) //wenn in oder an einem dran ist
                    {
                        this.istErstSelektiert = true;
                    }
                    break;

                case MouseButtons.Right:
                    // A right-button press ends the mode.
                    BeendeModus();
                    break;
            }
        }
        #endregion
        #region On_Mouse_Move

        /// <summary>
        /// Zieht ein Gummiband auf bzw. führt es nach und hebt die Elemente unter der Mausposition hervor.
        /// </summary>
        /// <param name="sender">Das Zeichnungsfeld welches das Event Gemeldet hat.</param>
        /// <param name="e">Die Maus Ereignisdaten.</param>
        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (Selektion.Selektionsart == Selektion.SelektionsArt.Nicht) return;

            switch (e.Button)
            {
                case MouseButtons.Left:

                    // While the left button is held and a band is open, the band's free corner
                    // follows the cursor, converted to world coordinates.
                    if (GummibandAktiv)
                    {
                        Gummiband.SetValue(Griffe.GripAux.ToEyeToWorld(CADengineService.GibSingleton().HelperDevice, e.X, e.Y));
                        Zeichnung.AktualisiereMinimal();
                    }
                    else
                    {
                        // Ob die Maus einen Abstand von der Start-Position hat.
                        if (Math.Abs(e.X - steuerbareMaPos.X) <= SystemParameters.MinimumHorizontalDragDistance
                        && Math.Abs(e.Y - steuerbareMaPos.Y) <= SystemParameters.MinimumVerticalDragDistance) return;

                        // Reached only after the cursor has moved beyond the system drag distance
                        // on at least one axis. For example, with a minimum of 4, moving 3 px
                        // right and 5 px down qualifies. A default position means no press was
                        // recorded, so no band is started.
                        if (steuerbareMaPos != default(Point))
                        {
                            using (Teigha.GraphicsSystem.View view = CADengineService.GibSingleton().HelperDevice.ActiveView)
                            {
                                // The band is anchored at the press point in world coordinates.
                                // StartSelPoint keeps the pixel coordinates, because
                                // SelektiereObjekteInBereich is called with pixels.
                                Gummiband = new Gummiband(Punkt.GibWCS(steuerbareMaPos.X, steuerbareMaPos.Y).GibPoint3d());
                                view.Add(Gummiband);

                                CADengineService.GibSingleton().StartSelPoint = new Teigha.Geometry.Point2d(steuerbareMaPos.X, steuerbareMaPos.Y);

                                Zeichnung.AktualisiereMinimal();
                                GummibandAktiv = true;
                            }
                        }
                    }
                    break;

                case MouseButtons.None:
                    // With no button held, a band opened by a click, through the mouse-up path,
                    // follows the cursor until the next press closes it.
                    if (GummibandAktiv && Gummiband != null)
                    {
                        Gummiband.SetValue(Griffe.GripAux.ToEyeToWorld(CADengineService.GibSingleton().HelperDevice, e.X, e.Y));
                        Zeichnung.AktualisiereMinimal();
                    }
                    else
                    {
                        // Only selectable objects that are not yet selected count as hits. All
                        // other highlights are removed first, while the hits stay highlighted.
                        List<ObjektID> treffer = Selektion.FindeSelektierbareUnselektierteObjekteAnPos(e.X, e.Y);

                        Selektion.HebeObjekteNichtHervorAlleAußer(treffer);

                        Selektion.HebeObjekteHervor(treffer);
                    }
                    break;
            }
        }
        #endregion
        #region On_Mouse_Up

        /// <summary>
        /// Selektiert die Objekte im Gummiband oder beginnt ein neues Gummiband.
        /// </summary>
        /// <param name="sender">Das Zeichnungsfeld welches das Event Gemeldet hat.</param>
        /// <param name="e">Die Maus Ereignisdaten.</param>
        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (Selektion.Selektionsart == Selektion.SelektionsArt.Nicht) return;

            switch (e.Button)
            {
                case MouseButtons.Left:
                    // The press already selected something, so this release only clears the flag.
                    if (istErstSelektiert)
                    {
                        istErstSelektiert = false;
                    }
                    else if (GummibandAktiv)
                    {
                        // A band opened by dragging is closed on release, with the same
                        // clear-or-add rule as a press.
                        if (Einstellungen.Programm.EigenschaftenListe.EigenschaftenBool["LoeschenVorSelektion"]
                            && !istStrgAktiv)
                        {
                            Selektion.Lösche();
                        }

                        Selektion.SelektiereObjekteInBereich(
                                (int)CADengineService.GibSingleton().StartSelPoint.X,
                                (int)CADengineService.GibSingleton().StartSelPoint.Y,
                                e.X,
                                e.Y);

                        LöscheGummiband();
                    }
                    else
                    {
                        // The press hit nothing and no band is open. The condition uses OR: the
                        // release opens a band at the release point if it stays within the drag
                        // distance on either axis. For example, a press at (100,100) and a release
                        // at (102,150) qualifies because X differs by 2.
                        if (Math.Abs(e.X - steuerbareMaPos.X) <= SystemParameters.MinimumHorizontalDragDistance
                        || Math.Abs(e.Y - steuerbareMaPos.Y) <= SystemParameters.MinimumVerticalDragDistance)
                        {
                            using (Teigha.GraphicsSystem.View view = CADengineService.GibSingleton().HelperDevice.ActiveView)
                            {
                                Gummiband = new Gummiband(Punkt.GibWCS(e.X, e.Y).GibPoint3d());
                                view.Add(Gummiband);

                                CADengineService.GibSingleton().StartSelPoint = new Teigha.Geometry.Point2d(e.X, e.Y);

                                Zeichnung.AktualisiereMinimal();
                                GummibandAktiv = true;
                            }
                        }
                    }
                    break;
            }
            // Runs after every release of any button, so a later move without a press cannot start
            // a band.
            steuerbareMaPos = default(Point);
        }
        #endregion
        #region On_Mouse_Click

        /// <summary>
        /// Selektiert ein Objekt im Mausbereich.
        /// </summary>
        /// <param name="sender">Das Zeichnungsfeld welches das Event Gemeldet hat.</param>
        /// <param name="e">Die Maus Ereignisdaten.</param>
        public override void OnMouseClick(object sender, MouseEventArgs e)
        {
            if (Selektion.Selektionsart == Selektion.SelektionsArt.Nicht) return;

            switch (e.Button)
            {
                case MouseButtons.Right:
                    // A right click selects at the cursor only when no band is open, using the
                    // same clear-or-add rule.
                    if (!GummibandAktiv)
                    {
                        if (Einstellungen.Programm.EigenschaftenListe.EigenschaftenBool["LoeschenVorSelektion"]
                            && !istStrgAktiv)
                        {
                            Selektion.Lösche();
                        }


                        Selektion.SelektiereObjekteAnPos(e.X, e.Y);
                    }
                    break;
            }
        }
        #endregion

        #region PreviewKeyDown

        /// <summary>
        /// Ergänzung um Steuerung für das Programm relevante Tastenbetätigungen freizugeben.
        /// </summary>
        /// <param name="sender">Das Zeichnungsfeld welches das Event Gemeldet hat.</param>
        /// <param name="e">Die Vorschau des Tastenereignisses.</param>
        public override void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.ControlKey:
                case Keys.Escape:
                case Keys.Delete:
                    // Marking these keys as input keys makes the control pass them to OnKeyDown
                    // instead of treating them as dialog keys.
                    e.IsInputKey = true;
                    break;
            }
        }
        #endregion
        #region OnKeyDown
        /// <summary>
        /// Löscht je nach Taste das Gummiband, die Selektion oder die selektierten Elemente.
        /// </summary>
        /// <param name="sender">Das Zeichnungsfeld welches das Event Gemeldet hat.</param>
        /// <param name="e">Die Tastaturereignisdaten.</param>
        public override void OnKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:

                    // The first Escape cancels an open band. Without a band, Escape clears the
                    // selection.
                    if (GummibandAktiv)
                    {
                        // Lösche Gummiband
                        LöscheGummiband();
                    }
                    else
                    {
                        // entselektiere alle ausgewählten Elemente
                        Selektion.Lösche();
                    }
                    e.Handled = true;
                    break;

                case Keys.Delete:

                    // Speichert die Elemente, die selektiert wurden, zwischen
                    List<ObjektID> ids = new List<ObjektID>(Selektierte);

                    // The IDs are copied before the selection is cleared. The objects are then
                    // deleted one by one, without the ZeichnungGeändert call that ElementeLösche
                    // makes.
                    Selektion.Lösche();

                    // löscht das Gummiband
                    LöscheGummiband();

                    // Löscht die Objekte
                    foreach (ObjektID id in ids)
                    {
                        Objekt.Lösche(id);
                    }

                    e.Handled = true;

                    // Deleting with the Delete key also ends the mode.
                    this.BeendeModus();
                    break;


                case Keys.ControlKey:
                    // Holding Ctrl makes the following selections additive until the key is
                    // released.
                    istStrgAktiv = true;
                    break;
            }
        }
        #endregion
        #region OnKeyup

        /// <summary>
        /// Ergänzt um die relevanten Tastenanschläge.
        /// </summary>
        /// <param name="sender">Das Zeichnungsfeld welches das Event Gemeldet hat.</param>
        /// <param name="e">Die Tastaturereignisdaten.</param>
        public override void OnKeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.ControlKey:
                    // Releasing Ctrl restores replacing selection, as far as the
                    // "LoeschenVorSelektion" setting asks for it.
                    istStrgAktiv = false;
                    break;
            }
        }
        #endregion
        #endregion
    }
}
