using Sollavex.CAD.EngineDWG.Elemente;

namespace Sollavex.CAD.EngineDWG.Ereignis
{
    /// <summary>
    /// Eventhandler für das Löschen von DWG-Objekten
    /// </summary>
    /// <param name="objektID">gelöschtes Objekt (ID)</param>
    public delegate void ObjektGelöschtEvent(ObjektID objektID);
}
