/*
 * Builds a list of KulturInfo objects, either for every specific culture the system knows or for a
 * semicolon-separated list of culture names. Each entry is created from a culture name, so the
 * list holds fresh CultureInfo instances.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Sollavex.Gemeinsam.WPF.Sprache
{
    public class LänderSprachen
    {
        /// <summary>
        /// Holds the split names only when the string constructor ran; otherwise it stays null.
        /// </summary>
        private string[] Sprachen;
        public List<KulturInfo> KulturenListe { get; private set; }

        // Liefert alle Kulturen, welche das Programm standardmässig findet.
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public LänderSprachen()
        {
            KulturenlisteMitStandartKulturenErstellen();
        }

        // Liefert alle im Parameter mitgegebenen Kulturen
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public LänderSprachen(string sprachen)
        {
            // E.g. "de-DE;en-US" gives two entries. Empty parts are kept, so a trailing ";" adds
            // an entry for the empty name, and an unknown name makes the CultureInfo constructor
            // throw.
            Sprachen = sprachen.Split(new string[] { ";" }, StringSplitOptions.None);
            KulturenlisteMitSpeziellenKulturenErstellen();
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void KulturenlisteMitSpeziellenKulturenErstellen()
        {
            KulturenListe = new List<KulturInfo>();
            KulturInfo kulturInfo;
            foreach (var item in Sprachen)
            {
                kulturInfo = new KulturInfo(item);
                KulturenListe.Add(kulturInfo);
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void KulturenlisteMitStandartKulturenErstellen()
        {
            KulturenListe = new List<KulturInfo>();
            KulturInfo kulturInfo;
            foreach (var item in CultureInfo.GetCultures(CultureTypes.SpecificCultures).ToList())
            {
                kulturInfo = new KulturInfo(item.Name);
                KulturenListe.Add(kulturInfo);
            }
        }
    }
}
