namespace Sollavex.CAD.EngineDWG.Modus.Zeichnen
{
    /// <summary>
    /// Steps of a drawing operation, numbered by points already entered.
    /// </summary>
    public enum ZeichnenZustand
    {
        Initial = 0,
        /// <summary>
        /// Further names of Initial used by the modes.
        /// </summary>
        KeinPunkt = Initial,
        Keine = Initial,
        Init = Initial,
        NichtAktiv = Initial,
        Punkt1 = 1,
        Punkt2 = 2,
        Punkt3 = 3,
        /// <summary>
        /// Fertig is negative so it stays distinct from the point counts 0 to 3.
        /// </summary>
        Fertig = -1
    }
}
