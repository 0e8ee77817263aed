/*
 * Public callback signature that passes one WPF Key and returns nothing.
 */
using System.Windows.Input;

namespace Sollavex.CAD.EngineDWG.Ansicht
{
    public delegate void TasteGedrücktEvent(Key tastenEreignis);
}
