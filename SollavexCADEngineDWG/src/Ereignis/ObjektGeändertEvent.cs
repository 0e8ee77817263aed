using Sollavex.CAD.EngineDWG.Elemente;

namespace Sollavex.CAD.EngineDWG.Ereignis
{
    /// <summary>
    /// Eventhandler wenn ein Objekt geändert wurde.
    /// </summary>
    public delegate void ObjektGeändertEvent(ObjektID objektID);
}
