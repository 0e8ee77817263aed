/*
 * Reads and writes the tag, text, position and owner of DWG attribute references, and the values
 * of dynamic block properties, in the working database. Every method apart from the constructor is
 * static and opens its own transaction on HostApplicationServices.WorkingDatabase, fetching the
 * object by the ObjectId that GibObjectID returns. Most methods log exceptions through Fehler.Info
 * and return a default value instead of throwing. Writing methods wrap their transaction in
 * Zeichnung.Sperre and Zeichnung.EntSperre. GibAttributDefinition and GibBlockReferenz first
 * classify the ID with IstAttributDefinition or IstAttribut, and the three-argument SetzeInhalt
 * finishes by finding the attribute by name through Block and passing it to the two-argument
 * SetzeInhalt.
 */
using Sollavex.Gemeinsam.Logbuch;
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Sollavex.CAD.EngineDWG.Elemente
{
    /// <summary>
    /// Modelliert ein allgemeines Attribut der Zeichnung.
    /// </summary>
    internal class Attribut : Objekt
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="objektID">DWG-Objekt-ID</param>
        public Attribut(ObjektID objektID) : base(objektID) { }

        /// <summary>
        /// Liefert <c>true</c> wenn das Objekt ein Attribut ist.
        /// </summary>
        /// <param name="attributId">Attribut-ID</param>
        /// <returns>Liefert <c>true</c> wenn das Objekt ein Attribut ist.</returns>
        public static bool IstAttribut(ObjektID attributId)
        {
            // Stays false when the object is null, not readable, of another type, or when the read
            // throws.
            bool istAttribut = false;
            using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    DBObject attributObjekt = transaction.GetObject(attributId.GibObjectID(), OpenMode.ForRead);
                    if (attributObjekt != null && attributObjekt.IsReadEnabled)
                        istAttribut = attributObjekt is AttributeReference;

                    // On success the read-only transaction is committed, while the catch block
                    // aborts it instead.
                    transaction.Commit();
                }
                catch (Exception exception)
                {
                    // Any exception from GetObject is logged, and the method then returns false
                    // instead of passing the exception on.
                    Fehler.Info("Es ist ein Fehler beim Prüfen eines Attribut aufgetreten.", exception, true);
                    transaction.Abort();
                }
            }
            return istAttribut;
        }

        /// <summary>
        /// Liefert <c>true</c> wenn das Objekt eine Attributdefinition ist.
        /// </summary>
        /// <param name="attributDefinitionId">AttributDefinition-ID</param>
        /// <returns>Liefert <c>true</c> wenn das Objekt eine Attributdefinition ist.</returns>
        public static bool IstAttributDefinition(ObjektID attributDefinitionId)
        {
            // Stays false in the same cases as in IstAttribut: a null or unreadable object,
            // another type, or an exception.
            bool istAttributDefinition = false;
            using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    DBObject attributDefintionObjekt = transaction.GetObject(attributDefinitionId.GibObjectID(), OpenMode.ForRead);
                    if (attributDefintionObjekt != null && attributDefintionObjekt.IsReadEnabled)
                        istAttributDefinition = attributDefintionObjekt is AttributeDefinition;

                    transaction.Commit();
                }
                catch (Exception exception)
                {
                    Fehler.Info("Es ist ein Fehler beim Prüfen eines Attribut aufgetreten.", exception, true);
                    transaction.Abort();
                }
            }
            return istAttributDefinition;
        }

        /// <summary>
        /// Liefert die Eigenschaft des Attributes.
        /// </summary>
        /// <param name="attributId">Attribut-ID</param>
        /// <returns>Name der Eigenschaft</returns>
        public static string GibName(ObjektID attributId)
        {
            // The empty string is returned both for non-attributes and after a logged exception,
            // so callers cannot tell those cases apart from an empty tag.
            string name = "";
            using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    // The `as` cast gives null for any object that is not an AttributeReference,
                    // so the name stays empty and no exception is raised.
                    AttributeReference attributReferenz = transaction.GetObject(attributId.GibObjectID(), OpenMode.ForRead) as AttributeReference;
                    if (attributReferenz != null && attributReferenz.IsReadEnabled)
                    {
                        // Tag is the attribute's key, and GibAttributDefinition matches
                        // definitions against this same value.
                        name = attributReferenz.Tag;
                    }
                    transaction.Commit();
                }
                catch (Exception exception)
                {
                    Fehler.Info("Es ist ein Fehler beim Abrufen eines Attribut-Namens aufgetreten.", exception, true);
                    transaction.Abort();
                }
            }
            return name;
        }

        /// <summary>
        /// Liefert den Wert des Attributes.
        /// </summary>
        /// <param name="attributId">Attribut-ID</param>
        /// <returns>Wert der Eigenschaft</returns>
        public static string GibInhalt(ObjektID attributId)
        {
            // This defaults to the empty string, just like GibName, when the ID is not an
            // attribute or the read fails.
            string inhalt = "";
            using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    AttributeReference attributReferenz = transaction.GetObject(attributId.GibObjectID(), OpenMode.ForRead) as AttributeReference;
                    if (attributReferenz != null && attributReferenz.IsReadEnabled)
                    {
                        // TextString is the visible value of the attribute, and the SetzeInhalt
                        // overloads write the same property.
                        inhalt = attributReferenz.TextString;
                    }
                    transaction.Commit();
                }
                catch (Exception exception)
                {
                    Fehler.Info("Es ist ein Fehler beim Abrufen eines Attribut-Wertes aufgetreten.", exception, true);
                    transaction.Abort();
                }
            }
            return inhalt;
        }


        /// <summary>
        /// Liefert die moeglichen Wert eines Parameters fuer einen dynamischen Block.
        /// </summary>
        /// <param name="blockReferenceId">Objekt-Id der Blockreferenz</param>
        /// <param name="eigenschaftsName">Name der Eigenschaft</param>
        /// <returns>Liste der moeglichen Werte.</returns>
        public static List<Object> GibInhaltErlaubt(ObjektID blockReferenceId,string eigenschaftsName)
        {
            // The result stays null, not an empty list, when the block is not dynamic or no
            // property name matches, so callers must check for null.
            List<Object> liste = null;
            using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                // This is a direct cast outside any try block, so an ID that is not a
                // BlockReference throws to the caller.
                BlockReference blockReferenz = (BlockReference)transaction.GetObject(blockReferenceId.GibObjectID(), OpenMode.ForRead);
                if (blockReferenz.IsDynamicBlock)
                {
                    using (var propertieSammlung = blockReferenz.DynamicBlockReferencePropertyCollection)
                    {
                        foreach (DynamicBlockReferenceProperty property in propertieSammlung)
                        {
                            try
                            {
                                // The names are compared exactly and case-sensitively, and the
                                // loop does not stop at a match. For example, with properties
                                // "Breite", "Laenge" and "Laenge" and the name "Laenge", the list
                                // comes from the last of these.
                                if (eigenschaftsName == property.PropertyName)
                                    liste = new List<Object>(property.GetAllowedValues());
                            }
                            catch (Exception exception)
                            {
                                // The exception is caught per property; after one failure the
                                // transaction is aborted and no further properties are read.
                                Fehler.Info("Es ist ein Fehler beim Lesen der erlaubten Parameterbereiche aufgetreten.", exception, true);
                                transaction.Abort();
                                break;
                            }
                        }
                    }
                }
            }
            return liste;
        }

        /// <summary>
        /// Liefert den Ort eines Textinhalts in der Zeichnung.
        /// </summary>
        /// <param name="attributId">AttributId</param>
        /// <returns>Punkt im XZY-System des Textinhaltes des Attributs.</returns>
        public static Punkt GibPosition(ObjektID attributId)
        {
            // The origin default cannot be told apart from an attribute that really sits at the
            // origin.
            Punkt position = new Punkt(0,0,0);

            using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    AttributeReference attributReferenz = transaction.GetObject(attributId.GibObjectID(), OpenMode.ForRead) as AttributeReference;
                    if (attributReferenz != null && attributReferenz.IsReadEnabled)
                    {
                        // The attribute's text position is converted from the Teigha point into
                        // the program's own Punkt type.
                        position = Punkt.GibPunkt(attributReferenz.Position);
                    }
                    transaction.Commit();
                }
                catch (Exception exception)
                {
                    Fehler.Info("Es ist ein Fehler beim Abrufen vom AttributInhalt-Position aufgetreten.", exception, true);
                    transaction.Abort();
                }
            }
            return position;
        }

        /// <summary>
        /// Liefert die Attributdefinitions-Id eines Attributs.
        /// </summary>
        /// <param name="blockReferenzId">Blockreferenz-Id</param>
        /// <param name="attributId">AttributId</param>
        /// <returns>Attributdefinitions-Id des Attributs.</returns>
        public static ObjektID GibAttributDefinition(ObjektID blockReferenzId, ObjektID attributId)
        {
            // ObjectId.Null remains when the ID is neither a definition nor a reference, and it is
            // still wrapped by ObjektID.Gib at the end.
            ObjectId attributDefinition = ObjectId.Null;

            // A definition ID is returned unchanged, with no lookup.
            if (IstAttributDefinition(attributId))
            {
                attributDefinition = attributId.GibObjectID();
            }
            else if (IstAttribut(attributId))
            {
                // IstAttribut has already opened and closed its own transaction before this one
                // starts.
                using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    try
                    {
                        AttributeReference attributReferenz = transaction.GetObject(attributId.GibObjectID(), OpenMode.ForRead) as AttributeReference;
                        if (attributReferenz != null && attributReferenz.IsReadEnabled)
                        {
                            string name = attributReferenz.Tag;
                            // The attribute definitions for the block reference are scanned. The
                            // loop does not break, so when several definitions share the tag, the
                            // last one wins.
                            foreach (AttributeDefinition definition in Block.GibAttributDefinitionen(ObjektID.Null, blockReferenzId))
                            {
                                // The match uses ordinal, case-sensitive string equality on Tag,
                                // so a renamed tag (see SetzeName) no longer finds its definition.
                                if (definition.Tag == name)
                                {
                                    attributDefinition = definition.Id;
                                }
                            }
                        }
                        transaction.Commit();
                    }
                    catch (Exception exception)
                    {
                        // This overload logs the exception without its own message text.
                        Fehler.Info(exception, true);
                        transaction.Abort();
                    }
                }
            }

            return ObjektID.Gib(attributDefinition);
        }

        /// <summary>
        /// Liefert die Block des Attributes
        /// </summary>
        /// <param name="wertId">Id des Attributes</param>
        /// <returns>ObjektID des ElternBlock</returns>
        public static ObjektID GibBlockReferenz(ObjektID wertId)
        {
            // The result is a plain null when the ID is not an attribute or the read fails,
            // whereas GibAttributDefinition returns an ObjektID that wraps ObjectId.Null.
            ObjektID blockReferenzId = null;
            using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                // IstAttribut starts its own separate transaction while this outer one is already
                // open.
                if (IstAttribut(wertId))
                {
                    try
                    {
                        AttributeReference attributReferenz = transaction.GetObject(wertId.GibObjectID(), OpenMode.ForRead) as AttributeReference;
                        if (attributReferenz != null && attributReferenz.IsReadEnabled)
                        {
                            // The OwnerId of an AttributeReference is the block reference the
                            // attribute belongs to.
                            blockReferenzId = ObjektID.Gib(attributReferenz.OwnerId);
                        }
                        transaction.Commit();
                    }
                    catch (Exception exception)
                    {
                        Fehler.Info(exception, true);
                        transaction.Abort();
                    }
                }
            }
            return blockReferenzId;
        }

        /// <summary>
        /// Setzt eine Eigenschaft eines AttributsInhalt 
        /// </summary>
        /// <param name="objektId">ObjektID</param>
        /// <param name="name">Neuer Label des Attributs</param>
        /// <returns>True - Operation erfolgreich, False - Fehlgeschlagen</returns>
        public static bool SetzeName(ObjektID objektId, string name)
        {
            bool status = false;
            // The lock is taken before the transaction and released after the catch block, so
            // EntSperre is also reached after a logged exception.
            Zeichnung.Sperre();
            using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    // The object is opened for write, because changing Tag needs a write-enabled
                    // object.
                    AttributeReference attributReferenz = transaction.GetObject(objektId.GibObjectID(), OpenMode.ForWrite) as AttributeReference;
                    if (attributReferenz != null && attributReferenz.IsWriteEnabled)
                    {
                        // Renaming the tag changes the key that name-based lookups such as
                        // GibAttributDefinition use.
                        attributReferenz.Tag = name;
                        status = true;
                    }
                    // The transaction is committed even when the object was not an
                    // AttributeReference, and in that case status stays false.
                    transaction.Commit();
                }
                catch (Exception exception)
                {
                    Fehler.Info(exception, true);
                    transaction.Abort();
                }

                // The unlock happens inside the using block, so it comes before the transaction is
                // disposed.
                Zeichnung.EntSperre();
                return status;
            }
        }

        /// <summary>
        /// Setzt den Wert des Attributes.
        /// </summary>
        /// <param name="objektId">ObjektID</param>
        /// <param name="inhalt">Inhalt des Textes</param>
        /// <returns>Liefert <c>true</c> wenn der Vorgang erfolgreich war.</returns>
        public static bool SetzeInhalt(ObjektID objektId, string inhalt)
        {
            // This is true only when TextString was assigned without an exception.
            bool status = false;

            Zeichnung.Sperre();
            using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    AttributeReference attributReferenz = transaction.GetObject(objektId.GibObjectID(), OpenMode.ForWrite) as AttributeReference;
                    if (attributReferenz != null && attributReferenz.IsWriteEnabled)
                    {
                        attributReferenz.TextString = inhalt;
                        status = true;
                    }
                    transaction.Commit();
                }
                catch (Exception exception)
                {
                    Fehler.Info(exception, true);
                    transaction.Abort();
                }
            }
            // This unlock comes after the using block, so the transaction has already been
            // disposed when the lock is released.
            Zeichnung.EntSperre();
            return status;
        }

        /// <summary>
        /// Setzt den Wert des Attributes.
        /// </summary>
        /// <param name="objektId">ObjektID</param>
        /// <param name="inhalt">Inhalt des Textes</param>
        /// <param name="inhaltGeaendert">Der Inhalt ist nicht geaendert, da alter Wert gleich neuem</param>
        /// <returns>Liefert <c>true</c> wenn der Vorgang erfolgreich war.</returns>
        public static bool SetzeInhalt(ObjektID objektId, string inhalt, ref bool inhaltGeaendert)
        {
            bool status = false;
            // The flag is reset first so that a value the caller passed in never survives a failed
            // call.
            inhaltGeaendert = false;

            Zeichnung.Sperre();
            using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    AttributeReference attributReferenz = transaction.GetObject(objektId.GibObjectID(), OpenMode.ForWrite) as AttributeReference;
                    if (attributReferenz != null && attributReferenz.IsWriteEnabled)
                    {
                        // The old text is compared before it is overwritten, and the flag is true
                        // when old equals new. For example, "A" set to "A" gives true, while "A"
                        // set to "B" gives false.
                        inhaltGeaendert = attributReferenz.TextString == inhalt;
                        attributReferenz.TextString = inhalt;
                        status = true;
                    }
                    else
                    {
                        // An object that cannot be written is logged without an exception, and the
                        // call returns false.
                        Fehler.Info("Das Atrribut konnte nicht gesetzt werden.");
                    }
                    transaction.Commit();
                }
                catch (Exception exception)
                {
                    Fehler.Info(exception, true);
                    transaction.Abort();
                }
            }
            Zeichnung.EntSperre();
            return status;
        }

        /// <summary>
        /// Setzt den Wert eines Attributes.
        /// </summary>
        /// <param name="blockId">Block der gesetzt werden soll.</param>
        /// <param name="attributName">Name des Attributes.</param>
        /// <param name="inhalt">Wert den es zu setzen gilt.</param>
        /// <remarks>Falls es sich um einen Dynamischen Block handelt, wird der Block direkt verwendet.</remarks>
        public static void SetzeInhalt(ObjektID blockId, string attributName, string inhalt)
        {
            
            // The dynamic-property step runs only for dynamic blocks, while the attribute write
            // below runs for every block.
            if (Block.IstBlockDynamisch(blockId) == true)
            {
                using (Transaction transaction = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    // This is a direct cast outside any try block, so a failure here reaches the
                    // caller.
                    BlockReference blockReferenz = (BlockReference)transaction.GetObject(blockId.GibObjectID(), OpenMode.ForWrite);
                    if (blockReferenz.IsWriteEnabled)
                    {
                        using (var propertieSammlung = blockReferenz.DynamicBlockReferencePropertyCollection)
                        {
                            foreach (DynamicBlockReferenceProperty property in propertieSammlung)
                            {
                                try
                                {
                                    // Only the first property whose name matches exactly is
                                    // handled before the loop ends.
                                    if (attributName == property.PropertyName)
                                    {
                                        //Pruefen ob der gesuchte Inhalt ein erlaubter Inhalt ist
                                        var liste = new List<Object>(property.GetAllowedValues());
                                        // Contains compares with Equals, so allowed values that
                                        // are not strings, such as numbers, never equal the string
                                        // inhalt. The property is then left unchanged, yet the
                                        // transaction is still committed.
                                        if (liste.Contains(inhalt))
                                            property.Value = inhalt;

                                        // Commit happens inside the loop on the first matching
                                        // property name; the loop then ends, since the
                                        // transaction is finished.
                                        transaction.Commit();
                                        // The loop stops right after the commit, because the
                                        // transaction is finished.
                                        break;
                                    }
                                }
                                catch (Teigha.Runtime.Exception exception)
                                {
                                    // Teigha exceptions are caught before the general handler so
                                    // that their ErrorStatus can be added to the log message.
                                    Fehler.Info("Es ist ein Fehler beim Setzen von Werten des Elements aufgetreten." + exception.ErrorStatus, exception, true);
                                    transaction.Abort();
                                    break;
                                }
                                catch (Exception exception)
                                {
                                    // Any other exception is logged, the transaction is aborted,
                                    // and no further properties are examined.
                                    Fehler.Info("Es ist ein Fehler beim Setzen von Werten des Elements aufgetreten.", exception, true);
                                    transaction.Abort();
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Attributinhalt wird auf Blockebene geholt.
            ObjektID attribut = Block.GibAttributID(blockId, attributName);
            // The attribute with the same name is written through the two-argument overload with
            // its own lock and transaction. For dynamic blocks this happens in addition to the
            // property update above.
            SetzeInhalt(attribut, inhalt);
        }

        /// <summary>
        /// Setzt den Wert eines Attributes.
        /// </summary>
        /// <param name="blockId">Block der gesetzt werden soll.</param>
        /// <param name="attributName">Name des Attributes.</param>
        /// <param name="attributInhalt">Wert den es zu setzen gilt.</param>
        /// <remarks>Falls es sich um einen Dynamischen Block handelt, sollte die Methode <see cref="SetzeInhalt(ObjektID, string, string)"/> verwendet werden.</remarks>
        public static void Setze(string blockId, string attributName, string attributInhalt)
        {
            // The string is turned into an ObjektID by that type's explicit conversion and then
            // passed to the three-argument SetzeInhalt.
            SetzeInhalt((ObjektID)blockId, attributName, attributInhalt);
        }

    }
}
