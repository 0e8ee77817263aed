using Sollavex.Gemeinsam.Logbuch;
using System;
using System.Runtime.CompilerServices;
using WPFLocalizeExtension.Engine;

namespace Sollavex.Gemeinsam.WPF.Sprache
{
    /// <summary>
    /// Lazily created single instance, using double-checked locking on a volatile field.
    /// </summary>
    internal sealed class Lokalisierer
    {
        private static volatile Lokalisierer _Singleton;
        private static readonly object SingletonSchloss = new object();

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static Lokalisierer GibSingleton()
        {
            if (_Singleton == null)
            {
                lock (SingletonSchloss)
                {
                    if (Lokalisierer._Singleton == null)
                        _Singleton = new Lokalisierer();
                }
            }
            return _Singleton;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string LokalisiereText(string text)
        {
            // The null check is already covered by IsNullOrEmpty.
            if (text != null && !string.IsNullOrEmpty(text))
            {
                if (text.Contains("<?"))
                {
                    // Cuts off everything from the first "<?" marker, so "Text<?k>" becomes
                    // "Text". The "<^>" markers are removed only when such a marker is present.
                    text = text.Remove(text.IndexOf("<?"));
                    text = text.Replace("<^>",""); 
                }
            }
            return text;
        }

        /// <summary>
        /// A text by its number in the hidden text table, which no file holds: the number is the text.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string LokalisiereText(int nummer) => LokalisiereText(nummer.ToString());

        /// <summary>
        /// A value by its number in the same table: the number is the value.
        /// </summary>
        public static string Wert(int nummer) => nummer.ToString();
    }
}
