/*
 * Holds string keys for program settings, grouped in nested static classes.
 */
namespace Sollavex.Einstellung.Programm
{
    /// <summary>
    /// Schlüssel der Programmeigenschaften.
    /// </summary>
    public static class EigenschaftenProgramm
    {
        /// <summary> Farben des Selektionsrahmens (EigenschaftenInt). </summary>
        public static class BT
        {
            /// <summary>
            /// nameof makes each value equal to its own identifier, so renaming a constant also
            /// changes the stored key.
            /// </summary>
            public const string BT_5025_Selektionsrahmen_Griffe_Ganglinie_Farbe_Rot = nameof(BT_5025_Selektionsrahmen_Griffe_Ganglinie_Farbe_Rot);
            public const string BT_5026_Selektionsrahmen_Griffe_Ganglinie_Farbe_Gruen = nameof(BT_5026_Selektionsrahmen_Griffe_Ganglinie_Farbe_Gruen);
            public const string BT_5027_Selektionsrahmen_Griffe_Ganglinie_Transparenz = nameof(BT_5027_Selektionsrahmen_Griffe_Ganglinie_Transparenz);
        }
    }
}
