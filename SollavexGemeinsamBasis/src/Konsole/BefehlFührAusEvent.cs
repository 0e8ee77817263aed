namespace Sollavex.Gemeinsam.Basis.Konsole
{
    /// <summary>
    ///  Füha eine Befehl in ein Konsole.
    /// </summary>
    /// <param name="fertig">Ob der Befehl fertig ist.</param>
    public delegate void BefehlFühreAusEvent(bool fertig);
}
