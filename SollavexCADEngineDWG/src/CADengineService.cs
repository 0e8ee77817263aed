using System;
using System.Drawing;
using System.Reflection;
using Sollavex.CAD.Basis;
using Sollavex.CAD.EngineDWG.Auswahl;
using Sollavex.CAD.EngineDWG.Modus.Fang;
using Sollavex.CAD.EngineDWG.Modus.Griffe;
using Sollavex.CAD.EngineDWG.Modus.Vorschau;
using Sollavex.Gemeinsam.Logbuch;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsSystem;
using Teigha.Runtime;

namespace Sollavex.CAD.EngineDWG
{
    /// <summary>
    /// Process-wide link between the drawing engine and the single editor window; obtain it through
    /// GibSingleton rather than constructing it.
    /// </summary>
    internal sealed class CADengineService
    {
        /// <summary>
        /// volatile makes sure a thread outside the lock sees a fully constructed instance once
        /// _instance is non-null.
        /// </summary>
        private static volatile CADengineService _instance;
        private static readonly object InstanzSperre = new object();
        #region Eigenschaften für die CAD-Engine
        public Services Services { get; set; }
        /// <summary>
        /// True only after Services has been assigned by a caller; Schliesse does not reset it to
        /// null.
        /// </summary>
        public bool IstServiceInitialisiert => Services != null;
        /// <summary>
        /// Der Startpunkt bei der Selektion
        /// </summary>
        public Point2d StartSelPoint { get; set; }
        /// <summary>
        /// Die Datebese für die CAD
        /// </summary>
        public Database DataBase => HostApplicationServices.WorkingDatabase;
        
        /// <summary>
        /// Der LayoutManager
        /// </summary>
        public LayoutManager LayoutManager => LayoutManager.Current;
        
        /// <summary>
        /// Die Grafik im CADviewer
        /// </summary>
        internal Graphics Graphics { get; set; }
        /// <summary>
        /// Drei attribute für die CAD-viewer
        /// </summary>
        internal LayoutHelperDevice HelperDevice { get; set; }
        /// <summary>
        /// Fully qualified, so this name is not confused with any other GripManagerBasis reachable
        /// through the usings.
        /// </summary>
        internal Sollavex.CAD.EngineDWG.Modus.Griffe.GripManagerBasis GripManager { get; set; }
        internal FangManager FangManager { get; set; }
        /// <summary>
        /// Gets or sets the VorschauManager.
        /// </summary>
        internal VorschauManager VorschauManager { get; set; }
        /// <summary>
        /// Gets or sets the CADeditorForm.
        /// </summary>
        internal CADeditorForm CADeditorForm { get; private set; }
        
        /// <summary>
        /// Gets the Selektion.
        /// </summary>
        internal Selektion Selektion => CADeditorForm.Selektion;
        #endregion

        /// <summary>
        /// Gibt die vorhandene Instanz des 
        /// <see cref="CADengineService"/> zurück.
        /// </summary>
        /// <returns></returns>
        public static CADengineService GibSingleton()
        {
            // The first check skips the lock on every call after the instance exists.
            if (_instance == null)
            {
                lock (InstanzSperre)
                {
                    // A second check inside the lock, so two threads that both passed the first
                    // check still create only one instance.
                    if (_instance == null)
                    {
                        _instance = new CADengineService();
                    }
                }
            }

            return _instance;
        }
        
        /// <summary>
        /// setzt die Windows-Form in Verbindung mit der CAD-Engine
        /// </summary>
        /// <param name="cadViewer">Die Form vom CADeditor Form</param>
        internal void Assoziiere(ref CADeditorForm cadViewer)
        {
            // Every call replaces all references with those of the given form, so only the most
            // recently associated editor is served. Selektion reads through CADeditorForm and
            // throws until this has run.
            CADeditorForm = cadViewer;
            // These are copies of the references at this moment; if the form later replaces one of
            // its managers, this service still holds the old one.
            Graphics = cadViewer.Graphics;
            HelperDevice = cadViewer.HelperDevice;
            GripManager = cadViewer.GripManager;
            FangManager = cadViewer.FangManager;
            VorschauManager = cadViewer.VorschauManager;
        }
        /// <summary>
        /// Schließt alle instanzen vom CAD-viewer
        /// </summary>
        public void Schliesse()
        {
            try
            {
                // Disposal is skipped when the engine was never initialised, so calling Schliesse
                // early does nothing.
                if (Services != null)
                {
                    Services.Dispose();
                }
            }
            catch (System.Exception exception)
            {
                // A failure during shutdown is logged with the type and method name and then
                // swallowed, so closing the viewer never throws from here.
                Fehler.Info(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exception, true);
            }
        }
    }
}
