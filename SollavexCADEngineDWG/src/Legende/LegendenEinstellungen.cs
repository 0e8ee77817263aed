/*
 * Holds a column count, several numeric spacings and a symbol type name, and fills them from a DWG
 * template. Load first assigns fixed defaults, then LadeVorlage reads the template file named by
 * PfadVorlagen plus the given name, inserts it as a block into the working database, and passes
 * the new block id to LeseEinstellungen. LeseEinstellungen walks that block's entities and
 * overwrites single settings from attribute values of certain nested block references, or from the
 * type of a matching entity. Any value the template does not supply keeps its default, and errors
 * are logged through Fehler.Info instead of being thrown.
 */
namespace Sollavex.CAD.EngineDWG.Legende
{
    using Sollavex.Gemeinsam.Logbuch;
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using Teigha.DatabaseServices;

    /// <summary>
    /// A new instance has every field at its type default; only Load assigns values, so properties
    /// read before Load are 0 or null.
    /// </summary>
    internal class LegendenEinstellungen
    {
        private int spalten;
        private string fileName;
        private string filepath;
        private string blockName;
        /// <summary>
        /// Prefix concatenated directly before the formatted template name, so it must already end
        /// with any separator the path needs; Load never sets it, so callers assign it before
        /// calling Load.
        /// </summary>
        private string pfadVorlagen;
        private double überschriftZeilenAbstand;
        private double fussZeilenAbstand;
        private double zeilenAbstand;
        private double spaltenAbstand;
        /// <summary>
        /// Load gives this no default, so it stays 0 unless the template supplies a value.
        /// </summary>
        private double symbolabstand;
        private double zeilenBezeichnungsAbstand;
        private string symbol;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LegendenEinstellungen()
        {
            cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.ejiCFD7zCCALt();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Load(string vorlageName)
        {
            // Defaults are written before the template is read, so a setting missing from the
            // template, or a failed read, still leaves these values in place; Spalten and
            // ZeilenBezeichnungsAbstand are never changed by LeseEinstellungen and always keep the
            // values set here.
            this.Spalten = 3;
            this.ÜberschriftZeilenAbstand = 2.0;
            this.FussZeilenAbstand = 2.0;
            this.ZeilenAbstand = 1.0;
            this.SpaltenAbstand = 15.0;
            this.ZeilenBezeichnungsAbstand = 10.0;
            // The default is the same string that LeseEinstellungen compares entity type names
            // against first, so an entity of that type leaves Symbol unchanged.
            this.Symbol = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13586);
            this.LadeVorlage(vorlageName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LadeVorlage(string vorlageName)
        {
            // The template is imported into the current drawing rather than only read, because
            // LeseEinstellungen opens the block id through the working database.
            Database workingDatabase = HostApplicationServices.WorkingDatabase;
            using (Transaction transaction = workingDatabase.TransactionManager.StartTransaction())
            {
                // A database without a default drawing, so ReadDwgFile can fill it; the finally
                // block disposes it whether reading succeeds or fails.
                Database database2 = new Database(false, false);
                try
                {
                    // FileShare.ReadWrite lets the template be read while other processes have it
                    // open; the empty string is the password argument.
                    database2.ReadDwgFile(this.PfadVorlagen + string.Format(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13606), vorlageName), FileShare.ReadWrite, true, "");
                    // Database.Insert copies the template into the working database as a block
                    // definition under the given name and returns its id, which is read at once;
                    // the true argument keeps the source database intact.
                    this.LeseEinstellungen(workingDatabase.Insert(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13626), database2, true));
                    // Committing keeps the inserted block in the drawing; the settings were
                    // already read by this point.
                    transaction.Commit();
                }
                catch (Exception exception)
                {
                    // Any failure here, such as a missing file or a failed insert, is logged and
                    // the insert rolled back, and the defaults from Load remain.
                    Fehler.Info(exception, true);
                    transaction.Abort();
                }
                finally
                {
                    database2.Dispose();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LeseEinstellungen(ObjectId blockId)
        {
            // Runs as its own transaction while the one in LadeVorlage is still open.
            using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    // Enumerating the block definition yields the id of each entity it contains;
                    // each is handled in its own try, so one bad entity is logged and the rest are
                    // still read.
                    foreach (ObjectId id in (BlockTableRecord) transaction.GetObject(blockId, OpenMode.ForRead))
                    {
                        try
                        {
                            DBObject obj = transaction.GetObject(id, OpenMode.ForRead);
                            // The branch is chosen by the managed class name of the opened object.
                            string typeName = obj.GetType().Name;
                            if ((typeName == btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13586)) || (typeName == btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13652)))
                            {
                                // Symbol takes the type name itself, so afterwards it holds one of
                                // the two names compared above; if several such entities exist,
                                // the last one enumerated wins.
                                this.Symbol = obj.GetType().Name;
                            }
                            else if (typeName == btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13668))
                            {
                                // If this cast fails, the per-entity catch logs the error and only
                                // this entity is skipped.
                                BlockReference blockReference = (BlockReference) obj;
                                string name = blockReference.Name;
                                // The block name of the nested reference decides which settings
                                // its attributes feed; references with any other name are ignored.
                                if (name == btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13700))
                                {
                                    foreach (ObjectId id2 in blockReference.AttributeCollection)
                                    {
                                        AttributeReference reference = (AttributeReference) transaction.GetObject(id2, OpenMode.ForRead);
                                        string tag = reference.Tag;
                                        if (tag == btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13808))
                                        {
                                            this.ZeilenAbstand = Convert.ToDouble(reference.TextString);
                                        }
                                        else if (tag == btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13838))
                                        {
                                            this.SpaltenAbstand = Convert.ToDouble(reference.TextString);
                                        }
                                        else if (tag == btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13870))
                                        {
                                            this.Symbolbabstand = Convert.ToDouble(reference.TextString);
                                        }
                                    }
                                }
                                else if (name == btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13730))
                                {
                                    foreach (ObjectId id2 in blockReference.AttributeCollection)
                                    {
                                        AttributeReference reference = (AttributeReference) transaction.GetObject(id2, OpenMode.ForRead);
                                        // This is the same tag as in the first branch, but here
                                        // its value goes to ÜberschriftZeilenAbstand; the block
                                        // name, not the tag, selects the target property.
                                        if (reference.Tag == btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13808))
                                        {
                                            this.ÜberschriftZeilenAbstand = Convert.ToDouble(reference.TextString);
                                        }
                                    }
                                }
                                else if (name == btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13772))
                                {
                                    foreach (ObjectId id2 in blockReference.AttributeCollection)
                                    {
                                        AttributeReference reference = (AttributeReference) transaction.GetObject(id2, OpenMode.ForRead);
                                        if (reference.Tag == btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13808))
                                        {
                                            // Same tag again, routed to FussZeilenAbstand because
                                            // of the enclosing block name.
                                            this.FussZeilenAbstand = Convert.ToDouble(reference.TextString);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            // Logged only; the loop continues with the next entity, and settings
                            // already assigned stay.
                            Fehler.Info(exception, true);
                        }
                    }
                    transaction.Commit();
                }
                catch (Exception exception2)
                {
                    // Errors outside the per-entity handling, such as failing to open the block
                    // itself, are logged and the read transaction is aborted; properties already
                    // assigned are not reverted.
                    Fehler.Info(exception2, true);
                    transaction.Abort();
                }
            }
        }

        public int Spalten
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => 
                this.spalten;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.spalten = value;
            }
        }

        public string FileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => 
                this.fileName;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.fileName = value;
            }
        }

        public string Filepath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => 
                this.filepath;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.filepath = value;
            }
        }

        public string BlockName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => 
                this.blockName;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.blockName = value;
            }
        }

        public string PfadVorlagen
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => 
                this.pfadVorlagen;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.pfadVorlagen = value;
            }
        }

        public double ÜberschriftZeilenAbstand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => 
                this.überschriftZeilenAbstand;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.überschriftZeilenAbstand = value;
            }
        }

        public double FussZeilenAbstand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => 
                this.fussZeilenAbstand;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.fussZeilenAbstand = value;
            }
        }

        public double ZeilenAbstand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => 
                this.zeilenAbstand;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.zeilenAbstand = value;
            }
        }

        public double SpaltenAbstand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => 
                this.spaltenAbstand;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.spaltenAbstand = value;
            }
        }

        /// <summary>
        /// This is the only accessor of symbolabstand, and the template's third tag writes through
        /// it.
        /// </summary>
        public double Symbolbabstand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => 
                this.symbolabstand;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.symbolabstand = value;
            }
        }

        public double ZeilenBezeichnungsAbstand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => 
                this.zeilenBezeichnungsAbstand;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.zeilenBezeichnungsAbstand = value;
            }
        }

        public string Symbol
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
    }
}
