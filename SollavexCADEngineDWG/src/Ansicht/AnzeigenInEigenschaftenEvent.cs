/*
 * Internal callback signature that passes an AnzeigenEvent and returns nothing.
 */
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;

namespace Sollavex.CAD.EngineDWG.Ansicht
{
    delegate void AnzeigenInEigenschaftenEvent(AnzeigenEvent anzeigenEvent);
}
