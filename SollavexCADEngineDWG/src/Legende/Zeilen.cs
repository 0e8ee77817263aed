/*
 * Holds one row: a color, a collection of database objects for its symbol, and cells keyed by
 * string in the public Zeile dictionary. Insert stores a cell under a key and replaces any cell
 * already stored there.
 */
namespace Sollavex.CAD.EngineDWG.Legende
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using Teigha.Colors;
    using Teigha.DatabaseServices;

    internal class Zeilen
    {
        private Color farbe;
        /// <summary>
        /// Null until a caller assigns it; nothing in this class creates the collection.
        /// </summary>
        private DBObjectCollection symbol;
        /// <summary>
        /// Public and created with each instance, so callers can change cells directly as well as
        /// through Insert; string keys compare ordinally and case-sensitively.
        /// </summary>
        public Dictionary<string, Zelle> Zeile = new Dictionary<string, Zelle>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Zeilen()
        {
            cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.ejiCFD7zCCALt();
        }

        public Color Farbe
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => 
                this.farbe;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.farbe = value;
            }
        }

        public DBObjectCollection Symbol
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => 
                this.symbol;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.symbol = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Insert(string index, Zelle zelle)
        {
            if (this.Zeile.ContainsKey(index))
            {
                Zelle local = this.Zeile[index];
            }
            else
            {
                new Zelle();
            }
            // Indexer assignment adds a new key or overwrites an existing one, so a duplicate
            // index replaces the earlier cell; a null index throws ArgumentNullException.
            this.Zeile[index] = zelle;
        }
    }
}
