/*
 * Receives server callbacks and passes each one to its own handler list: incoming commands, cyclic
 * messages, and updates of the connected-client list. Each of the three lists is a delegate field
 * with an Add and a Remove method that change it without locks. Because of the CallbackBehavior
 * setting, the callback methods run on thread-pool threads and invoke the handlers synchronously
 * there.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using Sollavex.Service.Befehle;
using Sollavex.Service.Schnittstelle;

namespace ClientCallbacks
{
    /// <summary>
    /// Empfängt die Events vom Sollavex-Server und leitet sie an den Client weiter.
    /// </summary>
    /// <remarks>
    /// Die Callbacks werden nicht auf den Synchronisationskontext umgelegt, sondern vom CLR-ThreadPool ausgeführt.
    /// </remarks>
    [CallbackBehavior(UseSynchronizationContext = false)]
    class CallbackClient : ISollavexClientCallback
    {
        
        /// <summary>
        /// Starts as an empty delegate, so the invocation in EmpfangeBefehl has a target even
        /// before any handler has been added.
        /// </summary>
        private EventHandler<CallbackEventArgs> commandReceived = delegate { };
        /// <summary>
        /// Lock-free add: take a snapshot, build the combined delegate, and write it only if the
        /// field still holds the snapshot. If another thread changed the field to B while this one
        /// built A+handler, CompareExchange returns B and the loop retries with B+handler, so no
        /// concurrent add is lost.
        /// </summary>
        public void AddCommandReceived(EventHandler<CallbackEventArgs> handler)
        {
            var current = commandReceived;
            EventHandler<CallbackEventArgs> original;
            do
            {
                original = current;
                var combined = (EventHandler<CallbackEventArgs>)System.Delegate.Combine(original, handler);
                // Writes combined only when the field still equals original, and returns the value
                // it found there; the loop compares references to decide whether it must retry.
                current = Interlocked.CompareExchange(ref commandReceived, combined, original);
            } while ((object)current != (object)original);
        }
        /// <summary>
        /// Same retry loop as AddCommandReceived. If handler was added twice, Delegate.Remove takes
        /// out only the last occurrence. If handler is absent, the field is rewritten with the same
        /// list.
        /// </summary>
        public void RemoveCommandReceived(EventHandler<CallbackEventArgs> handler)
        {
            var current = commandReceived;
            EventHandler<CallbackEventArgs> original;
            do
            {
                original = current;
                var combined = (EventHandler<CallbackEventArgs>)System.Delegate.Remove(original, handler);
                current = Interlocked.CompareExchange(ref commandReceived, combined, original);
            } while ((object)current != (object)original);
        }
        /// <summary>
        /// Same pattern as commandReceived; it is invoked by CyclicClientCallback.
        /// </summary>
        private EventHandler<CallbackEventArgs> cyclicMessageReceived = delegate { };
        public void AddCyclicMessageReceived(EventHandler<CallbackEventArgs> handler)
        {
            var current = cyclicMessageReceived;
            EventHandler<CallbackEventArgs> original;
            do
            {
                original = current;
                var combined = (EventHandler<CallbackEventArgs>)System.Delegate.Combine(original, handler);
                current = Interlocked.CompareExchange(ref cyclicMessageReceived, combined, original);
            } while ((object)current != (object)original);
        }
        public void RemoveCyclicMessageReceived(EventHandler<CallbackEventArgs> handler)
        {
            var current = cyclicMessageReceived;
            EventHandler<CallbackEventArgs> original;
            do
            {
                original = current;
                var combined = (EventHandler<CallbackEventArgs>)System.Delegate.Remove(original, handler);
                current = Interlocked.CompareExchange(ref cyclicMessageReceived, combined, original);
            } while ((object)current != (object)original);
        }
        /// <summary>
        /// Same pattern as commandReceived; it is invoked by AktualisiereClientsListe.
        /// </summary>
        private EventHandler<CallbackEventArgs> clientsListUpdated = delegate { };
        public void AddClientsListUpdated(EventHandler<CallbackEventArgs> handler)
        {
            var current = clientsListUpdated;
            EventHandler<CallbackEventArgs> original;
            do
            {
                original = current;
                var combined = (EventHandler<CallbackEventArgs>)System.Delegate.Combine(original, handler);
                current = Interlocked.CompareExchange(ref clientsListUpdated, combined, original);
            } while ((object)current != (object)original);
        }
        public void RemoveClientsListUpdated(EventHandler<CallbackEventArgs> handler)
        {
            var current = clientsListUpdated;
            EventHandler<CallbackEventArgs> original;
            do
            {
                original = current;
                var combined = (EventHandler<CallbackEventArgs>)System.Delegate.Remove(original, handler);
                current = Interlocked.CompareExchange(ref clientsListUpdated, combined, original);
            } while ((object)current != (object)original);
        }
        /// <summary>
        /// Entgegennahme eines Befehls.
        /// </summary>
        public void EmpfangeBefehl(Befehl befehl, CallbackEventArgs e)
        {
            // Writes the command into the caller's args object before the handlers run, so
            // handlers read it from e.Befehl.
            e.Befehl = befehl;
            // Handlers run in the order they were added. An exception from one skips the rest and
            // goes back to the caller of this callback.
            this.commandReceived(this, e);
        }
        /// <summary>
        /// Empfängt Callbacks vom Server.
        /// </summary>
        public void CyclicClientCallback(string sender, CallbackEventArgs e)
        {
            // The server-supplied sender string, not this object, is passed as the event sender.
            this.cyclicMessageReceived(sender, e);

        }
        /// <summary>
        /// Aktualisiert die Liste der verbundenen Clients.
        /// </summary>
        public void AktualisiereClientsListe(List<string> clients, CallbackEventArgs e)
        {
            // The same list becomes both the event sender and e.ClientsListe, so handlers can read
            // it either way.
            e.ClientsListe = clients;
            this.clientsListUpdated(clients, e);
        }
    }
}
