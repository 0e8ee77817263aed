using System.Collections.Generic;
using Sollavex.CAD.EngineDWG.Elemente;

namespace Sollavex.CAD.EngineDWG.Ansicht
{
    /// <summary>
    /// Ereignis für eine geänderte Auswahl mittels Id
    /// </summary>
    /// <param name="elementIds">Liste mit Ids</param>
    public delegate void AuswahlGeändertIdsEvent( List<ObjektID> elementIds );
}
