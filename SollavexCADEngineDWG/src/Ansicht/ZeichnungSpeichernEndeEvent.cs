/*
 * Public callback signature with no parameters and no return value.
 */
namespace Sollavex.CAD.EngineDWG.Ansicht
{
    public delegate void ZeichnungSpeichernEndeEvent();
}
