namespace Sollavex.CAD.EngineDWG.Ansicht
{
    /// <summary>
    /// Wo die Maus beim Orbit gefasst hat: an der Diagonale, im inneren Kegel, auf der Kugel oder am
    /// Rand; danach richtet sich die Drehung.
    /// </summary>
    internal enum OrbitMode
    {
        Diagonale,
        Konusinnere,
        Kugel,
        Rand
    }
}
