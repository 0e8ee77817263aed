using static Sollavex.Gemeinsam.Basis.Einstellung.Befehl;
using Sollavex.CAD.EngineDWG.Ansicht;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using Key = System.Windows.Input.Key;
using KeyInterop = System.Windows.Input.KeyInterop;
using Logbuch = Sollavex.Gemeinsam.Logbuch;
using Sollavex.CAD.EngineDWG.Befehle;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;

namespace Sollavex.CAD.EngineDWG.Modus
{

    /// <summary>
    /// Diese Klasse verwaltet alle Bearbeitungs- und Zeichnungsmodi. Zusätzlich stellt sie alle Events
    /// bereit, welche in den einzelnen Modi ausgelöst werden.
    /// </summary>
    internal class BearbeitungsModus : CADeditorBasis
    {
        /// <summary>
        /// Die auswählbaren Modi.
        /// </summary>
        private Dictionary<ModusTyp, ModusBasis> modi;

        /// <summary>
        /// Die Hintergrundmodi, die neben dem aktiven Modus laufen.
        /// </summary>
        private Dictionary<ModusTyp, ModusBasis> hintergrundModi;

        /// <summary>
        /// Der aktive Modus.
        /// </summary>
        public ModusTyp ModusAktiv { get; private set; }

        /// <summary>
        /// Sind die Events aktiv?
        /// </summary>
        public bool Initialisiert { get; private set; }

        /// <summary>
        /// Das Kontextmenü bei Objektgriff.
        /// </summary>
        internal KontextMenü.ObjektGriffKontextMenü ObjektGriffKontextMenü { get; private set; }

        internal KontextMenü.ObjektGriffKontextMenüEingabe ObjektGriffKontextMenüEingabe { get; set; }

        /// <summary>
        /// Der Hintergrund besitzt einen eigenen Modus zur Bearbeitung.
        /// </summary>
        private Hintergrund Hintergrund => hintergrundModi[ModusTyp.Hintergrund] as Hintergrund;

        /// <summary>
        /// Der Modus, bei dem man den Ausschnitt der Ansicht bewegen kann.
        /// </summary>
        public AnsichtVerschieben AnsichtVerschieben => modi[ModusTyp.AnsichtVerschieben] as AnsichtVerschieben;

        /// <summary>
        /// Der Modus, bei dem das Verschieben von Elementen realiert wird. 
        /// Das Verschieben von Elementen kann auch in anderen Modi eingeleitet werden
        /// (getrennt vom Modus als Erweiterung, dort steht aber nur das Verschieben zur Verfügung).
        /// </summary>
        public ElementVerschieben ElementVerschieben => modi[ModusTyp.ElementVerschieben] as ElementVerschieben;

        /// <summary>
        /// Der Modus hinter den Selektieren Befehlen.
        /// </summary>
        public Selektieren Selektieren => modi[ModusTyp.Selektieren] as Selektieren;

        /// <summary>
        /// Der Modus, bei dem der Blickwinkel auf die Zeichnung geändert wird.
        /// </summary>
        public Orbit Orbit => modi[ModusTyp.Orbit] as Orbit;

        /// <summary>
        /// Der Modus zum Zoomen.
        /// </summary>
        public Zoomen Zoomen => modi[ModusTyp.Zoomen] as Zoomen;

        /// <summary>
        /// Der Modus, in dem die Schaltflächenbefehle ausgeführt werden.
        /// </summary>
        public SchaltflächeAuslösen SchaltflächeAuslösen => modi[ModusTyp.SchaltflächeAuslösen] as SchaltflächeAuslösen;

        /// <summary>
        /// Der Modus, in dem das Bearbeiten ausgewählter Elemente (Befehl TE)
        /// realisiert wird (Hier findet die Steuerung statt, wie und welche Teilfunktionen
        /// ausgelöst werden).
        /// </summary>
        public ElementBearbeiten ElementBearbeiten => modi[ModusTyp.ElementBearbeiten] as ElementBearbeiten;

        /// <summary>
        /// Das Angzeigen des Gitters in der Zeichnung.
        /// Nicht zu verwechseln mit dem Raster (Rastern) bzw. den Zeichnungsraster.
        /// </summary>
        public Gitter Gitter { get; set; }

        /// <summary>
        /// Der Zeichnungsmodus.
        /// </summary>
        public ZeichnenBasis Zeichnen { get; set; }


        #region Eventhandler

        public event TasteGedrücktEvent TasteGedrücktEreignis;

        public event PositionAnzeigenEvent PositionAnzeigenEreignis;

        public event AuswahlAktiviertEvent AuswahlAktiviertEreignis;

        public event AuswahlGeändertEvent AuswahlGeändertEreignis;

        public event AuswahlGeändertIdsEvent AuswahlGeändertIdsEreignis;

        public event ZeichnungGeändertEvent ZeichnungGeändertEreignis;

        public event ZeichnungUngeändertEvent ZeichnungUngeändertEreignis;

        public event ZeichnungSpeichernStartEvent ZeichnungSpeichernStartEreignis;

        public event ZeichnungSpeichernEndeEvent ZeichnungSpeichernEndeEreignis;

        public event ZeichnungSpeichernFehlerEvent ZeichnungSpeichernFehlerEreignis;

        #endregion

        /// <summary>
        /// Initialisiert das Objekt.
        /// </summary>
        public BearbeitungsModus()
        {
            try
            {
                // Failure to load the module, shown by a null result or an exception, is only
                // logged. Construction goes on without it.
                if (Teigha.Runtime.SystemObjects.DynamicLinker.LoadApp("TD_BRep_4.3_11", false, false) == null)
                {
                    Logbuch.Fehler.Info("no register TrueDraw.Brep namespace in this executable");
                }
            }
            catch (Exception e)
            {
                Logbuch.Fehler.Info(e, true);
            }
            
            Gitter = new Gitter();
            Zeichnen = new RoteLinie();

            // This fixed set decides which types AktiviereModus accepts. Only the Zeichnen entry
            // is replaced later, by AktiviereModus(ZeichnenBasis).
            modi = new Dictionary<ModusTyp, ModusBasis>
            {
                { ModusTyp.Selektieren, new Selektieren() },
                { ModusTyp.Zoomen, new Zoomen() },
                { ModusTyp.AnsichtVerschieben, new AnsichtVerschieben() },
                { ModusTyp.Orbit, new Orbit() },
                { ModusTyp.Zeichnen, Zeichnen },
                { ModusTyp.SchaltflächeAuslösen, new SchaltflächeAuslösen() },
                { ModusTyp.ElementVerschieben, new ElementVerschieben() },
                { ModusTyp.ElementBearbeiten, new ElementBearbeiten() }
            };

            // Background modes are kept apart from modi. They run alongside the active mode and
            // are never chosen by AktiviereModus.
            hintergrundModi = new Dictionary<ModusTyp, ModusBasis>
            {
                { ModusTyp.Hintergrund, new Hintergrund() },
                { ModusTyp.SelektierenPrüfen, new SelektierenPrüfen() },
                { ModusTyp.CADBefehlDauereingabe, new CADBefehlDauereingabe() }
            };

            ObjektGriffKontextMenü = new KontextMenü.ObjektGriffKontextMenü();
            ObjektGriffKontextMenüEingabe = new KontextMenü.ObjektGriffKontextMenüEingabe();
            // Initialisiert must be false here, because Initialisiere attaches the handlers only
            // when it is not set.
            Initialisiert = false;
            // Initialisiere uses CADeditorForm.PanelViewer and the Hintergrund property. The form
            // must be reachable at construction, and hintergrundModi must already be filled.
            Initialisiere();
        }


        /// <summary>
        /// Trennt das Objekt von basis.CADeditorForm.Viewer.
        /// </summary>
        public void Dispose()
        {
            // Only the event handlers are detached here. The modes themselves are not deactivated.
            Deinitialisiere();
            CADeditorForm.MouseWheel -= OnMouseWheel;
        }

        /// <summary>
        /// Setzt die Eventhandler.
        /// </summary>
        public void Initialisiere()
        {
            // The flag makes repeated calls harmless: handlers are attached only once, so no event
            // reaches a mode twice.
            if (!Initialisiert)
            {
                CADeditorForm.PanelViewer.MouseClick += OnMouseClick;
                CADeditorForm.PanelViewer.MouseEnter += OnMouseEnter;
                CADeditorForm.PanelViewer.MouseLeave += OnMouseLeave;
                CADeditorForm.PanelViewer.MouseMove += OnMouseMove;
                CADeditorForm.PanelViewer.MouseDown += OnMouseDown;
                CADeditorForm.PanelViewer.MouseUp += OnMouseUp;
                CADeditorForm.PanelViewer.MouseWheel += OnMouseWheel;
                CADeditorForm.PanelViewer.PreviewKeyDown += OnPreviewKeyDown;
                CADeditorForm.PanelViewer.KeyDown += OnKeyDown;
                CADeditorForm.PanelViewer.KeyUp += OnKeyUp;
                Hintergrund.PositionAnzeigenEreignis += Hintergrund_PositionAnzeigenEreignis;
                Initialisiert = true;
            }
        }

        /// <summary>
        /// Trennt die Eventhandler.
        /// </summary>
        public void Deinitialisiere()
        {
            // Handlers are detached only if they were attached, which keeps Initialisiere and
            // Deinitialisiere paired.
            if (Initialisiert)
            {
                CADeditorForm.PanelViewer.MouseClick -= OnMouseClick;
                CADeditorForm.PanelViewer.MouseEnter -= OnMouseEnter;
                CADeditorForm.PanelViewer.MouseLeave -= OnMouseLeave;
                CADeditorForm.PanelViewer.MouseMove -= OnMouseMove;
                CADeditorForm.PanelViewer.MouseDown -= OnMouseDown;
                CADeditorForm.PanelViewer.MouseUp -= OnMouseUp;
                CADeditorForm.PanelViewer.MouseWheel -= OnMouseWheel;
                CADeditorForm.PanelViewer.PreviewKeyDown -= OnPreviewKeyDown;
                CADeditorForm.PanelViewer.KeyDown -= OnKeyDown;
                CADeditorForm.PanelViewer.KeyUp -= OnKeyUp;
                Hintergrund.PositionAnzeigenEreignis -= Hintergrund_PositionAnzeigenEreignis;
                Initialisiert = false;
            }
        }

        /// <summary>
        /// Aktiviert den Standardmodus (Selektieren) 
        /// und alle Hintergrundmodi.
        /// </summary>
        public void Aktiviere()
        {
            // Before the editor base is initialised, this call does nothing and no mode becomes
            // active.
            if (!IstCADeditorInitialisiert())
            {
                return;
            }
            
            // Background modes are started before the default mode, so they already receive input
            // once Selektieren is running.
            foreach (var aba in hintergrundModi)
            {
                aba.Value.Aktiviere();
            }

            AktiviereModus(ModusTyp.Selektieren);
        }

        /// <summary>
        /// Beendet den aktuellen Modus.
        /// </summary>
        public void Deaktiviere()
        {
            if (!IstCADeditorInitialisiert())
            {
                return;
            }
            // Only background modes that are currently active are deactivated, so Deaktiviere is
            // not called twice on the same mode.
            foreach (var aba in hintergrundModi)
            {
                if (aba.Value.Aktiv)
                {
                    aba.Value.Deaktiviere();
                }
            }

            // ZuVergeben stands for "no active mode" and is never a key in modi. Every access to
            // modi[ModusAktiv] is therefore guarded by this check.
            if (ModusAktiv != ModusTyp.ZuVergeben)
            {
                modi[ModusAktiv].Deaktiviere();
                ModusAktiv = ModusTyp.ZuVergeben;
            }
        }

        /// <summary>
        /// Aktiviert einen Modus
        /// </summary>
        public void AktiviereModus(ModusTyp typ = ModusTyp.Selektieren)
        {
            if (!IstCADeditorInitialisiert())
            {
                Logbuch.Fehler.Info("CAD3D CADeditorBasis wurde nicht initialisiert");
                return;
            }
            // Requesting a type that is not a key in modi, such as a background type or
            // ZuVergeben, only logs and leaves the current mode unchanged.
            if (!modi.ContainsKey(typ))
            {
                Logbuch.Fehler.Info("Es wurde versucht einen nicht existenten Modus zu aktivieren!");
                return;
            }

            // All other active modes are deactivated before the new one is activated, so only one
            // mode in modi is active at a time. The requested mode is not deactivated first, even
            // if it is already active; it only gets Aktiviere again.
            foreach (var aba in modi)
            {
                if (aba.Value.ModusTyp != typ && aba.Value.Aktiv)
                {
                    aba.Value.Deaktiviere();
                }
            }

            modi[typ].Aktiviere();
            ModusAktiv = typ;

            if (typ == ModusTyp.Selektieren)
            {
                // Subscribers of AuswahlAktiviertEreignis hear only of a switch to Selektieren,
                // not of other modes.
                AuswahlAktiviertEreignis?.Invoke();
            }
            // The focus goes back to the editor after every switch so that following key input
            // reaches the panel handlers.
            CADeditorForm.SetzeFokus();
        }

        /// <summary>
        /// Aktiviert einen Zeichenmodus.
        /// </summary>
        /// <param name="zeichnen">Der neue Zeichnen-Modus.</param>
        public void AktiviereModus(ZeichnenBasis zeichnen)
        {
            // The old drawing mode is deactivated before it leaves the dictionary, because
            // afterwards this class can no longer reach it. It is also removed before Add, since
            // Add throws on a key that already exists.
            if (modi.ContainsKey(ModusTyp.Zeichnen))
            {
                modi[ModusTyp.Zeichnen].Deaktiviere();
                modi.Remove(ModusTyp.Zeichnen);
            }
            modi.Add(ModusTyp.Zeichnen, zeichnen);
            // The property is set to the same instance that now sits in modi, so Zeichnen and
            // modi[ModusTyp.Zeichnen] refer to one object.
            Zeichnen = zeichnen;

            AktiviereModus(ModusTyp.Zeichnen);
        }

        /// <summary>
        /// Deaktiviert einen Modus.
        /// </summary>
        /// <param name="typ"></param>
        public void DeaktiviereModus(ModusTyp typ)
        {
            // The given mode is deactivated only if it is the active one. The call ends in
            // Selektieren in every case, even when another mode was active and gets replaced.
            if (ModusAktiv == typ)
            {
                modi[ModusAktiv].Deaktiviere();
                ModusAktiv = ModusTyp.ZuVergeben;
            }
            AktiviereModus();
        }

        /// <summary>
        /// Deaktiviert den aktuellen Modus (wechselt in den Standardmodus).
        /// </summary>
        public void DeaktiviereAktivenModus()
        {
            // After this the editor is always back in Selektieren. Calling it while nothing is
            // active just activates Selektieren.
            if (ModusAktiv != ModusTyp.ZuVergeben)
            {
                modi[ModusAktiv].Deaktiviere();
                ModusAktiv = ModusTyp.ZuVergeben;
            }
            AktiviereModus();
        }

        /// <summary>
        /// Löscht die Zeichnungshilfen.
        /// </summary>
        public void LöscheZeichnungsHilfen()
        {
            // Removing the drawing aids clears the selection and also turns the grid off.
            Selektieren.Lösche();
            Gitter.Deaktiviere();
        }

        /// <summary>
        /// Schaltet die Zeichnungshilfen ein oder aus.
        /// </summary>
        /// <param name="istSichtbar"></param>
        public void ZeigeZeichnungsHilfen(bool istSichtbar)
        {
            // Nothing happens unless the drawing variable is active. In that case the variable is
            // set to active again after the visibility changes.
            if (Gitter.IstZeichnungsVariableAktiv())
            {
                Gitter.ZeigeAn(istSichtbar);
                Gitter.AktiviereZeichnungsVariable(true);
            }
        }

        /// <summary>
        /// Liefert die aktuelle Mausposition.
        /// </summary>
        /// <param name="x">Die x-Komponente.</param>
        /// <param name="y">Die y-Komponente.</param>
        /// <returns>Die aktuelle Mausposition.</returns>
        public PointF Position(int x, int y)
        {
            if (!IstCADeditorInitialisiert())
            {
                // Before initialisation the origin is returned instead of a converted position.
                return new Point();
            }
            // Pixel coordinates are converted to world coordinates. Narrowing them to float can
            // lose precision for large drawing coordinates.
            var punkt = Elemente.Punkt.GibWCS(x, y);

            return new PointF((float)punkt.X, (float)punkt.Y);
        }

        /// <summary>
        /// Aktiviert für die CADeditorForm das MouseWheel-Event.
        /// </summary>
        public void AktiviereMouseWheel()
        {
            // Removing the handler before adding it makes this call repeatable. However often it
            // runs, OnMouseWheel is attached to the form only once, so a wheel step is never
            // handled twice.
            CADeditorForm.MouseWheel -= OnMouseWheel;
            CADeditorForm.MouseWheel += OnMouseWheel;
        }

        /// <summary>
        /// Aktiviert einen Modus. Nur das Verschieben von Elementen ist möglich.
        /// </summary>
        public void AktiviereElementVerschieben()
        {
            AktiviereModus(ModusTyp.ElementVerschieben);
            // Switching into the mode comes first, so DirektVerschieben runs on an already active
            // instance.
            if (modi[ModusTyp.ElementVerschieben] is ElementVerschieben verschieben)
            {
                verschieben.DirektVerschieben();
            }
        }

        /// <summary>
        /// Meldet das TasteGedrückt-Event bei den Dauermodi an.
        /// </summary>
        public void TasteGedrücktMeldeAn(ModusTyp modusTyp, ref BefehlCAD befehlCAD)
        {
            if (modusTyp == ModusTyp.CADBefehlDauereingabe)
            {
                // Attaching only takes place while the continuous input mode is active. If it is
                // not, the call has no effect.
                if (hintergrundModi[ModusTyp.CADBefehlDauereingabe] is CADBefehlDauereingabe dauereingabe && dauereingabe.Aktiv)
                {
                    dauereingabe.TasteGedrücktEreignis += befehlCAD.TasteGedrücktEreignis;
                }
            }
        }

        /// <summary>
        /// Meldet das TasteGedrückt-Event bei den Dauermodi ab.
        /// </summary>
        public void TasteGedrücktMeldeAb(ModusTyp modusTyp, ref BefehlCAD befehlCAD)
        {
            if (modusTyp == ModusTyp.CADBefehlDauereingabe)
            {
                // Detaching does not check Aktiv. It also takes effect if the mode was
                // deactivated in the meantime.
                if (hintergrundModi[ModusTyp.CADBefehlDauereingabe] is CADBefehlDauereingabe dauereingabe)
                {
                    dauereingabe.TasteGedrücktEreignis -= befehlCAD.TasteGedrücktEreignis;
                }
            }
        }


        #region Events

        private void Hintergrund_PositionAnzeigenEreignis(PositionEventArgs e)
        {
            PositionAnzeigenEreignis?.Invoke(e);
        }

        private void Hintergrund_TasteGedrücktEreignis(Key e)
        {
            TasteGedrücktEreignis?.Invoke(e);
        }

        /// <summary>
        /// Active background modes get each click before the active mode, in dictionary order. The
        /// active mode is called even after a background mode has dealt with the event.
        /// </summary>
        public void OnMouseClick(object sender, MouseEventArgs e)
        {
            // Zuerst prüft die Hintergrund (Modus Hintergrund und SelektierenPrüfen) mit
            foreach (var aba in hintergrundModi)
            {
                if (aba.Value.Aktiv)
                {
                    aba.Value.OnMouseClick(sender, e);
                }
            }
            if (ModusAktiv != ModusTyp.ZuVergeben)
            {
                modi[ModusAktiv].OnMouseClick(sender, e);
            }
        }

        public void OnMouseEnter(object sender, EventArgs e)
        {
            // Zuerst prüft die Hintergrund mit
            foreach (var aba in hintergrundModi)
            {
                if (aba.Value.Aktiv)
                {
                    aba.Value.OnMouseEnter(sender, e);
                }
            }
            if (ModusAktiv != ModusTyp.ZuVergeben)
            {
                modi[ModusAktiv].OnMouseEnter(sender, e);
            }
        }

        public void OnMouseLeave(object sender, EventArgs e)
        {
            // Zuerst prüft die Hintergrund mit
            foreach (var aba in hintergrundModi)
            {
                if (aba.Value.Aktiv)
                {
                    aba.Value.OnMouseLeave(sender, e);
                }
            }
            if (ModusAktiv != ModusTyp.ZuVergeben)
            {
                modi[ModusAktiv].OnMouseLeave(sender, e);
            }
        }

        public void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Zuerst prüft die Hintergrund mit
            foreach (var aba in hintergrundModi)
            {
                if (aba.Value.Aktiv)
                {
                    aba.Value.OnMouseDown(sender, e);
                }
            }
            if (ModusAktiv != ModusTyp.ZuVergeben)
            {
                modi[ModusAktiv].OnMouseDown(sender, e);
            }
        }

        public void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Zuerst prüft die Hintergrund mit
            foreach (var aba in hintergrundModi)
            {
                if (aba.Value.Aktiv)
                {
                    aba.Value.OnMouseMove(sender, e);
                }
            }
            if (ModusAktiv != ModusTyp.ZuVergeben)
            {
                modi[ModusAktiv].OnMouseMove(sender, e);
            }
        }

        public void OnMouseUp(object sender, MouseEventArgs e)
        {
            // Zuerst prüft die Hintergrund mit
            foreach (var aba in hintergrundModi)
            {
                if (aba.Value.Aktiv)
                {
                    aba.Value.OnMouseUp(sender, e);
                }
            }
            if (ModusAktiv != ModusTyp.ZuVergeben)
            {
                modi[ModusAktiv].OnMouseUp(sender, e);
            }
        }

        public void OnMouseWheel(object sender, MouseEventArgs e)
        {
            // Zuerst prüft die Hintergrund mit
            foreach (var aba in hintergrundModi)
            {
                if (aba.Value.Aktiv)
                {
                    aba.Value.OnMouseWheel(sender, e);
                }
            }
            if (ModusAktiv != ModusTyp.ZuVergeben)
            {
                modi[ModusAktiv].OnMouseWheel(sender, e);
            }
        }

        public void OnDragOver(object sender, MouseEventArgs e)
        {
        }

        public void OnDragDrop(object sender, MouseEventArgs e)
        {
        }

        public void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Zuerst prüft die Hintergrund mit
            foreach (var aba in hintergrundModi)
            {
                if (aba.Value.Aktiv)
                {
                    aba.Value.OnPreviewKeyDown(sender, e);
                }
            }
            if (ModusAktiv != ModusTyp.ZuVergeben)
            {
                modi[ModusAktiv].OnPreviewKeyDown(sender, e);
            }
            // Setting IsInputKey marks Ctrl and Escape as normal input for the panel. They then
            // reach OnKeyDown instead of being taken as dialog keys by the form.
            switch (e.KeyCode)
            {
                case Keys.ControlKey:
                case Keys.Escape:
                    {
                        e.IsInputKey = true;
                        break;
                    }
            }
        }

        /// <summary>
        /// The order is the same as for mouse input: background modes first, then the active mode,
        /// and only then the key event for subscribers.
        /// </summary>
        public void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Zuerst prüft die Hintergrund mit.
            foreach (var aba in hintergrundModi)
            {
                if (aba.Value.Aktiv)
                {
                    aba.Value.OnKeyDown(sender, e);
                }
            }

            if (ModusAktiv != ModusTyp.ZuVergeben)
            {
                modi[ModusAktiv].OnKeyDown(sender, e);
            }

            // TasteGedrücktEreignis is raised only when no background mode and no active mode has
            // set e.Handled. A mode that handles a key itself keeps that key from the subscribers.
            if (!(TasteGedrücktEreignis is null) && !e.Handled)
            {
                // KeyEventArgs carries a Windows Forms key code, but subscribers expect a WPF Key.
                // The code is mapped through its virtual key value.
                var taste = KeyInterop.KeyFromVirtualKey((int)e.KeyCode);
                TasteGedrücktEreignis.Invoke(taste);
            }
        }

        public void OnKeyUp(object sender, KeyEventArgs e)
        {
            // Zuerst prüft die Hintergrund mit
            foreach (var aba in hintergrundModi)
            {
                if (aba.Value.Aktiv)
                {
                    aba.Value.OnKeyUp(sender, e);
                }
            }

            if (ModusAktiv != ModusTyp.ZuVergeben)
            {
                modi[ModusAktiv].OnKeyUp(sender, e);
            }
        }

        /// <summary>
        /// Wird bei einer Veränderung der Auswahl ausgelößt.
        /// </summary>
        /// <param name="elementtypListe">Die Liste der ausgewählten Elementtypen.</param>
        public void AuswahlGeändert(List<Elementtyp> elementtypListe)
        {
            if (AuswahlGeändertEreignis != null)
            {
                AuswahlGeändertEreignis.Invoke(elementtypListe);
            }
        }

        /// <summary>
        /// Wird bei einer Veränderung der Auswahl ausgelößt.
        /// </summary>
        /// <param name="elementIds">Die IDs der ausgewählten Elementtypen.</param>
        public void AuswahlGeändertIds(List<ObjektID> elementIds)
        {
            if (AuswahlGeändertIdsEreignis != null)
            {
                AuswahlGeändertIdsEreignis.Invoke(elementIds);
            }
        }

        /// <summary>
        /// Wird bei einer Änderung der Zeichnung (wirklich geändert z.B. verschieben von Elementen) ausgelöst.
        /// </summary>
        public void ZeichnungGeändert()
        {
            // The change event is raised only when the working database has undo records. A call
            // that left nothing to undo does not mark the drawing as changed.
            if (ZeichnungGeändertEreignis != null && HostApplicationServices.WorkingDatabase.HasUndo)
            {
                ZeichnungGeändertEreignis.Invoke();
            }
        }

        /// <summary>
        /// Wird bei einer Änderung der Zeichnung ohne Geändertwert (z.B. Variable Layer) ausgelöst.
        /// </summary>
        public void ZeichnungUnGeändert()
        {
            ZeichnungUngeändertEreignis?.Invoke();
        }

        /// <summary>
        /// Wird gestartet, wenn die Zeichnung gespeichert wird.
        /// </summary>
        public void ZeichnungSpeichernStart()
        {
            ZeichnungSpeichernStartEreignis?.Invoke();
        }

        /// <summary>
        /// Wird gestartet, wenn die Zeichnung gespeichert ist.
        /// </summary>
        public void ZeichnungSpeichernEnde()
        {
            ZeichnungSpeichernEndeEreignis?.Invoke();
        }

        /// <summary>
        /// Wird bei einem Speicherdateifehler aufgerufen.
        /// </summary>
        /// <param name="dateifehler">Der Dateifehler beim Speichern der Zeichnung an den neuen Pfad.</param>
        public void ZeichnungSpeichernFehler(Logbuch.Fehler.DateiFehler dateifehler)
        {
            ZeichnungSpeichernFehlerEreignis?.Invoke(dateifehler);
        }

        #endregion

    }

}
