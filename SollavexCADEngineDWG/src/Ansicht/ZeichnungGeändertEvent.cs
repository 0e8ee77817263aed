namespace Sollavex.CAD.EngineDWG.Ansicht
{
    /// <summary>
    /// Zeichnung geändert Ereignis
    /// </summary>
    public delegate void ZeichnungGeändertEvent();
}
