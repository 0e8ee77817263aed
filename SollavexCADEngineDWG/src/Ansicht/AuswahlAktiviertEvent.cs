namespace Sollavex.CAD.EngineDWG.Ansicht
{
    /// <summary>
    /// Auswahl aktiviert Ereignis
    /// </summary>
    public delegate void AuswahlAktiviertEvent();
}
