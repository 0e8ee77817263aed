namespace Sollavex.CAD.EngineDWG.Modus
{
    /// <summary>
    /// Aufzählung für die verschiedenen Modustypen
    /// </summary>
    enum ModusArt
    {
        /// <summary>
        /// Als erster aktiviert. Ansonsten inaktiv. Modus kann nur einmal aufgerufen worden sein.
        /// </summary>
        Exklusiv = 0,

        /// <summary>
        /// Nicht-exklusiver Modus der parallel betrieben werden darf für z.B. 
        /// Ansicht verschieben, Ansicht zoomen.
        /// </summary>
        Nichtexklusiv = 1
    }
}
