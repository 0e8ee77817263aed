namespace Sollavex.Gemeinsam.Allgemein.DatenBasis
{
    /// <summary>
    /// Benennung der Dateien der Datenbasis.
    /// </summary>
    internal static class Benennung
    {
        public const string DateinamenUndPfadPackagesRenderGrafik = "_RenderGrafik";

        public const string Endung = ".dwg";
    }
}
