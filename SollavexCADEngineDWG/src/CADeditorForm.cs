/*
 * Hosts an editable DWG drawing view inside a WinForms user control. It binds a Teigha database
 * and layout manager to a panel and creates a graphics device that draws into that panel's window.
 * Paint and resize events are passed on to the device. The constructor picks a grip manager from
 * the static selection kind and creates the snap and preview managers. InitialisiereZeichnung then
 * creates the editing mode, property, layer and selection objects and switches undo recording off.
 * InitializeGraphics builds the device, and only when it succeeds does it switch undo back on and
 * set IstInitialisiert, which nearly every other member checks before doing anything. Drops onto
 * the panel either run a console command or insert an image or block at the drop point.
 */
using Sollavex.CAD.EngineDWG.Auswahl;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Sollavex.CAD.EngineDWG.Layerly;
using Sollavex.CAD.EngineDWG.Modus;
using Sollavex.CAD.EngineDWG.Modus.Fang;
using Sollavex.CAD.EngineDWG.Modus.Griffe;
using Sollavex.CAD.EngineDWG.Modus.Vorschau;
using static Sollavex.Einstellung.Programm.Einstellungen;
using Sollavex.Einstellung.Programm.Lizenz;
using Sollavex.Gemeinsam.Basis;
using Sollavex.Gemeinsam.Basis.Konsole;
using Sollavex.Gemeinsam.Logbuch;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using Teigha.GraphicsSystem;
using Teigha.Runtime;
using GraphicsInterfaceContextForDbDatabase = Teigha.GraphicsInterface.ContextForDbDatabase;

namespace Sollavex.CAD.EngineDWG
{
    internal class CADeditorForm : UserControl
    {
        /// <summary>
        /// Set to true by Aktiviere only after the database is associated, the editing mode is
        /// activated and the view is refreshed. Set back to false by Deaktiviere.
        /// </summary>
        private bool istAktivesDokument;

        /// <summary>
        /// SetzeFokus moves keyboard focus to the panel only while this is true. In this control it
        /// is written only through the IstControlInEditor setter.
        /// </summary>
        private bool istControlInEditor;

        /// <summary>
        /// Guard flag for nearly every member. The last step of a successful InitializeGraphics
        /// sets it to true. A failed licence check sets it to false. Other failures there leave it
        /// at its previous value.
        /// </summary>
        private bool istInitialisiert;

        /// <summary>
        /// Written by Assoziiere(Database, LayoutManager) and read by IstGeladen.
        /// InitializeGraphics works on its own parameter and does not store it here.
        /// </summary>
        private Database dataBase;

        private LayoutManager layoutManager;

        /// <summary>
        /// Created from the panel's window handle in InitializeGraphics. Its device context is
        /// handed to the graphics device. It is disposed in ReinitGraphDevice and
        /// GibRessourcenFrei.
        /// </summary>
        private Graphics graphics;

        /// <summary>
        /// Result of LayoutHelperDevice.SetupActiveLayoutViews. A null value means the graphics
        /// setup did not finish, and WindowResize and the Paint handler test for that.
        /// </summary>
        private LayoutHelperDevice helperDevice;

        /// <summary>
        /// Chosen once in the constructor from the selection kind. Init is called on it in
        /// InitializeGraphics, and GibRessourcenFrei calls Uninit on it and clears it.
        /// </summary>
        private GripManagerBasis gripManager;

        private FangManager fangManager;

        private VorschauManager vorschauManager;

        /// <summary>
        /// Created in InitialisiereZeichnung. Aktiviere and Deaktiviere call it without a null
        /// check, so InitialisiereZeichnung must run before IstInitialisiert becomes true.
        /// </summary>
        private BearbeitungsModus bearbeitungsModus;

        private Sollavex.CAD.EngineDWG.Auswahl.Selektion selektion;

        private Eigenschaft eigenschaft;

        private Layer layer;

        /// <summary>
        /// Disposed in Dispose only when disposing is true and the field is non-null.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The panel the device draws into; it fills the whole control. Its window handle is handed
        /// to the graphics device, and it is the drop target for drag-and-drop.
        /// </summary>
        public Panel panelViewer;

        internal bool IstAktivesDokument
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.istAktivesDokument;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.istAktivesDokument = value;
            }
        }

        internal bool IstControlInEditor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.istControlInEditor;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.istControlInEditor = value;
            }
        }

        public bool IstInitialisiert
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.istInitialisiert;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.istInitialisiert = value;
            }
        }

        /// <summary>
        /// The setter only stores the reference. Use Assoziiere(Database, LayoutManager) when the
        /// host working database must follow.
        /// </summary>
        internal Database DataBase
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.dataBase;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.dataBase = value;
            }
        }

        internal LayoutManager LayoutManager
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.layoutManager;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.layoutManager = value;
            }
        }

        internal Graphics Graphics
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.graphics;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.graphics = value;
            }
        }

        internal LayoutHelperDevice HelperDevice
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.helperDevice;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.helperDevice = value;
            }
        }

        internal GripManagerBasis GripManager
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.gripManager;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.gripManager = value;
            }
        }

        internal FangManager FangManager
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.fangManager;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.fangManager = value;
            }
        }

        internal VorschauManager VorschauManager
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.vorschauManager;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.vorschauManager = value;
            }
        }

        internal BearbeitungsModus BearbeitungsModus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.bearbeitungsModus;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.bearbeitungsModus = value;
            }
        }

        internal Sollavex.CAD.EngineDWG.Auswahl.Selektion Selektion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.selektion;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.selektion = value;
            }
        }

        internal Eigenschaft Eigenschaft
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.eigenschaft;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.eigenschaft = value;
            }
        }

        internal Layer Layer
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.layer;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.layer = value;
            }
        }

        /// <summary>
        /// Read-only access to the public panelViewer field.
        /// </summary>
        internal Panel PanelViewer
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.panelViewer;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CADeditorForm()
        {
            this.InitializeComponent();
            try
            {
                // HostAppServ is installed only when the engine service singleton already has
                // services. It receives the progress display of the command list.
                if (CADengineService.GibSingleton().Services != null)
                {
                    HostApplicationServices.Current = new HostAppServ(BefehlsListe.GibSingleton().Fortschrittsanzeige);
                }

                // The grip manager type follows the static selection kind. A value outside the
                // four listed cases leaves GripManager null.
                Sollavex.CAD.EngineDWG.Auswahl.Selektion.SelektionsArt selektionsart = Sollavex.CAD.EngineDWG.Auswahl.Selektion.Selektionsart;
                switch (selektionsart)
                {
                    case Sollavex.CAD.EngineDWG.Auswahl.Selektion.SelektionsArt.Nicht:
                    {
                        GripManager = new GripManagerNicht();
                        break;
                    }

                    case Sollavex.CAD.EngineDWG.Auswahl.Selektion.SelektionsArt.GriffeEinfach:
                    {
                        GripManager = new GripManagerObjektgriffe();
                        break;
                    }

                    case Sollavex.CAD.EngineDWG.Auswahl.Selektion.SelektionsArt.GriffeRahmen:
                    {
                        GripManager = new GripManagerRahmengriffe();
                        break;
                    }

                    case Sollavex.CAD.EngineDWG.Auswahl.Selektion.SelektionsArt.Schraffur:
                    {
                        GripManager = new GripManagerSchraffur();
                        break;
                    }
                }

                FangManager = new FangManager();
                VorschauManager = new VorschauManager();
            }
            catch (Teigha.Runtime.Exception ex)
            {
                Fehler.Info(ex, true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Assoziiere()
        {
            // The local copy is needed because C# cannot pass this by ref. The service receives a
            // reference to this same control.
            CADeditorForm editor = this;
            CADengineService.GibSingleton().Assoziiere(ref editor);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Assoziiere(Database database, LayoutManager lm)
        {
            // The working database is set before registering, so engine calls that go through
            // HostApplicationServices.WorkingDatabase act on this drawing.
            this.DataBase = database;
            HostApplicationServices.WorkingDatabase = database;
            this.LayoutManager = lm;
            this.Assoziiere();
        }

        /// <summary>
        /// Does nothing before initialisation. The order is: bind database and layout, activate the
        /// editing mode, invalidate the device (not the whole model) and repaint, mark the document
        /// active, then take focus.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Aktiviere(Database database, LayoutManager lm)
        {
            if (this.IstInitialisiert)
            {
                this.Assoziiere(database, lm);
                this.BearbeitungsModus.Aktiviere();
                this.Aktualisiere(false);
                this.IstAktivesDokument = true;
                this.SetzeFokus();
            }
        }

        /// <summary>
        /// Only the editing mode and the flag change. Database, device and grips stay in place for
        /// a later Aktiviere.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Deaktiviere()
        {
            if (this.IstInitialisiert)
            {
                this.BearbeitungsModus.Deaktiviere();
                this.IstAktivesDokument = false;
            }
        }

        /// <summary>
        /// Returns false when there is no database, when it is disposed, or when its Filename is
        /// empty. Otherwise it compares with == (ordinal, case-sensitive), so two spellings of one
        /// path that differ only in letter case do not match.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IstGeladen(string dateiPfadUndName)
        {
            bool flag = false;
            if (!(this.DataBase == null) && !this.DataBase.IsDisposed)
            {
                flag = (!string.IsNullOrEmpty(this.DataBase.Filename) && dateiPfadUndName == this.DataBase.Filename);
            }

            return flag;
        }

        /// <summary>
        /// Must run before InitializeGraphics and Aktiviere. Undo is disabled on whatever database
        /// is currently the host working database, and InitializeGraphics enables undo again on the
        /// database it is given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitialisiereZeichnung()
        {
            try
            {
                this.BearbeitungsModus = new BearbeitungsModus();
                this.Eigenschaft = new Eigenschaft();
                this.Layer = new Layer();
                this.Selektion = new Sollavex.CAD.EngineDWG.Auswahl.Selektion();
                HostApplicationServices.WorkingDatabase.DisableUndoRecording(true);
            }
            catch (Teigha.Runtime.Exception ex)
            {
                Fehler.Info(ex, true);
            }
        }

        /// <summary>
        /// Without a valid licence the control is marked uninitialised and no device is built. Any
        /// exception during setup is reported and leaves IstInitialisiert unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitializeGraphics(Database dataBase)
        {
            if (!Lizenz.IstProgrammOderControl())
            {
                this.IstInitialisiert = false;
            }
            else
            {
                try
                {
                    // The device needs both the panel's window handle and a device context from
                    // this Graphics object, so the panel handle must exist at this point.
                    this.Graphics = Graphics.FromHwnd(this.panelViewer.Handle);
                    using (GsModule module = (GsModule)SystemObjects.DynamicLinker.LoadModule(Zeichenketten.Gib(550), false, true))
                    {
                        // A module that failed to load is reported here, and the following check
                        // then skips all device setup.
                        Fehler.Prüfe(module != null, Zeichenketten.Gib(580));
                        if (!(module == null))
                        {
                            using (Teigha.GraphicsSystem.Device device = module.CreateDevice())
                            {
                                // Each property is written only if the device reports that key, so
                                // keys a device does not offer are skipped instead of raising
                                // errors.
                                using (Dictionary dictionary = device.Properties)
                                {
                                    if (dictionary.Contains(Zeichenketten.Gib(908)))
                                    {
                                        // This key receives the panel's window handle.
                                        dictionary.AtPut(Zeichenketten.Gib(908), new RxVariant(this.panelViewer.Handle));
                                    }

                                    if (dictionary.Contains(Zeichenketten.Gib(932)))
                                    {
                                        // This key receives the device context obtained from the
                                        // Graphics object created above.
                                        dictionary.AtPut(Zeichenketten.Gib(932), new RxVariant(this.Graphics.GetHdc()));
                                    }

                                    if (dictionary.Contains(Zeichenketten.Gib(954)))
                                    {
                                        dictionary.AtPut(Zeichenketten.Gib(954), new RxVariant(true));
                                    }

                                    if (dictionary.Contains(Zeichenketten.Gib(996)))
                                    {
                                        dictionary.AtPut(Zeichenketten.Gib(996), new RxVariant(true));
                                    }

                                    if (dictionary.Contains(Zeichenketten.Gib(1034)))
                                    {
                                        dictionary.AtPut(Zeichenketten.Gib(1034), new RxVariant(true));
                                    }
                                }

                                // UseGsModel makes the context draw through a cached graphics
                                // model. Aktualisiere(true) later invalidates that model as a
                                // whole.
                                GraphicsInterfaceContextForDbDatabase context = new GraphicsInterfaceContextForDbDatabase(dataBase)
                                {
                                    UseGsModel = true
                                };
                                // Builds the views of the active layout on the new device. Plot
                                // styles are prepared on the same context right after.
                                this.HelperDevice = LayoutHelperDevice.SetupActiveLayoutViews(device, context);
                                global::Sollavex.CAD.EngineDWG.Modus.Griffe.GripAux.PreparePlotstyles(dataBase, context);
                            }

                            // Order matters here. The control registers itself, the background
                            // colour is set, the device is sized to the panel, grips are bound to
                            // the device and its model, and undo is switched back on. The flag is
                            // set last, so event handlers never see a half-built device.
                            if (this.HelperDevice != null)
                            {
                                this.Assoziiere();
                                Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.Hintergrundfarbe.Setze();
                                this.WindowResize();
                                this.GripManager.Init(this.HelperDevice, this.HelperDevice.Model, dataBase);
                                dataBase.DisableUndoRecording(false);
                                this.IstInitialisiert = true;
                            }
                            else
                            {
                                // The device could not be built, so a message is shown and
                                // IstInitialisiert keeps its previous value.
                                Fehler.Info(Zeichenketten.Gib(1070));
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Fehler.Info(ex, true);
                }
            }
        }

        /// <summary>
        /// Only an already initialised control is rebuilt. Device and Graphics are disposed first,
        /// then InitializeGraphics creates them anew for the given database.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReinitGraphDevice(Database database)
        {
            if (this.IstInitialisiert)
            {
                if (this.HelperDevice != null)
                {
                    this.HelperDevice.Dispose();
                }

                if (this.Graphics != null)
                {
                    this.Graphics.Dispose();
                }

                this.InitializeGraphics(database);
            }
        }

        /// <summary>
        /// Bounds is given in parent coordinates. Shifting by Location gives a rectangle at the
        /// origin with the panel's size: bounds (10, 20, 300, 200) at location (10, 20) become (0,
        /// 0, 300, 200). Invalidate then schedules a repaint through the Paint handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WindowResize()
        {
            if (this.HelperDevice != null)
            {
                Rectangle bounds = this.panelViewer.Bounds;
                bounds.Offset(-this.panelViewer.Location.X, -this.panelViewer.Location.Y);
                this.HelperDevice.OnSize(bounds);
                this.Invalidate();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void panelViewer_Resize(object sender, EventArgs e)
        {
            if (this.IstInitialisiert)
            {
                this.WindowResize();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CADeditorForm_Paint(object sender, PaintEventArgs e)
        {
            if (this.IstInitialisiert)
            {
                if (this.HelperDevice != null)
                {
                    try
                    {
                        this.HelperDevice.Update();
                    }
                    catch (System.Exception ex)
                    {
                        Fehler.Info(ex, true);
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.Visible)
            {
                base.OnPaint(e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (!this.Visible)
            {
                base.OnPaintBackground(e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GibRessourcenFrei()
        {
            try
            {
                if (this.BearbeitungsModus != null)
                {
                    this.BearbeitungsModus.Selektieren.LöscheGummiband();
                    this.BearbeitungsModus.Dispose();
                }

                if (this.GripManager != null)
                {
                    this.GripManager.Uninit();
                    // Only the grip manager is cleared here. The editing mode, device and Graphics
                    // references stay assigned after disposal.
                    this.GripManager = null;
                }

                if (this.HelperDevice != null)
                {
                    this.HelperDevice.Dispose();
                }

                if (this.Graphics != null)
                {
                    this.Graphics.Dispose();
                }
            }
            catch (System.Exception ex)
            {
                Fehler.Info(ex, true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Aktualisiere(bool alle)
        {
            if (this.IstInitialisiert)
            {
                try
                {
                    if (alle)
                    {
                        this.SetzeFokus();
                        this.HelperDevice.Model.Invalidate(InvalidationHint.kInvalidateAll);
                        this.Invalidate();
                    }
                    else
                    {
                        this.HelperDevice.Invalidate();
                    }

                    this.SetzeFokus();
                    this.panelViewer.Refresh();
                }
                catch (Teigha.Runtime.Exception ex)
                {
                    Fehler.Info(ex, true);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AktualisiereMinimal()
        {
            try
            {
                if (this.IstInitialisiert)
                {
                    this.Invalidate();
                    this.SetzeFokus();
                }
            }
            catch (Teigha.Runtime.Exception ex)
            {
                Fehler.Info(ex, true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Dolly(Teigha.GraphicsSystem.View view, int x, int y)
        {
            global::Teigha.Geometry.Vector3d vector3d = new global::Teigha.Geometry.Vector3d(-1.0 * (double)x, -1.0 * (double)y, 0.0);
            vector3d = vector3d.TransformBy((view.ScreenMatrix * view.ProjectionMatrix).Inverse());
            view.Dolly(vector3d);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeFokus()
        {
            if (this.IstInitialisiert)
            {
                if (this.IstControlInEditor)
                {
                    this.panelViewer.Focus();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CADeditorForm_Resize(object sender, EventArgs e)
        {
            if (this.IstInitialisiert)
            {
                this.WindowResize();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void panelViewer_DragOver(object sender, DragEventArgs e)
        {
            if (this.IstInitialisiert)
            {
                try
                {
                    if (e.Data.GetDataPresent(Zeichenketten.Gib(1128)))
                    {
                        string daten = e.Data.GetData(Zeichenketten.Gib(1128)) as string;
                        if (daten != null && daten.StartsWith(Zeichenketten.Gib(1158)))
                        {
                            e.Effect = DragDropEffects.Copy;
                        }
                    }
                    else if (e.Data.GetDataPresent(typeof(Sollavex.CAD.Basis.BlockKatalogElement)) || e.Data.GetDataPresent(typeof(Sollavex.CAD.Basis.KatalogElement)))
                    {
                        e.Effect = DragDropEffects.Copy;
                    }
                    else
                    {
                        e.Effect = DragDropEffects.None;
                    }
                }
                catch (System.Exception ex)
                {
                    Fehler.Info(Zeichenketten.Gib(1176), ex, true);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void panelViewer_DragDrop(object sender, DragEventArgs e)
        {
            if (this.IstInitialisiert)
            {
                try
                {
                    if (e.Data.GetDataPresent(Zeichenketten.Gib(1128)))
                    {
                        string daten = e.Data.GetData(Zeichenketten.Gib(1128)) as string;
                        if (daten != null && daten.StartsWith(Zeichenketten.Gib(1158)))
                        {
                            System.Drawing.Point pt = base.PointToClient(new System.Drawing.Point(e.X, e.Y));
                            Punkt punkt = Punkt.GibWCS(pt.X, pt.Y);
                            // The command text is built as X, separator, Y, separator, dropped
                            // text. It is passed to the console as the second argument after a
                            // fixed command name.
                            string befehl = punkt.X + Zeichenketten.Gib(1218) + punkt.Y + Zeichenketten.Gib(1218) + daten;
                            Sollavex.Gemeinsam.Allgemein.Dummy.Konsole.FühreAus(new string[] { Zeichenketten.Gib(1224), befehl });
                        }
                    }
                    else if (e.Data.GetDataPresent(typeof(Sollavex.CAD.Basis.KatalogElement)) || e.Data.GetDataPresent(typeof(Sollavex.CAD.Basis.BlockKatalogElement)))
                    {
                        System.Drawing.Point pt2 = base.PointToClient(new System.Drawing.Point(e.X, e.Y));
                        Punkt punkt2 = Punkt.GibWCS(pt2.X, pt2.Y);
                        // One scale value from the program settings is used for X, Y and Z, so
                        // inserts are scaled uniformly.
                        double num = Sollavex.Einstellung.Programm.Einstellungen.Programm.EigenschaftenListe.EigenschaftenDouble[Zeichenketten.Gib(1246)];
                        Punkt skalierung = new Punkt(num, num, num);
                        // KatalogElement is checked before BlockKatalogElement. An image is
                        // inserted from its picture path, and a block is created from its DWG
                        // path. Both go on the current layer with a colour taken from the layer.
                        if (e.Data.GetDataPresent(typeof(Sollavex.CAD.Basis.KatalogElement)))
                        {
                            Sollavex.CAD.Basis.KatalogElement katalogElement = e.Data.GetData(typeof(Sollavex.CAD.Basis.KatalogElement)) as Sollavex.CAD.Basis.KatalogElement;
                            if (katalogElement != null)
                            {
                                Sollavex.CAD.EngineDWG.Elemente.Bild.FügeEin(katalogElement.BildPfad, punkt2, skalierung, Sollavex.CAD.EngineDWG.Layerly.Layer.GibAktuellen(), new Farbe(Farbe.Farbtyp.VonLayer));
                            }
                        }
                        else
                        {
                            Sollavex.CAD.Basis.BlockKatalogElement blockKatalogElement = e.Data.GetData(typeof(Sollavex.CAD.Basis.BlockKatalogElement)) as Sollavex.CAD.Basis.BlockKatalogElement;
                            if (blockKatalogElement != null)
                            {
                                global::Sollavex.CAD.EngineDWG.Elemente.Block.ErstelleBlockAusPfad(blockKatalogElement.BlockName, punkt2, skalierung, blockKatalogElement.DWGPfad, Sollavex.CAD.EngineDWG.Layerly.Layer.GibAktuellen(), new Farbe(Farbe.Farbtyp.VonLayer));
                            }
                        }
                    }
                    else
                    {
                        e.Effect = DragDropEffects.None;
                    }
                }
                catch (System.Exception ex)
                {
                    Fehler.Info(Zeichenketten.Gib(1176), ex, true);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            this.GibRessourcenFrei();
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.panelViewer = new Panel();
            base.SuspendLayout();
            this.panelViewer.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.panelViewer.Dock = DockStyle.Fill;
            this.panelViewer.Location = new System.Drawing.Point(0, 0);
            this.panelViewer.Name = Zeichenketten.Gib(1350);
            this.panelViewer.Size = new System.Drawing.Size(0, 0);
            this.panelViewer.TabIndex = 1;
            this.panelViewer.Resize += this.panelViewer_Resize;
            this.panelViewer.AllowDrop = true;
            this.panelViewer.DragDrop += this.panelViewer_DragDrop;
            this.panelViewer.DragOver += this.panelViewer_DragOver;
            this.panelViewer.BackColor = Color.Transparent;
            this.AutoScaleDimensions = new SizeF(6.0f, 13.0f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.Name = Zeichenketten.Gib(1376);
            this.Paint += this.CADeditorForm_Paint;
            this.Resize += this.CADeditorForm_Resize;
            base.ResumeLayout(false);
            base.Controls.Add(this.panelViewer);
        }
    }
}
