// Stand-in for the Sollavex service, another program that is not in the project: it hosts
// ISollavexDuplexService at net.tcp://<LokaleIPAdresse>:3200/WCF_Duplex_Service, written from SollavexService's
// calls and callbacks. It keeps each client's callback under its name, hands a command on to the
// client named in Ziel and numbers it; it executes no command itself.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Sollavex.Service.Befehle;
using Sollavex.Service.Schnittstelle;

namespace Sollavex.Service.Host
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class SollavexDienst : ISollavexDuplexService
    {
        private readonly Dictionary<string, ISollavexClientCallback> _clients = new Dictionary<string, ISollavexClientCallback>();
        private int _letzteID;
        private Timer _zyklus;

        public static ServiceHost Starte(string ipAdresse)
        {
            var host = new ServiceHost(new SollavexDienst());
            host.AddServiceEndpoint(typeof(ISollavexDuplexService), new NetTcpBinding(SecurityMode.None), $"net.tcp://{ipAdresse}:3200/WCF_Duplex_Service");
            host.Open();
            return host;
        }

        public static void Main()
        {
            var adresse = ConfigurationManager.AppSettings["LokaleIPAdresse"];
            Starte(adresse);
            Console.WriteLine($"Service bereit: net.tcp://{adresse}:3200/WCF_Duplex_Service");
            Thread.Sleep(Timeout.Infinite);
        }

        public void ClientAnmelden(string clientName)
        {
            lock (_clients)
                _clients[clientName] = OperationContext.Current.GetCallbackChannel<ISollavexClientCallback>();
            SendeClientsListe();
        }

        public void ClientAbmelden(string clientName)
        {
            lock (_clients)
                _clients.Remove(clientName);
            SendeClientsListe();
        }

        public int VerarbeiteBefehl(Befehl befehl)
        {
            ISollavexClientCallback ziel;
            lock (_clients)
                if (!_clients.TryGetValue(befehl.Ziel ?? "", out ziel))
                    throw new FaultException<ServiceFehler>(new ServiceFehler { Code = 1, Beschreibung = $"Client {befehl.Ziel} ist nicht angemeldet" }, "Ziel unbekannt");
            befehl.ID = Interlocked.Increment(ref _letzteID);
            Rufe(new KeyValuePair<string, ISollavexClientCallback>(befehl.Ziel, ziel), c => c.EmpfangeBefehl(befehl, new CallbackEventArgs { Sender = "Service" }));
            return befehl.ID;
        }

        /// <summary>Sends every client the cyclic message every intervall milliseconds.</summary>
        public void SetzeIntervall(double intervall)
        {
            _zyklus?.Dispose();
            _zyklus = new Timer(_ =>
            {
                foreach (var client in Clients())
                    Rufe(client, c => c.CyclicClientCallback("Service", new CallbackEventArgs { Sender = "Service", Text = client.Key }));
            }, null, TimeSpan.FromMilliseconds(intervall), TimeSpan.FromMilliseconds(intervall));
        }

        private KeyValuePair<string, ISollavexClientCallback>[] Clients()
        {
            lock (_clients)
                return _clients.ToArray();
        }

        private void SendeClientsListe()
        {
            var clients = Clients();
            foreach (var client in clients)
                Rufe(client, c => c.AktualisiereClientsListe(clients.Select(k => k.Key).ToList(), new CallbackEventArgs { Sender = "Service" }));
        }

        /// <summary>A client whose connection is gone without ClientAbmelden is dropped.</summary>
        private void Rufe(KeyValuePair<string, ISollavexClientCallback> client, Action<ISollavexClientCallback> aufruf)
        {
            try { aufruf(client.Value); }
            catch (CommunicationException) { lock (_clients) _clients.Remove(client.Key); }
            catch (ObjectDisposedException) { lock (_clients) _clients.Remove(client.Key); }
        }
    }
}
