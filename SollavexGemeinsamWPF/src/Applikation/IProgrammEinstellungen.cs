namespace Sollavex.Gemeinsam.WPF.Applikation
{
    /// <summary>
    /// An application that names the file of its program settings.
    /// </summary>
    public interface IProgrammEinstellungen
    {
        string ProgrammEinstellungenPfad { get; }
    }
}
