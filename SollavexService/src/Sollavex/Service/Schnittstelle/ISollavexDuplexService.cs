/*
 * Duplex service contract: clients register and unregister by name, submit commands and set an
 * interval, while the service reaches them through ISollavexClientCallback.
 */
using System.ServiceModel;
using Sollavex.Service.Befehle;

namespace Sollavex.Service.Schnittstelle
{
    /// <summary>
    /// The Service
    /// </summary>
    [ServiceContract(
        Name = "SollavexService",
        Namespace = "http://service.example/WCF",
        CallbackContract = typeof (ISollavexClientCallback))]
    public interface ISollavexDuplexService
    {
        /// <summary>
        /// Registration and command operations can report failures to the caller as typed
        /// ServiceFehler faults.
        /// </summary>
        [OperationContract(Name = "ClientAnmelden")]
        [FaultContract(typeof (ServiceFehler))]
        void ClientAnmelden(string clientName);

        [FaultContract(typeof (ServiceFehler))]
        [OperationContract(Name = "ClientAbmelden")]
        void ClientAbmelden(string clientName);

        [FaultContract(typeof (ServiceFehler))]
        [OperationContract(Name = "VerarbeiteBefehl")]
        int VerarbeiteBefehl(Befehl befehl);

        /// <summary>
        /// Declares no fault contract, so failures here do not reach clients as typed ServiceFehler
        /// faults.
        /// </summary>
        [OperationContract(Name = "SetzeIntervall")]
        void SetzeIntervall(double intervall);
    }
}
