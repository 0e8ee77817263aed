/*
 * ElementBearbeiten is an exclusive mode for editing selected elements through their grips. A left
 * press on a grip starts a drag in the grip manager, left-button moves update it, and the release
 * ends it. A release with no movement opens a menu instead: the left button opens the grip input
 * menu and the right button opens the object grip menu. The three flags are shared by the mouse
 * handlers, and _mouseMoved is how OnMouseUp tells a drag from a click. Hovering with no button
 * either highlights grips or ends the mode, and deactivation cancels any drag and closes the
 * menus.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Sollavex.CAD.EngineDWG.Auswahl;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Griffe;
using Sollavex.CAD.EngineDWG.Modus.KontextMenü;

namespace Sollavex.CAD.EngineDWG.Modus
{
    /// <summary>
    /// Beschreibt den Modus in dem Elemente vergrößert,verkleinert und turned werden können
    /// </summary>
    class ElementBearbeiten : ModusBasis
    {
        #region Felder

        /// <summary>
        /// Gibt an dass ein Ziehprozess gerade im Gange ist
        /// </summary>
        private bool _bearbeitenAktiv;

        /// <summary>
        /// Set from the result of showing a menu in OnMouseUp; while it is true, left presses and
        /// drags are ignored and the next click without movement ends the mode.
        /// </summary>
        private bool _kontextMenüAktiv;

        /// <summary>
        /// Set only by a left-button move during an active edit, and reset on every release and on
        /// deactivation.
        /// </summary>
        private bool _mouseMoved;

        #endregion
        #region Eigenschaften

        /// <summary>
        /// Gibt an dass ein Ziehprozess gerade im Gange ist
        /// </summary>
        public bool BearbeitenAktiv { get => _bearbeitenAktiv; private set => _bearbeitenAktiv = value; }

        #endregion

        #region Eigenschaft KontextMenu

        /// <summary>
        /// ISt das Kontextmenu zum zeichnen eines Griffs  schon aktiv
        /// </summary>
        private bool KontextMenü
        {
            get { return _kontextMenüAktiv; }
            set { _kontextMenüAktiv = value; }
        }
        #endregion

        /// <summary>
        /// Live list from Selektion; the hover branch of OnMouseMove only looks for grips when it
        /// holds at least one ID.
        /// </summary>
        public List<ObjektID> Selektierte => Selektion.Selektierte;
        /// <summary>
        /// Read from the engine singleton on each access, so every handler talks to the same grip
        /// manager.
        /// </summary>
        protected GripManagerBasis GripManager => CADengineService.GibSingleton().GripManager;

        #region Eigenschaft ObjektGriffKontextMenü
        /// <summary>
        /// Gibt das ObjektGriff-KontextMenü des Hovers wieder.
        /// </summary>
        /// <remarks>
        /// Allgemeiner Zugriff auf das Kontextmenü aus der BearbeitungModus-Klasse.
        /// </remarks>
        internal ObjektGriffKontextMenü ObjektGriffKontextMenü => BearbeitungsModus.ObjektGriffKontextMenü;
        #endregion

        #region Eigenschaft ObjektGriffKontextMenüEingabe

        /// <summary>
        /// Gibt das Kontextmenü für die Griffbearbeitung wieder.
        /// </summary>
        /// <remarks>
        /// Allgemeiner Zugriff auf das Kontextmenü aus der BearbeitungsModus-Klasse.
        /// </remarks>
        internal ObjektGriffKontextMenüEingabe ObjektGriffKontextMenüEingabe
        {
            // The menu is stored in BearbeitungsModus, and OnMouseUp replaces it with the menu
            // chosen for the clicked grip, which may be null.
            get { return BearbeitungsModus.ObjektGriffKontextMenüEingabe; }
            set { BearbeitungsModus.ObjektGriffKontextMenüEingabe = value; }
        }

        #endregion


        #region Konstruktoren

        /// <summary>
        /// Konstruktor zur instanziierung der BearbeiteElemente Klasse
        /// </summary>
        public ElementBearbeiten()
        {
            ModusTyp = ModusTyp.ElementBearbeiten;
            ModusArt = ModusArt.Exklusiv;
            BearbeitenAktiv = false;
            KontextMenü = false;
        }
        #endregion

        #region Methoden

        protected override void BeiAktivierung()
        {
        }

        protected override void BeiDeaktivierung()
        {
            // A drag still running when the mode is left is cancelled through the grip manager,
            // not ended at a position.
            if (BearbeitenAktiv)
            {
                GripManager.BearbeiteGriffAbbruch();
                BearbeitenAktiv = false;
            }
            // The input menu is null until a left click has produced one, hence the
            // null-conditional call.
            ObjektGriffKontextMenüEingabe?.Schliesse();
            ObjektGriffKontextMenü.Lösche();
            KontextMenü = false;
            _mouseMoved = false;
            Zeichnung.AktualisiereMinimal();
        }

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Every press first cancels any pending edit, so the BearbeitenAktiv set by OnMouseUp
            // when it opens a menu does not carry into the next press.
            GripManager.BearbeiteGriffAbbruch();
            BearbeitenAktiv = false;

            switch (e.Button)
            {
                case MouseButtons.Left:
                    if (!KontextMenü)
                    {
                        List<GriffInfo> infos = GripManager.GibGriffInfos(e.X, e.Y);
                        // Only the first grip info at the position counts, and triangle and square
                        // grips never start a drag. If the first info is a triangle, no drag
                        // starts, left moves do nothing, and a release without movement opens the
                        // input menu instead.
                        if (infos.Count > 0 && infos[0].Typ != GriffInfo.GriffTyp.Dreieck && infos[0].Typ != GriffInfo.GriffTyp.Quadrat && GripManager.BearbeiteGriffStart(e.X, e.Y))
                        {
                            BearbeitenAktiv = true;
                        }
                    }
                    break;
            }
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
            case MouseButtons.None:
                // Outside an edit, the mode stays only while a selection exists and grips under
                // the cursor get highlighted. With an empty selection it ends at once, wherever
                // the pointer is.
                if (!BearbeitenAktiv)
                {
                    if (Selektierte.Count > 0 && GripManager.HebeGriffeHervorAnPosition(e.X, e.Y))
                    {
                        Zeichnung.AktualisiereMinimal();
                    }
                    else
                        BeendeModus();
                }
                break;

            case MouseButtons.Left:
                if (!KontextMenü)
                {
                    if (BearbeitenAktiv)
                    {
                        // Marks the gesture as a drag so OnMouseUp finishes the edit instead of
                        // opening a menu.
                        _mouseMoved = true;
                        GripManager.BearbeiteGriffUpdate(e.X, e.Y);
                        Zeichnung.AktualisiereMinimal();
                    }
                }
                break;
            }
        }

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (!_mouseMoved)
            {
                // A menu is already open, so a click without movement leaves the mode.
                if (KontextMenü)
                {
                    BeendeModus();
                }
                else
                {
                    switch (e.Button)
                    {
                        //Wenn die linke Maustaste gedrückt wird, und es einen Griff unter der Maus gibt, 
                        //wird der Griffbearbeitung-KontextMenü angezeigt.
                        case MouseButtons.Left:
                            var infos = GripManager.GibGriffInfos(e.X, e.Y);
                            if (infos.Count > 0)
                            {
                                // The menu is chosen from the event and all grip infos but
                                // associated only with the first one. KontextMenü ends up false if
                                // no menu is returned or none is shown.
                                ObjektGriffKontextMenüEingabe = ObjektGriffKontextMenüEingabe.GibEingabemenüFürGriff(e, infos);
                                ObjektGriffKontextMenüEingabe?.Assoziiere(this, GripManager, infos[0]);
                                KontextMenü = ObjektGriffKontextMenüEingabe?.ZeigeKontextMenü(e.X, e.Y) ?? false;
                                // Set even when no menu appears; the next press cancels it.
                                BearbeitenAktiv = true;
                            }

                            break;
                        //Wenn die rechte Maustaste losgelassen wird, und es sich bei dem Griff unter der Maus
                        //um einen Objektgriff handelt, wird der KontextMenü-Bearbeitung angezeigt.
                        case MouseButtons.Right:
                            List<GriffInfo> infosObjKlick = GripManager.GibGriffInfos(e.X, e.Y);

                            // Only the two object grip types open the object grip menu; a right
                            // click on other grip types changes nothing.
                            if (infosObjKlick.Count > 0 &&
                                (infosObjKlick[0].Typ == GriffInfo.GriffTyp.Objektgriff ||
                                 infosObjKlick[0].Typ == GriffInfo.GriffTyp.ObjektgriffMitte))
                            {
                                ObjektGriffKontextMenü.Assoziiere(this, GripManager);
                                KontextMenü = ObjektGriffKontextMenü?.ZeigeKontextMenü(infosObjKlick[0], e.X, e.Y) ?? false;
                                BearbeitenAktiv = true;
                            }
                            break;
                    }
                }
            }
            else
            {
                // The release position is passed to the grip manager, and only a left release
                // without an open menu ends the drag.
                if (BearbeitenAktiv)
                {
                    if (!KontextMenü)
                    {
                        if (e.Button == MouseButtons.Left)
                        {
                            GripManager.BearbeiteGriffEnde(e.X, e.Y);
                            BearbeitenAktiv = false;
                        }
                    }
                }
            }
            // Every release repaints and clears the movement flag, so each gesture starts as a
            // click.
            Zeichnung.AktualisiereMinimal();
            _mouseMoved = false;
        }

        public override void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                case Keys.Delete:
                    // Marking these keys as input keys makes WinForms raise KeyDown for them
                    // instead of treating them as dialog keys.
                    e.IsInputKey = true;
                    break;
            }
        }

        public override void OnKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    // Escape clears the selection only when no edit is active, but it ends the
                    // mode in both cases.
                    if (!BearbeitenAktiv)
                    {
                        Selektion.Lösche();
                    }
                    e.Handled = true;
                    BeendeModus();
                    break;

                case Keys.Delete:
                    if (!BearbeitenAktiv)
                    {
                        // The IDs are copied first, so the objects to delete are fixed before the
                        // selection is cleared. With an edit active, Delete does nothing and stays
                        // unhandled.
                        var zuLöschendeObjekte = new List<ObjektID>(Selektierte);
                        Selektion.Lösche();
                        Objekt.Lösche(zuLöschendeObjekte);
                        e.Handled = true;
                        BeendeModus();
                    }
                    break;
            }
        }

        #endregion
    }
}
