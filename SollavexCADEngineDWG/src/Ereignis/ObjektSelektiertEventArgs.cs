using Teigha.DatabaseServices;
using System;
using Sollavex.CAD.EngineDWG.Elemente;

namespace Sollavex.CAD.EngineDWG.Ereignis
{

    /// <summary>
    /// Diese Klasse verwaltet den ObjektID-Zustand der Ereignisaufwertung.
    /// </summary>
    internal sealed class ObjektIDEventArgs:EventArgs  
    {

        // Felder 
        private ObjektID _Objekt;

        // Eigenschaften 

        public ObjektID Objekt
        {
            get {return _Objekt;}
        }

        // Konstruktor 

        /// <summary>
        /// Initializes a new instance of the ObjektIDEventArgs class.
        /// </summary>
        internal ObjektIDEventArgs(ObjektID objektID)
        {
            _Objekt = objektID;
        }
    }

    /// <summary>
    /// Diese Klasse verwaltet den Objekt-Zustand der Ereignisaufwertung.
    /// </summary>
    internal sealed class ObjektEventArgs : EventArgs
    {
        // Felder 
        private Objekt _Objekt;

        // Eigenschaften 

        public Objekt Objekt
        {
            get { return _Objekt; }
        }

        // Konstruktor 

        /// <summary>
        /// Initializes a new instance of the ObjektEventArgs class.
        /// </summary>
        internal ObjektEventArgs(Objekt objekt)
        {
            _Objekt = objekt;
        }
    }
}
