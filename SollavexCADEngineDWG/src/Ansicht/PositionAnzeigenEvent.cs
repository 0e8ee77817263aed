/*
 * Internal callback signature that passes a PositionEventArgs and returns nothing.
 */
namespace Sollavex.CAD.EngineDWG.Ansicht
{
    delegate void PositionAnzeigenEvent( PositionEventArgs positionEvent );
}
