/*
 * Handlers map an incoming command to a resulting command and accept replies.
 */
using Sollavex.Service.Befehle;

namespace Sollavex.Service.Schnittstelle
{
    public interface IBefehlHandler
    {
        Befehl VerarbeiteBefehl(Befehl befehl);
        void VerarbeiteAntwort(Befehl antwort);
    }
}
