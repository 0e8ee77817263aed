/*
 * Internal callback signature that passes a DateiFehler and returns nothing.
 */
using static Sollavex.Gemeinsam.Logbuch.Fehler;

namespace Sollavex.CAD.EngineDWG.Ansicht
{
    delegate void ZeichnungSpeichernFehlerEvent(DateiFehler dateiFehler);
}
