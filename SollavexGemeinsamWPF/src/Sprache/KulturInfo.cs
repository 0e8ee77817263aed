/*
 * Wraps a CultureInfo and derives display strings from it: the first word of the native name as
 * the language, optionally with the region code from the culture name, and variants with the first
 * letter upper-cased. Both constructors end up with a CultureInfo built from a culture name.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Sollavex.Gemeinsam.WPF.Sprache
{
    public class KulturInfo
    {
        public CultureInfo CultureInfo { get; private set; }

        public string SprachUndLand
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get
            {
                // Only the first space-separated word of NativeName is kept, e.g. "français
                // (France)" gives "français".
                var sprachUndLand = CultureInfo.NativeName.Split(new string[] { " " }, StringSplitOptions.None)[0];
                // Takes the region part of the name, so "de-DE" gives "Deutsch (DE)". A neutral
                // name without "-" such as "de" gives only the language.
                var namensTeile = CultureInfo.Name.Split(new string[] { "-" }, StringSplitOptions.None);
                if (namensTeile.Length > 1)
                    sprachUndLand += " (" + namensTeile[1] + ")";
                return sprachUndLand;
            }
        }

        public string SprachUndLandGross
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get
            {
                var sprachUndLand = this.SprachUndLand;
                // Upper-cases only the first character, so "français (FR)" becomes "Français
                // (FR)"; the rest keeps its case.
                sprachUndLand = sprachUndLand.Substring(0, 1).ToUpper() + sprachUndLand.Substring(1);
                return sprachUndLand;
            }
        }

        public string Sprache
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get
            {
                // Same first-word rule as SprachUndLand, without the region.
                return CultureInfo.NativeName.Split(new string[] { " " }, StringSplitOptions.None)[0];
            }
        }

        public string SpracheGross
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get
            {
                var sprache = this.Sprache;
                sprache = sprache.Substring(0, 1).ToUpper() + sprache.Substring(1);
                return sprache;
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public KulturInfo(string kulturName)
        {
            CultureInfo = new CultureInfo(kulturName);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public KulturInfo(CultureInfo cultureInfo)
        {
            // Builds a fresh CultureInfo from the passed culture's name instead of keeping the
            // passed instance.
            CultureInfo = new CultureInfo(cultureInfo.Name);
        }
    }
}
