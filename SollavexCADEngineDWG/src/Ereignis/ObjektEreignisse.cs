/*
 * Turns object events of the working DWG database, and selection changes from the editor form,
 * into this engine's own events. MeldeEventsAn attaches all handlers and MeldeEventsAb detaches
 * them again. Only the append, erase, modify and selection handlers pass anything on: each wraps
 * the ObjectId concerned in an ObjektID before raising the matching event. They raise it only when
 * it has subscribers. The remaining database handlers are attached but have empty bodies.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Sollavex.CAD.EngineDWG.Elemente;
using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;
using Sollavex.CAD.EngineDWG.Auswahl;
using Sollavex.CAD.EngineDWG.Ansicht;

namespace Sollavex.CAD.EngineDWG.Ereignis
{
    /// <summary>
    /// Klasse für alle Objekt-Ereignissen der CAD Engine.<br/>
    /// Es können mehrere Anwender die Ereignisse verarbeiten. <br/><br/>
    /// </summary>
    public class ObjektEreignisse
    {
        #region"Eigenschaften"

        /// <summary>
        /// Controls whether BeiAuswahlGeändert writes the selected ids to the debug output.
        /// </summary>
        private bool _IstAusgabeDebugInfo;

        /// <summary>
        /// Ist Debug Infos ausgeben.
        /// </summary>
        public bool IstAusgabeDebugInfo
        {
            get { return _IstAusgabeDebugInfo; }
            set {_IstAusgabeDebugInfo = value; }
        }

        #endregion

        #region "Ereignis"
        /// <summary>
        /// Ereignis:Objekt ist geändert worden
        /// </summary>
        public event ObjektGeändertEvent ObjektGeändertEreignis;

        /// <summary>
        /// Ereignis:Objekt ist gelöscht worden
        /// </summary>
        public event ObjektGelöschtEvent ObjektGelöschtEreignis;

        /// <summary>
        /// Ereignis:Objekt ist hinzugefügt worden
        /// </summary>
        public event ObjektHinzugefügtEvent ObjektHinzugefügtEreignis;

        /// <summary>
        /// Ereignis:Objekt ist selektiert geändert worden
        /// </summary>
        public event ObjektSelektiertEvent ObjektSelektiertEreignis;

        #endregion

        #region "Ereignisverarbeitung Interface"
        /// <summary>
        /// Melden der Ereignisse
        /// </summary>
        public void MeldeEventsAn()
        {
            // Each call of MeldeEventsAn switches debug output off, so IstAusgabeDebugInfo has to
            // be set after registering.
            _IstAusgabeDebugInfo = false;
            // Handlers are bound to the database that is working at this moment. MeldeEventsAb
            // looks up the working database again, so both calls must see the same database for
            // the handlers to be removed.
            Database db = HostApplicationServices.WorkingDatabase;
            db.BeginInsert += new BeginInsertEventHandler(BeiEinfügenBeginnt);
            db.DwgFileOpened += new DatabaseIOEventHandler(BeiDwgGeöffnet);
            db.ObjectAppended += new ObjectEventHandler(BeiObjektAngefügt);
            db.ObjectErased += new ObjectErasedEventHandler(BeiObjektGelöscht);
            db.ObjectModified += new ObjectEventHandler(BeiObjektGeändert);
            db.ObjectOpenedForModify += new ObjectEventHandler(BeiObjektZumÄndernGeöffnet);
            db.ObjectReappended += new ObjectEventHandler(BeiObjektWiederAngefügt);
            db.ObjectUnappended += new ObjectEventHandler(BeiObjektEntfernt);
            db.SaveComplete += new DatabaseIOEventHandler(BeiSpeichernBeendet);
            db.SystemVariableChanged += new SystemVariableChangedEventHandler(BeiSystemvariableGeändert);
            db.SystemVariableWillChange += new SystemVariableChangingEventHandler(BeiSystemvariableWirdGeändert);
            db.BeginSave += new DatabaseIOEventHandler(BeiSpeichernBeginnt);

            // The selection event comes from the editing mode of the singleton's editor form
            // rather than from the database.
            CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AuswahlGeändertIdsEreignis 
                += new AuswahlGeändertIdsEvent(BeiAuswahlGeändert);
        }

        /// <summary>
        /// An- und Abmelden der Ereignisse
        /// </summary>
        public void MeldeEventsAb()
        {
            Database db = HostApplicationServices.WorkingDatabase;
            // Removing with a new delegate instance works because delegates compare equal when
            // they have the same target object and method.
            db.BeginInsert -= new BeginInsertEventHandler(BeiEinfügenBeginnt);
            db.DwgFileOpened -= new DatabaseIOEventHandler(BeiDwgGeöffnet);
            db.ObjectAppended -= new ObjectEventHandler(BeiObjektAngefügt);
            db.ObjectErased -= new ObjectErasedEventHandler(BeiObjektGelöscht);
            db.ObjectModified -= new ObjectEventHandler(BeiObjektGeändert);
            db.ObjectOpenedForModify -= new ObjectEventHandler(BeiObjektZumÄndernGeöffnet);
            db.ObjectReappended -= new ObjectEventHandler(BeiObjektWiederAngefügt);
            db.ObjectUnappended -= new ObjectEventHandler(BeiObjektEntfernt);
            db.SaveComplete -= new DatabaseIOEventHandler(BeiSpeichernBeendet);
            db.SystemVariableChanged -= new SystemVariableChangedEventHandler(BeiSystemvariableGeändert);
            db.SystemVariableWillChange -= new SystemVariableChangingEventHandler(BeiSystemvariableWirdGeändert);
            db.BeginSave -= new DatabaseIOEventHandler(BeiSpeichernBeginnt);
            
            // Must name the same handler as in MeldeEventsAn, otherwise this instance stays
            // subscribed to selection changes.
            CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AuswahlGeändertIdsEreignis
                -= new AuswahlGeändertIdsEvent(BeiAuswahlGeändert);
        }
        #endregion

        #region"Ereignisverarbeitung Ars"

        /// <summary>
        /// Ereignisverarbeitung : Eine DWG wurde geöffnet 
        /// </summary>
        private void BeiDwgGeöffnet(object a, DatabaseIOEventArgs b)
        {
        }

        /// <summary>
        /// Ereignisverarbeitung : Der Insert startet 
        /// </summary>
        private void BeiEinfügenBeginnt(object a, BeginInsertEventArgs b)
        {
        }


        // Vorgang des Speichern beginnt
        private void BeiSpeichernBeginnt(object a, DatabaseIOEventArgs b)
        {
        }

        // Dwg-Objekt gehört jetzt zu DWG-Datenbank
        private void BeiObjektAngefügt(object a, ObjectEventArgs b)
        {
            ObjektID objektID;

            #region "Ereignis:Objekt angefügt"
            // When nobody has subscribed, no ObjektID is created and the database event is
            // dropped.
            if ((ObjektHinzugefügtEreignis) != null)
            {
                // Wraps the Id of the object that was just appended; subscribers receive only this
                // wrapper, not the DBObject.
                objektID = new ObjektID(b.DBObject.Id);
                ObjektHinzugefügtEreignis(objektID);  
            }
            #endregion
        }

        // Dieses Dwg-Objekt wird gelöscht.
        private void BeiObjektGelöscht(object a, ObjectErasedEventArgs b)
        {
            ObjektID objektID;
            #region "Ereignis:Objekt gelöscht"
            if ((ObjektGelöschtEreignis) != null)
            {
                
                // Wraps the Id of the erased object in the same way as for appended objects.
                objektID = new ObjektID(b.DBObject.Id);
                ObjektGelöschtEreignis(objektID);   
            }

            #endregion
        }

        // Dwg-Objekt wurde geändert
        private void BeiObjektGeändert(object a, ObjectEventArgs b)
        {
            ObjektID objektID;
            #region "Ereignis:Objekt geändert"
            if ((ObjektGeändertEreignis) != null)
            {
                
                // Wraps the Id of the modified object in the same way as for appended objects.
                objektID = new ObjektID(b.DBObject.Id);
                ObjektGeändertEreignis(objektID);   
            }
            #endregion
        }

        // Dwg-Objekt wird für Änderungen geöffnet
        private void BeiObjektZumÄndernGeöffnet(object a, ObjectEventArgs b)
        {
        }

        // Ein zuvor gelöschtes Dwg-Objekt wurde wieder hinzugefügt
        private void BeiObjektWiederAngefügt(object a, ObjectEventArgs b)
        {
        }

        // Dwg-Objekt gehört nicht mehr zur DWG-Datenbank
        private void BeiObjektEntfernt(object a, ObjectEventArgs b)
        {
        }

        // Vorgang des Speichern endet
        private void BeiSpeichernBeendet(object a, DatabaseIOEventArgs b)
        {
        }

        // Systemvariable wurde geändert
        private void BeiSystemvariableGeändert(object a, SystemVariableChangedEventArgs b)
        {
        }

        // Systemvariable wird geändert
        private void BeiSystemvariableWirdGeändert(object a, SystemVariableChangingEventArgs b)
        {
        }


        /// <summary>
        /// Receives the list of selected ids from the editor's editing mode and passes it on
        /// unchanged.
        /// </summary>
        private void BeiAuswahlGeändert(List<ObjektID> a)
        {
            // Joins each id's string form, each followed by CRLF, into one text. For example, two
            // ids give "id1\r\nid2\r\n", while an empty list writes an empty string.
            if (_IstAusgabeDebugInfo) Debug.WriteLine(a.Aggregate("", (current, objektID) => current + (string)objektID + "\r\n"));
            // VorgemerkteIDSelektiertEreignis
            if ((ObjektSelektiertEreignis) != null)
            {
                // Subscribers get the same list instance that the editor passed in, not a copy.
                ObjektSelektiertEreignis(a);
            }
        }


        #endregion
    }
}
