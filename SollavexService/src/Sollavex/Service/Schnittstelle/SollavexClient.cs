/*
 * Base class for a client of a WCF duplex service over net.tcp that also keeps a log and a
 * connection state for data binding. VerbindeService opens the channel, registers the client name
 * and wires three callback events; TrenneService deregisters and tears everything down;
 * SendeBefehlAnService only works between the two. Callbacks arrive on WCF threads and are
 * re-posted to the Dispatcher of the creating thread, where commands go to the subclass's
 * VerarbeiteBefehl and its answer is sent back, while confirmations go to VerarbeiteAntwort.
 * Errors do not escape these methods: they are logged and reported through return values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Net;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Windows.Threading;
using Sollavex.Service.Befehle;
using ClientCallbacks;

namespace Sollavex.Service.Schnittstelle
{
    public abstract class SollavexClient : DispatcherObject, INotifyPropertyChanged
    {
        #region - - - - - - Felder - - - - - -



        /// <summary>
        /// Lock object for the log, so the list append and the LetzterLogEintrag update happen
        /// together when several threads log at once.
        /// </summary>
        private object ThreadLock;

        // --> Die lokale Service-IP Adresse kommt aus der Einstellung "LokaleIPAdresse" (appSettings)
        private static readonly string LokaleIPAdresse = ConfigurationManager.AppSettings["LokaleIPAdresse"] ?? "LOKALE-IP-ADRESSE";



        private string _serviceIPAdresse;
        private string _servicePort;
        private string _serviceName;
        private string _clientName;
        /// <summary>
        /// Names of the other clients the service reports, rebuilt completely on every list-update
        /// callback.
        /// </summary>
        private List<string> _angemeldeteClients;
        private string _letzterLogEintrag;
        /// <summary>
        /// Full log history; BindingList raises ListChanged on each append so bound views follow
        /// it.
        /// </summary>
        private BindingList<string> _alleLogEinträge;
        private string _serviceStatus;
        private bool _verbunden;



        /// <summary>
        /// Receives the service's duplex callbacks; each VerbindeService call creates a new one.
        /// </summary>
        private CallbackClient Callback;
        /// <summary>
        /// Proxy for the service; null means no channel, and FahreClientSauber resets it to null on
        /// every teardown.
        /// </summary>
        private ISollavexDuplexService wcfService;
        private IBefehlHandler _befehlHandler;
        #endregion



        #region - - - - - - Eigenschaften - - - - - -

        // --> Properties
        protected string ServiceIPAdresse
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _serviceIPAdresse; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                _serviceIPAdresse = value;
                // Only ServiceIPAdresse, LetzterLogEintrag, ServiceStatus and Verbunden raise
                // PropertyChanged; the other setters store silently.
                OnPropertyChanged("ServiceIPAdresse");
            }
        }

        protected string ServicePort
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _servicePort; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { _servicePort = value; }
        }
        protected string ServiceName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _serviceName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { _serviceName = value; }
        }

        public string ClientName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _clientName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { _clientName = value; }
        }
        public List<string> AngemeldeteClients
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _angemeldeteClients; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { _angemeldeteClients = value; }
        }
        public string LetzterLogEintrag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _letzterLogEintrag; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                _letzterLogEintrag = value;
                OnPropertyChanged("LetzterLogEintrag");
            }
        }
        public BindingList<string> AlleLogEinträge
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _alleLogEinträge; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { _alleLogEinträge = value; }
        }
        public string ServiceStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _serviceStatus; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                _serviceStatus = value;
                OnPropertyChanged("ServiceStatus");
            }
        }
        public bool Verbunden
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _verbunden; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                _verbunden = value;
                OnPropertyChanged("Verbunden");
            }
        }
        protected IBefehlHandler BefehlHandler
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _befehlHandler; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { _befehlHandler = value; }
        }
        #endregion



        #region - - - - - - Konstruktor - - - - - -
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected SollavexClient(string clientName)
        {
            // Created first because FügeLogEintragHinzu locks on it.
            ThreadLock = new object();

            // Written to the field rather than the property so no PropertyChanged is raised during
            // construction; with the port and name below the endpoint becomes this address, port
            // 3200 and path WCF_Duplex_Service.
            _serviceIPAdresse = LokaleIPAdresse;
            ServicePort = "3200";
            ServiceName = "WCF_Duplex_Service";

            // --> Clientinformationen setzen
            ClientName = clientName;

            // --> Listen
            AngemeldeteClients = new List<string>();
            AlleLogEinträge = new BindingList<string>();

            // The object starts disconnected; these fields are set directly for the same reason as
            // the address.
            _letzterLogEintrag = "";
            _serviceStatus = "Unverbunden";
            _verbunden = false;

            Callback = null;
            wcfService = null;
            BefehlHandler = null;
        }
        #endregion



        #region - - - - - - Öffentliche Methoden - - - - - -
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeBefehlHandler(IBefehlHandler handler)
        {
            // A null handler is ignored, so this method cannot clear a handler that is already
            // set; a non-null one replaces the previous handler.
            if (handler == null)
                return;

            BefehlHandler = handler;
        }
        #endregion



        #region - - - - - - Nicht-öffentliche Methoden - - - - - -

        // --> Methoden

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SetzeServiceIPAddresse(string ipAddresse)
        {
            // --> Wert prüfen
            if (ipAddresse.Equals("127.0.0.1"))
                ipAddresse = LokaleIPAdresse;

            if (!IPAddress.TryParse(ipAddresse, out _))
            {
                FügeLogEintragHinzu("Fehler - angegebene Service-IP Addresse fehlerhaft: " + ipAddresse);
                return false;
            }

            ServiceIPAdresse = ipAddresse;
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void FügeLogEintragHinzu(string logEintrag)
        {
            // Append and last-entry update share one critical section, so LetzterLogEintrag
            // matches the entry just appended even under concurrent logging.
            lock (ThreadLock)
            {
                AlleLogEinträge.Add(logEintrag);
                LetzterLogEintrag = logEintrag;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool VerbindeService()
        {
            // --> Prüfen ob allgemein eine Verbindung besteht
            if (Verbunden == true | wcfService != null)
            {
                // --> Nachricht
                FügeLogEintragHinzu("Fehler - Schon verbunden! Diese muss erst getrennt werden!");
                // A second connect is refused until TrenneService has reset the state.
                return false;
            }

            // --> Endpunkt aufbauen
            string endPointWcfDuplex = $"net.tcp://{ServiceIPAdresse}:{ServicePort}/{ServiceName}";

            // Order matters: the callback object and its three handlers exist before the channel
            // is created, so callbacks arriving once the channel exists find a subscriber, and
            // Verbunden is set only after ClientAnmelden succeeds.
            try
            {
                // --> ClientObjekt erstellen
                Callback = new CallbackClient();
                Callback.AddCommandReceived(new EventHandler<CallbackEventArgs>(ClientCallback_EventHandler));
                Callback.AddClientsListUpdated(new EventHandler<CallbackEventArgs>(ClientsAktualisiert_EventHandler));
                Callback.AddCyclicMessageReceived(new EventHandler<CallbackEventArgs>(ServiceEvent_EventHandler));

                // --> NetTcpBindingam Client stellt automatisch eine Bidirektionale Verbindung bereit
                // --> Clientobjekt an I/O-Ziel binden (Endpunkten)
                wcfService = DuplexChannelFactory<ISollavexDuplexService>.CreateChannel(this.Callback,
                    new NetTcpBinding(SecurityMode.None),
                    new EndpointAddress(endPointWcfDuplex));

                // --> Methode auslösen
                wcfService.ClientAnmelden(ClientName);

                // --> Status verbunden
                Verbunden = true;
                ServiceStatus = "Verbunden";
                return true;
            }

            // --> Nachricht an den Programmbenutzer
            catch (FaultException<ServiceFehler> sFault)
            {
                // FaultException<ServiceFehler> must be caught before CommunicationException, from
                // which it derives; Detail carries the service's own error description.
                FügeLogEintragHinzu("Verbindungsfehler - " + sFault.Reason + ' ' + sFault.Detail.Beschreibung);

                // --> Treten Probleme auf, das Objekt immer am besten abschießen
                FahreClientSauber(wcfService as IChannel);
                return false;


                // --> Netzwerk-/Verbindungsfehler
                // --> Kommunikationsfehler abfangen, kommt vor wenn man die WCF-Service-Grösse überschreitet
            }
            catch (CommunicationException cFault)
            {
                FügeLogEintragHinzu("Verbindungsfehler " + cFault.Message);
                // Each failure tears down whatever channel exists; if CreateChannel itself threw,
                // wcfService is still null and only the reset happens, leaving the client ready
                // for another VerbindeService.
                FahreClientSauber(wcfService as IChannel);
                return false;


                // --> Zeitüberschreitungsfehler
            }
            catch (TimeoutException tFault)
            {
                FügeLogEintragHinzu("Verbindungsfehler - nicht im Zeitfenster " + tFault.Message);
                FahreClientSauber(wcfService as IChannel);
                return false;


                // ---> Unbekannter Fehler
            }
            catch (Exception eFault)
            {
                // Catch-all, so no exception from connecting reaches the caller; the outcome is
                // only the false return and the log entry.
                FügeLogEintragHinzu("Fehler " + eFault.Message);
                FahreClientSauber(wcfService as IChannel);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TrenneService()
        {
            // --> Prüfen ob allgemein eine Verbindung besteht
            if (Verbunden == false | wcfService == null)
            {
                // --> Nachricht
                FügeLogEintragHinzu("Fehler - Verbindung bereits getrennt! Es wurde keine Verbindung hergestellt");
                // This is the only false return; past the guard the method reports true even when
                // deregistration at the service failed.
                return false;
            }

            // Deregistration errors are logged and not rethrown, so the local teardown in finally
            // runs in every case.
            try
            {
                // --> Methode auslösen
                wcfService.ClientAbmelden(ClientName);
            }
            catch (FaultException<ServiceFehler> sFault)
            {
                FügeLogEintragHinzu("Verbindungsfehler - " + sFault.Reason + ' ' + sFault.Detail.Beschreibung);


                // ---> Kommunikationsfehler abfangen, kommt vor wenn man die Host-max-Message-Size überschreitet
            }
            catch (CommunicationException cFault)
            {
                FügeLogEintragHinzu("Verbindungsfehler " + cFault.Message);


                // ---> Zeitüberschreitungsfehler
            }
            catch (TimeoutException tFault)
            {
                FügeLogEintragHinzu("Verbindungsfehler - nicht im Zeitfenster " + tFault.Message);


                // ---> Unbekannter Fehler
            }
            catch (Exception eFault)
            {
                FügeLogEintragHinzu("Fehler " + eFault.Message);
            }
            finally
            {
                // Runs on success and after each caught error: the channel is closed or aborted,
                // the three handlers are removed from the callback object and the state returns to
                // disconnected, so VerbindeService can be called again.
                FahreClientSauber(wcfService as IChannel);
                Callback.RemoveCommandReceived(new EventHandler<CallbackEventArgs>(ClientCallback_EventHandler));
                Callback.RemoveClientsListUpdated(new EventHandler<CallbackEventArgs>(ClientsAktualisiert_EventHandler));
                Callback.RemoveCyclicMessageReceived(new EventHandler<CallbackEventArgs>(ServiceEvent_EventHandler));
                Verbunden = false;
                ServiceStatus = "Unverbunden";
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FahreClientSauber(IChannel objekt)
        {
            // Close is the graceful path for an open channel; a faulted channel is aborted because
            // Close would throw there. Other states such as Created or Closed are left alone.
            if (objekt != null && objekt.State == CommunicationState.Opened)
            {
                // ---> Veritables Schließen und entsorgen ...  
                objekt.Close();
            }
            // --> Channel wird auf fault verwiesen, wird das erkannt und man ruft abort auf.
            // --> Abort schließt das Objekt ohne irgendwas zu fragen
            else if (objekt != null && objekt.State == CommunicationState.Faulted)
            {
                objekt.Abort();
            }
            // Reset whichever branch ran, so afterwards the client holds no channel reference.
            wcfService = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected int SendeBefehlAnService(Befehl befehl)
        {
            // --> Prüfen ob allgemein eine Verbindung besteht
            if (Verbunden == false | wcfService == null)
            {
                // --> Nachricht
                FügeLogEintragHinzu("Fehler - Es wurde keine Verbindung hergestellt!");
                // 0 is the failure value on every path here: not connected, null command or any
                // exception; otherwise the number the service returns is passed through.
                return 0;
            }
            // --> Prüfen ob der Befehl existiert 
            if (befehl == null)
            {
                FügeLogEintragHinzu("Sendefehler - Befehl ist ungültig");
                return 0;
            }

            int rükgabe;

            try
            {
                // --> Methode auslösen
                rükgabe = wcfService.VerarbeiteBefehl(befehl);
            }
            // --> Fehlercode und Fehlerbeschreibung
            catch (FaultException<ServiceFehler> sFault)
            {
                FügeLogEintragHinzu("Verbindungsfehler - " + sFault.Reason + ' ' + sFault.Detail.Beschreibung);
                return 0;


                // ---> Kommunikationsfehler abfangen, kommt vor wenn man die Host-max-Message-Size überschreitet
            }
            catch (CommunicationException cFault)
            {
                FügeLogEintragHinzu("Verbindungsfehler " + cFault.Message);
                return 0;


                // ---> Zeitüberschreitungsfehler
            }
            catch (TimeoutException tFault)
            {
                FügeLogEintragHinzu("Verbindungsfehler - nicht im Zeitfenster " + tFault.Message);
                return 0;


                // ---> Unbekannter Fehler
            }
            catch (Exception eFault)
            {
                FügeLogEintragHinzu("Fehler " + eFault.Message);
                return 0;
            }

            // Confirmations are logged with the ID of the command they answer, other commands with
            // the number the service returned; e.g. a confirmation with AntwortID 7 logs "Sende -
            // Empfangsbestätigung mit der ID 7".
            if (befehl.Name == "Empfangsbestätigung")
            {
                FügeLogEintragHinzu("Sende - Empfangsbestätigung mit der ID " + befehl.AntwortID);
            }
            else
            {
                FügeLogEintragHinzu($"Sende - Befehl wurde mit der ID {rükgabe} übergeben");
            }

            return rükgabe;
        }

        #endregion



        // --> Callback Events
        #region - - - - - - Callback Events Dispatcher-Handler - - - - - -
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClientCallback_EventHandler(object sender, CallbackEventArgs e)
        {
            // Callbacks come in on a WCF thread; BeginInvoke re-queues this same handler with the
            // same arguments on the Dispatcher thread and returns at once, so the rest of the
            // method runs only on that thread.
            if (!Dispatcher.CheckAccess())
            {
                var cEvt = new EventHandler<CallbackEventArgs>(ClientCallback_EventHandler);
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, cEvt, sender, e);
                return;
            }
            // A command named Empfangsbestätigung goes to VerarbeiteAntwort and is not answered,
            // so replies do not trigger further replies.
            if (e.Befehl.Name == "Empfangsbestätigung")
            {
                VerarbeiteAntwort(e.Befehl);
                return;
            }

            // Every other command is handed to the subclass, and whatever it returns is sent back;
            // SendeBefehlAnService rejects a null result with a log entry.
            Befehl antwort = VerarbeiteBefehl(e.Befehl);

            SendeBefehlAnService(antwort);
        }

        /// <summary>
        /// Implementations return the Befehl to send back to the service; it is called on the
        /// Dispatcher thread.
        /// </summary>
        protected abstract Befehl VerarbeiteBefehl(Befehl befehl);

        /// <summary>
        /// Receives confirmations for commands this client sent, on the Dispatcher thread.
        /// </summary>
        protected abstract void VerarbeiteAntwort(Befehl befehl);

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClientsAktualisiert_EventHandler(object sender, CallbackEventArgs e)
        {
            // Marshalled to the Dispatcher thread like the command callback, so the list is only
            // changed there.
            if (!Dispatcher.CheckAccess())
            {
                var aEvt = new EventHandler<CallbackEventArgs>(ClientsAktualisiert_EventHandler);
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, aEvt, sender, e);
                return;
            }


            // --> Clientlisten aktualisieren 
            AngemeldeteClients.Clear();

            // The client's own name is left out; e.g. a service list A, Demo, B for client Demo
            // gives A, B.
            foreach (string i in e.ClientsListe)
            {
                if (i != ClientName)
                {
                    AngemeldeteClients.Add(i);
                }

            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ServiceEvent_EventHandler(object sender, CallbackEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                var sEvt = new EventHandler<CallbackEventArgs>(ServiceEvent_EventHandler);
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, sEvt, sender, e);
                return;
            }
        }
        #endregion



        // --> Implementierung des INotifyPropertyChanged
        #region - - - - - - INotifyPropertyChanged - - - - - -
        public event PropertyChangedEventHandler PropertyChanged;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void OnPropertyChanged(string propertyName)
        {
            // Copied to a local first, so a handler that unsubscribes on another thread between
            // the null check and the call cannot cause a NullReferenceException.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
