namespace Sollavex.Programm.Aktualisierung.DateiDownloader
{
    /// <summary>
    /// Stellt Zustände dar die eine Operation ein Ende brachten.
    /// </summary>
    public enum AbgeschlossenheitsZustand
    {
        /// <summary>
        /// Zeigt an, dass die Operation erfolgreich war.
        /// </summary>
        Erfolgreich,

        /// <summary>
        /// Zeigt an, dass die Operation vom Nutzer oder Programm bewusst beendet wurde.
        /// </summary>
        Abgebrochen,

        /// <summary>
        /// Zeigt an, dass die Operation unerwartet beendet wurde z.B. durch Netzwerkfehler.
        /// </summary>
        Fehlgeschlagen
    }
}
