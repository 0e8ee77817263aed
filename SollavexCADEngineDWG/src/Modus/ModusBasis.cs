/*
 * Base for interactive editor modes. It holds a mode's activation state, mouse cursors, target
 * layer and rubber-band helper, and gives empty mouse and key handlers to override. Aktiviere and
 * Deaktiviere act only when the state changes, and they call the subclass hooks BeiAktivierung and
 * BeiDeaktivierung before setting Aktiv. The editor form, its BearbeitungsModus and the selection
 * are fetched from the CADengineService singleton on every access. Lösche and ZeigeAn work on the
 * layer named by LayerName and refresh the drawing afterwards, logging any exception through
 * Fehler.Info instead of passing it on.
 */
using Sollavex.CAD.EngineDWG.Auswahl;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Layerly;
using Sollavex.CAD.EngineDWG.Properties;
using Sollavex.Einstellung.Programm;
using Sollavex.Gemeinsam.Logbuch;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Sollavex.CAD.EngineDWG.Modus
{
    abstract class ModusBasis : CADeditorBasis
    {
        private bool _istAktiv;
        private bool _gummibandAktiv;
        private Gummiband _gummiband;
        private Cursor _cursor;
        private Cursor _cursorDefault;
        /// <summary>
        /// Id and name of the layer a mode works on. Lösche rebuilds the layer by name and stores
        /// the new id back here.
        /// </summary>
        private ObjektID _layerId;
        private string _layerName;
        /// <summary>
        /// Last mouse point remembered between events. Subclasses set it from MouseEventArgs X and
        /// Y, so it is in control pixel coordinates.
        /// </summary>
        private Point _punktAlt;
        private ModusTyp _modusTyp;
        private ModusArt _modusArt;

        /// <summary>
        /// Aktiviere and Deaktiviere run these hooks while Aktiv still holds its old value, so an
        /// override that checks Aktiv sees the state before the change.
        /// </summary>
        protected abstract void BeiAktivierung();
        protected abstract void BeiDeaktivierung();

        public bool Aktiv
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _istAktiv;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _istAktiv = value;
            }
        }
        public bool GummibandAktiv
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._gummibandAktiv;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._gummibandAktiv = value;
            }
        }
        protected Gummiband Gummiband
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._gummiband;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._gummiband = value;
            }
        }
        public Cursor Cursor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._cursor;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._cursor = value;
            }
        }
        public Cursor CursorDefault
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._cursorDefault;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._cursorDefault = value;
            }
        }
        public ObjektID LayerId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._layerId;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._layerId = value;
            }
        }
        protected string LayerName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._layerName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._layerName = value;
            }
        }
        protected Point PunktAlt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._punktAlt;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._punktAlt = value;
            }
        }
        public ModusTyp ModusTyp
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._modusTyp;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected set
            {
                this._modusTyp = value;
            }
        }
        public ModusArt ModusArt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._modusArt;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected set
            {
                this._modusArt = value;
            }
        }
        /// <summary>
        /// Read through the editor form on each access, so it needs the form to exist; check
        /// IstCADeditorInitialisiert first when that is not certain.
        /// </summary>
        protected static BearbeitungsModus BearbeitungsModus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return CADeditorForm.BearbeitungsModus;
            }
        }
        public Selektion Selektion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return CADengineService.GibSingleton().Selektion;
            }
        }
        /// <summary>
        /// Read from the program settings on each access, so a changed value takes effect without
        /// re-creating the mode.
        /// </summary>
        public int Toleranz
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (Einstellungen.Programm.EigenschaftenListe.EigenschaftenInt[CADengineEigenschaftenInt.EigenschaftAuswahlToleranzInPixel]);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected ModusBasis()
        {
            // Starts inactive so the first Aktiviere call runs BeiAktivierung. Both cursors start
            // as the selection cursor; subclasses may replace Cursor while CursorDefault keeps the
            // original.
            Aktiv = false;
            GummibandAktiv = false;
            this.ModusArt = ModusArt.Exklusiv;
            Cursor = KonvertiereMausCursor(Resources.Auswählen128);
            CursorDefault = KonvertiereMausCursor(Resources.Auswählen128);
            this.PunktAlt = new Point();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Aktiviere()
        {
            // Repeat calls while active do nothing. The rubber-band flag is cleared and the cursor
            // shown before the hook runs, and Aktiv is set last.
            if (this.Aktiv == false)
            {
                GummibandAktiv = false;
                SetzeMausCursor(Cursor);
                BeiAktivierung();
                this.Aktiv = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Deaktiviere()
        {
            // Does nothing when already inactive, so BeiDeaktivierung runs once per activation.
            if (this.Aktiv == true)
            {
                BeiDeaktivierung();
                this.Aktiv = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void BeendeModus()
        {
            // Asks the editor's BearbeitungsModus to deactivate its active mode; handlers call
            // this on right click or Escape to leave the mode.
            BearbeitungsModus.DeaktiviereAktivenModus();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Lösche()
        {
            // Silently returns when the editor form is missing or not yet initialised.
            if (IstCADeditorInitialisiert() == false)
            {
                return;
            }
            try
            {
                // Clearing deletes all objects on the layer and then creates the layer again by
                // name. The id returned by Layer.Erzeuge replaces LayerId, so later calls that use
                // LayerId target the recreated layer.
                if (string.IsNullOrEmpty(LayerName) == false)
                {
                    Layer.LöscheObjekte(LayerName);
                    LayerId = Layer.Erzeuge(LayerName);
                    // Both refresh variants are called here; ZeigeAn calls the same pair.
                    Zeichnung.Aktualisiere();
                    Zeichnung.Aktualisiere(true);
                }
                else
                {
                    // Without a layer name nothing is deleted, and an info message is logged
                    // instead.
                    Fehler.Info("Layer nicht vorhanden");
                }
            }
            catch (Exception exception)
            {
                // Errors are logged, not rethrown, so callers cannot tell a failed clear from a
                // successful one.
                Fehler.Info(exception, true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LöscheGummiband()
        {
            // Acts only when a rubber band exists. It removes the band from the helper device's
            // active view, drops the reference and clears the flag so GummibandAktiv matches.
            if (Gummiband != null)
            {
                CADengineService.GibSingleton().HelperDevice.ActiveView.Erase(Gummiband);
                Gummiband = null;
                GummibandAktiv = false;
                Zeichnung.Aktualisiere();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void ZeigeAn(bool istSichtbar)
        {
            if (IstCADeditorInitialisiert() == false)
            {
                return;
            }
            try
            {
                // The same flag is passed for both visibility arguments of ZeigeLayerAn.
                Layer.ZeigeLayerAn(LayerName, istSichtbar, istSichtbar);
                Zeichnung.Aktualisiere();
                Zeichnung.Aktualisiere(true);
            }
            catch (Exception exception)
            {
                Fehler.Info(exception, true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected Cursor KonvertiereMausCursor(byte[] cursor)
        {
            // CursorConverter builds a cursor from the byte array, such as one held in the
            // resources.
            CursorConverter converter = new CursorConverter();
            return (Cursor)converter.ConvertFrom(cursor);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SetzeMausCursor(Cursor cursor)
        {
            // Sets the cursor on the editor form itself, so it applies to the whole form until
            // another cursor is set.
            CADeditorForm.Cursor = cursor;
        }

        /// <summary>
        /// Empty defaults, so a subclass overrides only the mouse, drag and key events it reacts
        /// to.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnMouseClick(object sender, MouseEventArgs e)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnMouseEnter(object sender, EventArgs e)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnMouseLeave(object sender, EventArgs e)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnMouseDown(object sender, MouseEventArgs e)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnMouseMove(object sender, MouseEventArgs e)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnMouseUp(object sender, MouseEventArgs e)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnMouseWheel(object sender, MouseEventArgs e)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnDragOver(object sender, MouseEventArgs e)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnDragDrop(object sender, MouseEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnKeyDown(object sender, KeyEventArgs e)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnKeyUp(object sender, KeyEventArgs e)
        {
        }
    }
}
