using System.Collections.Generic;
using Sollavex.CAD.EngineDWG.Elemente;

namespace Sollavex.CAD.EngineDWG.Ereignis
{
    /// <summary>
    /// Eventhandler für die Selektion von DWG-Objekten
    /// </summary>
    /// <param name="objektIDListe">Liste der ausgewählten Objekte (IDs)</param>
    public delegate void ObjektSelektiertEvent(List<ObjektID> objektIDListe);
}
