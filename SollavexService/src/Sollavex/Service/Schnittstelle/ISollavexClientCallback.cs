/*
 * Callback contract the duplex service uses to push commands, cyclic notifications and client
 * lists to connected clients; every operation is one-way, so the service does not wait for the
 * client to finish.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Sollavex.Service.Befehle;

namespace Sollavex.Service.Schnittstelle
{
    public interface ISollavexClientCallback
    {
        [OperationContract(Name = "EmpfangeBefehl", IsOneWay = true)]
        void EmpfangeBefehl(Befehl befehl, CallbackEventArgs objEventArgs);

        [OperationContract(Name = "CyclicClientCallback", IsOneWay = true)]
        void CyclicClientCallback(string senderName, CallbackEventArgs objEventArgs);

        /// <summary>
        /// Delivers the complete set of client names together with event data.
        /// </summary>
        [OperationContract(Name = "AktualisiereClientsListe", IsOneWay = true)]
        void AktualisiereClientsListe(List<string> clients, CallbackEventArgs objEventArgs);
    }
}
