namespace Sollavex.CAD.EngineDWG.Legende
{
    /// <summary>
    /// Zelle ... stellt eine "Zelle" dar, die das Zeichnen der Legende steuert
    /// </summary>
    internal class Zelle
    {
        /// <summary>
        /// Name ... Name des Textelementes
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Inhalt ... Inhalt des Textelementes
        /// </summary>
        public string Inhalt { get; set; }

        /// <summary>
        /// Farbe ... Farbe der Zelle
        /// </summary>
        public string Farbe { get; set; }

        /// <summary>
        /// Operator ... Operator der diese Zelle aktivieren kann
        /// </summary>
        public string Operator { get; set; }

        /// <summary>
        /// Auswahl ... Auswahl, die für den Operator gilt
        /// </summary>
        public string Auswahl { get; set; }
    }
}
