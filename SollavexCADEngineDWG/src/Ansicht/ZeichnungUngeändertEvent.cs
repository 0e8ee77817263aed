namespace Sollavex.CAD.EngineDWG.Ansicht
{
    /// <summary>
    /// Ereignis für eine ungeänderte Zeichnung
    /// </summary>
    public delegate void ZeichnungUngeändertEvent();
}
