using Sollavex.CAD.EngineDWG.Elemente;

namespace Sollavex.CAD.EngineDWG.Ereignis
{
    /// <summary>
    /// Eventhandler für eine Objektzeichnung.
    /// </summary>
    /// <param name="objektID">Objekt (ID)</param>
    public delegate void ObjektHinzugefügtEvent(ObjektID objektID);
}
