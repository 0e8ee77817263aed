using System.Collections;
using System.Collections.Generic;
using Sollavex.CAD.EngineDWG.Ansicht;
using Sollavex.CAD.EngineDWG.Modus;
using Sollavex.Gemeinsam.Logbuch;
using TD = Teigha.DatabaseServices;
using TR = Teigha.Runtime;
using WF = System.Windows.Forms;

namespace Sollavex.CAD.EngineDWG.Elemente.Eigenschaften
{
    /// <summary>
    /// Diese Klasse beschreibt eine beinhaltet alle Eigenschaftsattribute
    /// die an jedem Zeichnungsobjekt oder in der gesamten gesichert bzw. gelesen werden können.
    /// </summary>
    internal class Eigenschaft : CADeditorBasis, IComparer, System.IDisposable
    {
        #region Private Felder

        private string EigenschaftName;
        private string EigenschaftInhalt;
        private string FeldInhalt;
        private string FeldName;
        private int FeldSpaltenName;
        private readonly List<string> NamenFürAssistent;

        #endregion Private Felder

        #region Eigenschaften

        #region ObjektId

        /// <summary>
        /// Id des BIM-Objekts zu dem die Eigenschaft gehört.
        /// </summary>
        public ObjektID ObjektId { get; set; }

        #endregion ObjektId



        #region ETyp

        /// <summary>
        /// Aufzählungstyp des Eigenschaftstyps
        /// </summary>
        public enum ETyp
        {
            /// <summary>
            /// Angabe der Zeichnungseigenschaft
            /// </summary>
            Zeichnung = 0,

            /// <summary>
            /// Angabe der Mengeneigenschaft
            /// </summary>
            Menge = 1,

            /// <summary>
            /// Angabe der Bildeigenschaft
            /// </summary>
            Bild = 2,

            /// <summary>
            /// Angabe der Flächeneigenschaft
            /// </summary>
            Fläche = 3,

            /// <summary>
            /// Angabe der Werteigenschaft
            /// </summary>
            Wert = 4,

            /// <summary>
            /// Angabe der Objekteigenschaft
            /// </summary>
            Objekt = 5,

            /// <summary>
            /// Angabe der unbekannten Eigenschaft
            /// </summary>
            Unbekannt = 6
        }

        /// <summary>
        /// Objekt zu des Eigenschaftstyps
        /// </summary>
        public ETyp Typ { get; set; }

        #endregion ETyp



        #region ObjektTypListe

        /// <summary>
        /// Liste der Typnamen des Eigenschaftstyps
        /// </summary>
        public string[] ObjektTypListe
        {
            // Builds a new array on every read, so callers may modify the result without affecting
            // later reads. The most specific type name comes first and "Einfach" always comes
            // last.
            get
            {
                string[] types;

                // Any value not listed, including Unbekannt, falls to the default and gets the
                // same list as Zeichnung.
                switch (Typ)
                {
                    case ETyp.Zeichnung:
                        // Drawing properties leave out "Objekt" because they belong to the whole
                        // drawing, not to one object.
                        types = new[] { "Zeichnung", "Einfach" };
                        break;

                    case ETyp.Objekt:
                        types = new[] { "Objekt", "Einfach" };
                        break;

                    case ETyp.Menge:
                        types = new[] { "Menge", "Objekt", "Einfach" };
                        break;

                    case ETyp.Bild:
                        // Bild is the only kind that inherits through Fläche, so its list is one
                        // entry longer than the other object kinds.
                        types = new[] { "Bild", "Fläche", "Objekt", "Einfach" };
                        break;

                    case ETyp.Fläche:
                        types = new[] { "Fläche", "Objekt", "Einfach" };
                        break;

                    case ETyp.Wert:
                        types = new[] { "Wert", "Objekt", "Einfach" };
                        break;

                    //Defaultfall
                    default:
                        // Unbekannt and out-of-range casts are treated as a drawing property here,
                        // matching the default in GibUndLadeInstanz.
                        types = new[] { "Zeichnung", "Einfach" };
                        break;
                }

                return types;
            }
        }

        #endregion ObjektTypListe



        #region TypName

        /// <summary>
        /// Name des Typen der Eigenschaft.
        /// </summary>
        public string TypName { get; set; }

        #endregion TypName

        #endregion Eigenschaften

        #region FülleEigenschaftenEreignis

        /// <summary>
        /// Ereignis zum Anzeigen der Eigenschaften
        /// </summary>
        public event AnzeigenInEigenschaftenEvent FülleEigenschaftenEreignis;

        #endregion FülleEigenschaftenEreignis



        #region Konstruktoren

        #region Eigenschaft ()

        /// <summary>
        /// Erstmaliger leerer Konstruktor
        /// </summary>
        public Eigenschaft()
        {
            // Falls der Konstruktor noch nicht aufgerufen wurde, dann nun aufrufen!
            DWK.Init();

            // Name auf leer setzen
            // Das Eigenschaften-Objekt wird für jede neuer Eigenschaft
            // als gemeinsames Werkzeug neu aufgerufen.
            // Also muss nur der Wert vor dem neuen Aufruf gelöscht werden.
            EigenschaftName = "";

            // Feldspalten-Name auf unsinnig setzen
            // Das Eigenschaften-Objekt wird für jede neuer Eigenschaft
            // als gemeinsames Werkzeug neu aufgerufen.
            // Also muss nur der Wert vor dem neuen Aufruf gelöscht werden.
            FeldSpaltenName = -1;

            // Siehe Compilervorgabe
            Typ = ETyp.Zeichnung;
        }

        #endregion Eigenschaft ()



        #region Eigenschaft (ObjektId objektId)

        /// <summary>
        /// Konstruktor, der eine Objektid als Argument besitzt.
        /// </summary>
        /// <param name="objektId">
        /// Objektid der Erstellung.
        /// </param>
        public Eigenschaft(ObjektID objektId)
        {
            // Falls der Konstruktor noch nicht aufgerufen wurde, dann nun aufrufen!
            DWK.Init();

            // Die Id festlegen.
            ObjektId = objektId;

            // Das Eigenschaften-Objekt wird für jede neuer Eigenschaft
            // als gemeinsames Werkzeug neu aufgerufen.
            // Also muss nur der Wert vor dem neuen Aufruf gelöscht werden.
            EigenschaftName = "";

            // Feldspalten-Name auf unsinnig setzen
            // Das Eigenschaften-Objekt wird für jede neuer Eigenschaft
            // als gemeinsames Werkzeug neu aufgerufen.
            // Also muss nur der Wert vor dem neuen Aufruf gelöscht werden.
            FeldSpaltenName = -1;

            // Siehe Compilervorgabe
            Typ = ETyp.Zeichnung;
        }

        #endregion Eigenschaft (ObjektId objektId)



        #region Eigenschaft (Eigenschaft eigenschaft)

        /// <summary>
        /// Copy-Konstruktor der Klasse.
        /// </summary>
        /// <param name="eigenschaft">
        /// Eigenschaft auf Basis deren alle sonstigen daten kopiert werden.
        /// </param>
        public Eigenschaft(Eigenschaft eigenschaft)
        {
            // Falls der Konstruktor noch nicht aufgerufen wurde, dann nun aufrufen!
            DWK.Init();

            //Kopieren des Inhalts
            ObjektId = eigenschaft.ObjektId;
            // The copy takes the values of both the typed and the string fields. NamenFürAssistent
            // and the display event are not carried over, so a copy starts without subscribers.
            Typ = eigenschaft.Typ;
            TypName = eigenschaft.TypName;
            EigenschaftName = eigenschaft.GibName();
            EigenschaftInhalt = eigenschaft.GibInhalt();
            FeldInhalt = eigenschaft.GibFeldInhalt();
            FeldName = eigenschaft.GibFeldName();
            // Keeps -1 from the source when no column was ever assigned.
            FeldSpaltenName = eigenschaft.GibFeldSpaltenName();
        }

        #endregion Eigenschaft (Eigenschaft eigenschaft)

        #endregion Konstruktoren

        // --------------------------------------------------------------------------------------------

        #region Dispose ()

        /// <summary>
        /// Speicher-Reinigungsmethode-Ohne-Passivierungs-Vorausschau
        /// </summary>
        public void Dispose()
        {
            // Bindet alle Ereignisse und Objekthalter-Anker-Referenzen ab
            if (NamenFürAssistent != null)
            {
                // Clears the shared list in place, so a list handed out earlier by
                // GibNamenFürAssistent is emptied as well.
                NamenFürAssistent.Clear();
            }

            // Drops all subscribers so the panel handlers no longer keep this instance reachable.
            FülleEigenschaftenEreignis = null;
        }

        #endregion Dispose ()

        // --------------------------------------------------------------------------------------------

        #region Operatorenüberlaterverwaltung

        #region == - Vergleich

        /// <summary>
        /// Vergleichsoperatorverwaltung
        /// </summary>
        /// <param name="vergleiche">
        /// Eigenschaft die verglichen wird.
        /// </param>
        /// <param name="mit">
        /// Eigenschaft mit der verglichen wird.
        /// </param>
        /// <returns>
        /// Liefert True zurück wenn sie die gleichen Eigenschaftseigenschaften besitzen
        /// und False falls sie sich unterscheiden.
        /// </returns>
        public static bool operator ==(Eigenschaft vergleiche, Eigenschaft mit)
        {
            // A null left side is never equal, not even to another null, so (a == null) is false
            // even when a is null.
            if ((object)vergleiche == null)
            {
                // For the same reason (a != null) is also false when a is null. Both operators
                // return false, so a null test must use (object)a == null.
                return false;
            }

            // Equality is by property name only. Type, content and field data are ignored.
            return vergleiche.Equals(mit);
        }

        #endregion == - Vergleich



        #region != - Vergleich

        /// <summary>
        /// Vergleichsoperatorverwaltung
        /// </summary>
        /// <param name="vergleiche">
        /// Eigenschaft die verglichen wird.
        /// </param>
        /// <param name="mit">
        /// Eigenschaft mit der verglichen wird.
        /// </param>
        /// <returns>
        /// Liefert True zurück wenn sie die gleichen Eigenschaftseigenschaften besitzen
        /// und False falls sie sich unterscheiden.
        /// </returns>
        public static bool operator !=(Eigenschaft vergleiche, Eigenschaft mit)
        {
            if ((object)vergleiche == null)
            {
                return false;
            }

            // For non-null left sides this is the exact negation of Equals.
            return !vergleiche.Equals(mit);
        }

        #endregion != - Vergleich

        #endregion Operatorenüberlaterverwaltung

        #region Eigenschaftsüberschreibungsmethoden

        #region Equals (object mit)

        /// <summary>
        /// Equals-Methode
        /// </summary>
        /// <param name="mit">
        /// Objekt auf das geprüft wird ob es das Objekt ist das ich beschreibe.
        /// Falls die Namen übereinstimmen wird true zurückgegeben.
        /// </param>
        /// <returns>
        /// Liefert True falls die Namen übereinstimmen, False falls nicht
        /// und keine Vergleicheinstanz gänzlich vorhanden ist.
        /// </returns>
        public override bool Equals(object mit)
        {
            // A non-null argument that is not an Eigenschaft throws InvalidCastException here
            // instead of returning false.
            var name = false;
            // Wenn mit existiert
            if (mit != null)
            {
                // Dann wird name wird so gesetzt wie sie gleich sind
                name = ((Eigenschaft)mit).GibName() == GibName();
            }

            // Two instances whose names are both null count as equal, because string == treats
            // null == null as true.
            return name;
        }

        #endregion Equals (object mit)



        #region IComparer verwaltung

        #region Compare - Eigenschaft Null Prüfung

        /// <summary>
        /// Kontorlliert ob zwei Bezugseigenschaften übereinstimmen.
        /// </summary>
        /// <param name="vergleiche">
        /// Neue zweite Bezugseigenschaft.
        /// </param>
        /// <param name="mit">
        /// Alte Basiseigenschaft.
        /// </param>
        /// <returns>
        /// Liefert das Ergebnis des Namensvergleichs zurück.
        /// </returns>
        public int Compare(Eigenschaft vergleiche, Eigenschaft mit)
        {
            // Ordering is by name only, which matches the basis of Equals and GetHashCode.
            return CompareTo(vergleiche, mit);
        }

        #endregion Compare - Eigenschaft Null Prüfung



        #region Compare - Object Null Prüfung

        /// <summary>
        /// Kontorlliert ob zwei Bezugsobjekte übereinstimmen.
        /// </summary>
        /// <param name="vergleiche">
        /// Neue zweite Bezugsobjekt.
        /// </param>
        /// <param name="mit">
        /// Alte Basisobjekt.
        /// </param>
        /// <returns>
        /// Liefert das Ergebnis des Namensvergleichs zurück, 0 falls ein Objekt fehlt.
        /// </returns>
        public int Compare(object vergleiche, object mit)
        {
            // Überprüfung, dass es nicht null ist
            if (vergleiche != null &&
                mit != null)
            {
                // Vergleicht die Objekte mittels Interface Methode
                // Vergleichen muss so erfolgen, da in der Übergabe nur ein
                // Objekt übergeben werden kann.
                return Compare((Eigenschaft)vergleiche, (Eigenschaft)mit);
            }

            // Falls nicht gleich wird keine Zahl zurückgeliefert.
            // Dies ist aber eigtl überflüssig da mit und Vergleiche fest Vorgegebene sind.
            return 0;
        }

        #endregion Compare - Object Null Prüfung



        #region CompareTo

        /// <summary>
        /// Vergleicht zwei Eigenschaften
        /// </summary>
        /// <param name="vergleiche">
        /// Eigenschaft die verglichen wird.
        /// </param>
        /// <param name="mit">
        /// Eigenschaft mit der verglichen wird.
        /// </param>
        /// <returns>
        /// Liefert die Vergleichsfunktion zurück.
        /// </returns>
        public int CompareTo(Eigenschaft vergleiche, Eigenschaft mit)
        {
            // Throws NullReferenceException if either argument is null or if the left name is
            // null. The comparison uses the current culture.
            return vergleiche.EigenschaftName.CompareTo(mit.EigenschaftName);
        }

        #endregion CompareTo

        #endregion IComparer



        #region GetHashCode

        /// <summary>
        /// GetHashCode-Verwaltung
        /// </summary>
        public override int GetHashCode()
        {
            // Throws if the name is null. Instances must not be put into hash collections while
            // their name is still unset.
            return GibName().GetHashCode();
        }

        #endregion GetHashCode

        #endregion Eigenschaftsüberschreibungsmethoden

        #region Methoden

        #region IstEigenschaft (TD.DBObject dBObject)

        /// <summary>
        /// Prüft ob das AutoCAD Objekt prinzipiell eine Eigenschaft werden kann bzw. ist.
        /// AutoCAD spezifisch.
        /// </summary>
        /// <param name="dBObject">
        /// AutoCAD Objekt das geprüft wird.
        /// </param>
        /// <returns>
        /// Liefert True wenn die Modelinhalte prinzipiell zusammenpassen und False falls nicht.
        /// AutoCAD spezifisch.
        /// </returns>
        public static bool IstEigenschaft(TD.DBObject dBObject)
        {
            // Any Xrecord qualifies; its content is not inspected.
            return dBObject is TD.Xrecord;
        }

        #endregion IstEigenschaft (TD.DBObject dBObject)



        #region IstEigenschaft (ObjektId objektId)

        /// <summary>
        /// Methode zum Prüfen ob die Xrecord-Objektid einer Eigenschaft entspricht.
        /// Prinzipiell prüft die Methode die Xrecord auf die Merkmale einer
        /// Eigenschafts-Xrecord-TD.DBObject.
        /// </summary>
        /// <param name="objektId">
        /// Objektid die auf die Merkmale einer Eigenschafts-Xrecord-TD.DBObject geprüft werden soll.
        /// </param>
        /// <returns>
        /// Liefert True wenn das Objektobjekt mit eigenen Methoden einer Eigenschafts-Xrecord-TD.DBObject entspricht enspricht
        /// </returns>
        public bool IstEigenschaft(ObjektID objektId)
        {
            var istEigenschaft = false;

            // Opens its own transaction on the working database, so this call may be nested inside
            // a caller's transaction.
            using (var trans = TD.HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    var dBObject =
                        trans.GetObject(objektId.GibObjectID(), TD.OpenMode.ForRead);

                    if (dBObject != null &&
                        dBObject.IsReadEnabled)
                    {
                        // Only a readable object is tested; otherwise the result stays false.
                        istEigenschaft = IstEigenschaft(dBObject);
                    }

                    trans.Commit();
                }
                catch (System.Exception e)
                {
                    // Errors are logged and reported as "not a property" instead of being thrown.
                    Fehler.Info(e, true);
                    trans.Abort();
                }
            }

            return istEigenschaft;
        }

        #endregion IstEigenschaft (ObjektId objektId)



        #region IstMaßberechnungsFläche

        /// <summary>
        /// Prüft ob der Name der Eigenschaft tatsächlich auf die von AutoCAD
        /// bereitgestellte Flächeneigenschaft zurückzuführen ist.
        /// </summary>
        /// <param name="name">
        /// Name der Eigenschaft die überprüft werden soll.
        /// </param>
        /// <returns>
        /// Liefert True falls die Prüfung wahr ist und False falls nicht.
        /// </returns>
        public static bool IstEigenschaftsNameMaßberechnungsFläche(string name)
        {
            // These are the same four area names that GibNamenFürAssistent offers for Menge.
            return (name == Bez.Area ||
                    name == Bez.AreaNegative ||
                    name == Bez.AreaPositive ||
                    name == Bez.RegionArea);
        }

        #endregion IstMaßberechnungsFläche



        #region GibUndLadeInstanz

        /// <summary>
        /// Belädt die Eigenschaft mit den Kerninformationen einer Instanz
        /// und liefert diese Instanz zurück.
        /// Es wird immer von der Zeichnungsinstanz ausgegangen.
        /// </summary>
        /// <returns>
        /// Liefert eine Instanz des EigenschaftBasis zurück.
        /// </returns>
        public object GibUndLadeInstanz()
        {
            // Eigenschaftsobjekt
            object eigenschaft;

            // Each concrete kind receives this instance and loads itself right away, so the
            // returned object already holds its data. Callers must cast the object result.
            switch (Typ)
            {
                case ETyp.Zeichnung:
                    eigenschaft = new EigenschaftZeichnung(this);
                    ((EigenschaftZeichnung)eigenschaft).LadeVonZeichnung();
                    break;

                case ETyp.Menge:
                    eigenschaft = new EigenschaftMenge(this);
                    ((EigenschaftMenge)eigenschaft).LadeVonZeichnung();
                    break;

                case ETyp.Fläche:
                    eigenschaft = new EigenschaftFläche(this);
                    ((EigenschaftFläche)eigenschaft).LadeVonZeichnung();
                    break;

                case ETyp.Bild:
                    eigenschaft = new EigenschaftBild(this);
                    ((EigenschaftBild)eigenschaft).LadeVonZeichnung();
                    break;

                case ETyp.Wert:
                    eigenschaft = new EigenschaftWert(this);
                    ((EigenschaftWert)eigenschaft).LadeVonZeichnung();
                    break;

                case ETyp.Objekt:
                    eigenschaft = new EigenschaftObjekt(this);
                    ((EigenschaftObjekt)eigenschaft).LadeVonZeichnung();
                    break;

                //Defaultfall
                default:
                    // Unknown kinds load as drawing properties, matching the default in
                    // ObjektTypListe.
                    eigenschaft = new EigenschaftZeichnung(this);
                    ((EigenschaftZeichnung)eigenschaft).LadeVonZeichnung();
                    break;
            }

            return eigenschaft;
        }

        #endregion GibUndLadeInstanz



        #region GibTyp

        /// <summary>
        /// Methode zur Rückgabe des Eigenschaftstypsaufzählers
        /// Beschreibt welcher Typ die Eigenschaft ist.
        /// </summary>
        /// <returns>
        /// Liefert den Eigenschaftstyp zurück.
        /// </returns>
        public ETyp GibTyp()
        {
            return Typ;
        }

        #endregion GibTyp



        #region GibName

        /// <summary>
        /// Methode zur Rückgabe des Eigenschaftsnamens.
        /// </summary>
        /// <returns>
        /// Liefert den Eigenschaftsnamen zurück.
        /// </returns>
        public string GibName()
        {
            return EigenschaftName;
        }

        #endregion GibName



        #region GibInhalt

        /// <summary>
        /// Methode zur Rückgabe der Eigenschaftsinhaltes.
        /// </summary>
        /// <returns>
        /// Liefert den Eigenschaftsinhalt zurück.
        /// </returns>
        public string GibInhalt()
        {
            return EigenschaftInhalt;
        }

        #endregion GibInhalt



        #region GibFeldInhalt

        /// <summary>
        /// Methode zur Rückgabe des Eigenschaftsfeldinhaltes.
        /// </summary>
        /// <returns>
        /// Liefert den Eigenschaftsfeldinhalt zurück.
        /// </returns>
        public string GibFeldInhalt()
        {
            return FeldInhalt;
        }

        #endregion GibFeldInhalt



        #region GibFeldName

        /// <summary>
        /// Methode zur Rückgabe des Eigenschaftsfeldnamens.
        /// </summary>
        /// <returns>
        /// Liefert den Eigenschaftsfeldnamen zurück.
        /// </returns>
        public string GibFeldName()
        {
            return FeldName;
        }

        #endregion GibFeldName



        #region GibFeldSpaltenName

        /// <summary>
        /// Methode zur Rückgabe der Feldspaltennummer.
        /// Diese wird von der DataGridView des Programms zur
        /// Verwaltung von DTM in jeder Eigenschaftszelle geschrieben.
        /// Die Nummer ist die Spalte der geschrieben wird.
        /// </summary>
        /// <returns>
        /// Liefert die Feldspaltennummer zurück.
        /// </returns>
        public int GibFeldSpaltenName()
        {
            return FeldSpaltenName;
        }


        /// <summary>
        /// Methode zur Rückgabe der Feldspaltennummer in konvertierter String-Form
        /// </summary>
        /// <returns>
        /// Liefert die Feldspaltennummer als String zurück.
        /// </returns>
        public string GibFeldSpaltenNameString()
        {
            return FeldSpaltenName.ToString();
        }

        #endregion GibFeldSpaltenName



        #region GibNamenFürAssistent

        /// <summary>
        /// Methode zur Rückgabe der Namen die für den jeweiligen Eigenschaftstyp
        /// verfügbar sind.
        /// </summary>
        /// <param name="typ">
        /// Eigenschaftstyp für den die Namen geliefert werden sollen.
        /// </param>
        /// <returns>
        /// Liefert die Namen für den gewünschten Typ in einer Liste zurück.
        /// </returns>
        public List<string> GibNamenFürAssistent(ETyp typ)
        {
            // Returns an empty list for every kind except the own kind (when a list is set) and
            // Menge.
            var namen = new List<string>();

            // The own list is returned by reference, so a caller that changes it changes this
            // instance's list.
            if (typ == Typ &&
                NamenFürAssistent != null)
            {
                namen = NamenFürAssistent;
            }
            else if (typ != ETyp.Zeichnung &&
                     typ == ETyp.Menge)
            {
                // A fresh list is built on every call here, so these additions never reach
                // NamenFürAssistent.
                namen.Add(Bez.ElementType);
                namen.Add(Bez.Material);

                namen.Add(Bez.Area);
                namen.Add(Bez.AreaNegative);
                namen.Add(Bez.AreaPositive);
                namen.Add(Bez.RegionArea);
            }

            return namen;
        }

        #endregion GibNamenFürAssistent



        #region GibObjekt (ObjektID xrecordId)

        /// <summary>
        /// Methode zur Rückgabe des zu einer Objekteigenschaftsid zugeordneten Objektes.
        /// </summary>
        /// <param name="xrecordId">
        /// Id der Xrecordeigenschaft deren Objekt zurückgegeben werden soll.
        /// </param>
        /// <returns>
        /// Gibt die Objektid zu der die Eigenschaft gehört zurück
        /// </returns>
        public ObjektID GibObjekt(ObjektID xrecordId)
        {
            var objektId = new ObjektID();

            // IstEigenschaft starts a second transaction while this one is open, so the check and
            // the read use separate transactions.
            using (var trans = TD.HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
            {
                try
                {
                    if (IstEigenschaft(xrecordId))
                    {
                        var xrecord =
                            trans.GetObject(xrecordId.GibObjectID(), TD.OpenMode.ForRead) as TD.Xrecord;

                        if (xrecord != null &&
                            xrecord.IsReadEnabled)
                        {
                            // The Xrecord is expected to sit in a dictionary, and that
                            // dictionary's owner is the object the property belongs to. Two steps
                            // up the ownership chain gives the owning object.
                            var xrecordOwnerId = xrecord.OwnerId;

                            var dBDictionary =
                                trans.GetObject(xrecordOwnerId, TD.OpenMode.ForRead) as TD.DBDictionary;

                            if (dBDictionary != null &&
                                dBDictionary.IsReadEnabled)
                            {
                                // If the owner chain does not match, the default ObjektID from the
                                // start is returned instead of null.
                                objektId = ObjektID.Gib(dBDictionary.OwnerId);

                                dBDictionary.Dispose();
                            }
                        }
                    }

                    trans.Commit();
                }
                catch (System.Exception e)
                {
                    Fehler.Info(e, true);
                    trans.Abort();
                }
            }

            return objektId;
        }

        #endregion GibObjekt (ObjektID xrecordId)



        #region LadeVonZeichnung

        /// <summary>
        /// Holt die Eigenschaft aus der Zeichnung.
        /// </summary>
        public virtual void LadeVonZeichnung()
        {
        }

        #endregion LadeVonZeichnung



        #region SetzeTyp (ETyp typ)

        /// <summary>
        /// Methode zum Setzen des Typen.
        /// </summary>
        /// <param name="typ">
        /// Erhält den zu setzenden Typen übergeben.
        /// </param>
        public void SetzeTyp(ETyp typ)
        {
            Typ = typ;
        }

        #endregion SetzeTyp (ETyp typ)



        #region SetzeEigenschaftsName (string name)

        /// <summary>
        /// Methode zum Setzen des Eigenschaftsnames.
        /// </summary>
        /// <param name="name">
        /// Erhält den zu setzenden Eigenschaftsnamen übergeben.
        /// </param>
        public void SetzeName(string name)
        {
            EigenschaftName = name;
        }

        #endregion SetzeEigenschaftsName (string name)



        #region SetzeEigenschaftsInhalt (string inhalt)

        /// <summary>
        /// Methode zum Setzen des Eigenschaftsinhaltes.
        /// </summary>
        /// <param name="inhalt">
        /// Erhält den zu setzenden Inhalt des Eigenschaftsinhaltes übergeben.
        /// </param>
        public void SetzeInhalt(string inhalt)
        {
            EigenschaftInhalt = inhalt;
        }

        #endregion SetzeEigenschaftsInhalt (string inhalt)



        #region SetzeEigenschaftsFeldInhalt (string feldInhalt)

        /// <summary>
        /// Methode zum Setzen des SetzeEigenschaftsFeldInhaltes.
        /// </summary>
        /// <param name="feldInhalt">
        /// Erhält den zu setzenden Inhalt des Eigenschaftsfeldinhaltes übergeben.
        /// </param>
        public void SetzeFeldInhalt(string feldInhalt)
        {
            FeldInhalt = feldInhalt;
        }

        #endregion SetzeEigenschaftsFeldInhalt (string feldInhalt)



        #region SetzeEigenschaftsFeldName (string feldName)

        /// <summary>
        /// Methode zum Setzen des Eigenschaftsfeldnames.
        /// </summary>
        /// <param name="feldName">
        /// Erhält den zu setzenden Eigenschaftsfeldnamen übergeben.
        /// </param>
        public void SetzeFeldName(string feldName)
        {
            FeldName = feldName;
        }

        #endregion SetzeEigenschaftsFeldName (string feldName)



        #region SetzeEigenschaftsFeldSpaltenName (int feldSpaltenName)

        /// <summary>
        /// Methode zum Setzen der Eigenschaftsfeldspalte
        /// </summary>
        /// <param name="feldSpaltenName">
        /// Feldspaltenname als Zahl
        /// </param>
        public void SetzeFeldSpaltenName(int feldSpaltenName)
        {
            FeldSpaltenName = feldSpaltenName;
        }


        /// <summary>
        /// Methode zum Setzen der Eigenschaftsfeldspalte
        /// </summary>
        /// <param name="feldSpaltenName">
        /// Feldspaltenname als String
        /// </param>
        public void SetzeFeldSpaltenName(string feldSpaltenName)
        {
            // Throws FormatException or OverflowException for text that is not a whole number in
            // Int32 range. A null string gives 0 rather than the unset value -1.
            FeldSpaltenName = System.Convert.ToInt32(feldSpaltenName);
        }

        #endregion SetzeEigenschaftsFeldSpaltenName (int feldSpaltenName)

        #endregion Methoden

        #region EreignisManager

        #region ZeigeAn (List<ObjektID> objektIdListe)

        /// <summary>
        /// Zeigt die Eigenschaft in der Eigenschaftsansicht an.
        /// </summary>
        /// <param name="objektIdListe">
        /// Liste der Objektid's die ausgewählt wurden
        /// </param>
        public void ZeigeAn(List<ObjektID> objektIdListe)
        {
            // Without a subscriber nothing is loaded at all, so the work is skipped when no panel
            // is listening.
            if (FülleEigenschaftenEreignis != null)
            {
                if (objektIdListe == null ||
                    objektIdListe.Count == 0)
                {
                    // An empty or missing selection shows the drawing's own properties.
                    ZeigeAn(null as ObjektID);
                }
                else
                {
                    foreach (ObjektID objektId in objektIdListe)
                    {
                        try
                        {
                            // Objects on locked layers are skipped, so the first selected object
                            // on an unlocked layer is shown.
                            if (!Objekt.IstAufGesperrtemLayer(objektId))
                            {
                                // Opened without an explicit transaction. The cast throws for
                                // non-entities, and that error is logged before the loop moves on
                                // to the next id.
                                var entity = (TD.Entity)objektId.GibObjectID().GetObject(TD.OpenMode.ForRead);

                                using (entity)
                                {
                                    ZeigeAn(ObjektID.Gib(entity.Id));

                                    // Only the first matching object is shown. If every object is
                                    // locked or fails, nothing is shown and the drawing properties
                                    // do not appear either.
                                    break;
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            Fehler.Info(e, true);
                        }
                    }
                }
            }
        }

        #endregion ZeigeAn (List<ObjektID> objektIdListe)



        #region ZeigeAn (ObjektID objektId)

        /// <summary>
        /// Zeigt die Eigenschaft in der Eigenschaftsansicht an.
        /// </summary>
        /// <param name="objektId">
        /// Id des Objekts dessen Eigenschaften angezeigt werden sollen.
        /// Wird kein Objekt übergeben so werden die Eigenschaften der Zeichnung angezeigt
        /// </param>
        public AnzeigenEvent ZeigeAn(ObjektID objektId)
        {
            // Stays null when there is no subscriber or when loading fails.
            AnzeigenEvent anzeigenEvent = null;

            try
            {
                if (FülleEigenschaftenEreignis != null)
                {
                    // Wenn ein Objekt angeklickt wurde
                    if (objektId != null)
                    {
                        var EigenschaftObjekt = new EigenschaftObjekt(objektId);
                        // This overload takes the id, not an ETyp, so the concrete kind is chosen
                        // from the object before GibUndLadeInstanz dispatches on it.
                        EigenschaftObjekt.SetzeTyp(objektId);
                        object eigenschaft = EigenschaftObjekt.GibUndLadeInstanz();

                        //Eigenschaftswerte in die Anzeige holen
                        //Übergabe mit Ereignis an Hobbit
                        anzeigenEvent = new AnzeigenEvent
                        {
                            Eigenschaften = eigenschaft
                        };
                    }
                    // Ansonsten die Zeichnungseigenschaften anzeigen
                    else
                    {
                        var eigenschaftZeichnung = new Eigenschaft();
                        eigenschaftZeichnung.SetzeTyp(ETyp.Zeichnung);

                        object eigenschaft = eigenschaftZeichnung.GibUndLadeInstanz();

                        //Eigenschaftswerte in die Anzeige holen
                        //Übergabe mit Ereignis an Hobbit
                        anzeigenEvent = new AnzeigenEvent
                        {
                            Eigenschaften = eigenschaft
                        };
                    }

                    // Raised only after a property has loaded successfully. If the handler throws,
                    // that error is logged here and the event built so far is still returned.
                    FülleEigenschaftenEreignis(anzeigenEvent);
                }
            }
            catch (System.Exception e)
            {
                Fehler.Info(e, true);
            }

            return anzeigenEvent;
        }

        #endregion ZeigeAn (ObjektID objektId)

        #endregion EreignisManager

        #region DebugAnzeige

        #region ZeigeInDebugFensterAn ()

        /// <summary>
        /// Zeigt die Eigenschaft und ihre Inhalte im Debugfenster an.
        /// </summary>
        public void ZeigeInDebugFensterAn()
        {
            // Throws if ObjektId was never set, as with the parameterless constructor.
            System.Diagnostics.Debug.WriteLine("AOID: " + ObjektId.GibAdresseLong());
            System.Diagnostics.Debug.WriteLine("E-Name: " + GibName());
            System.Diagnostics.Debug.WriteLine("E-Typ: " + GibTyp());
            System.Diagnostics.Debug.WriteLine("E-Wert: " + GibInhalt());
            System.Diagnostics.Debug.WriteLine("F-Name: " + GibFeldName());
            System.Diagnostics.Debug.WriteLine("F-Wert: " + GibFeldInhalt());
            System.Diagnostics.Debug.WriteLine("F-SName: " + GibFeldSpaltenName());
        }

        #endregion ZeigeInDebugFensterAn ()



        #region ZeigeInDebugFensterAn (List<Eigenschaft> listEigenschaft)

        /// <summary>
        /// Zeigt die Eigenschaften und ihre Inhalte im Debugfenster an.
        /// </summary>
        /// <param name="listEigenschaft">
        /// Liste der Eigenschaften die angezeigt werden sollen.
        /// </param>
        public void ZeigeInDebugFensterAn(List<Eigenschaft> listEigenschaft)
        {
            System.Diagnostics.Debug.WriteLine("---Alle Eigenschaften werden angezeigt. ---");
            foreach (var eigenschaft in listEigenschaft)
            {
                System.Diagnostics.Debug.WriteLine(eigenschaft.EigenschaftName);
            }
        }

        #endregion ZeigeInDebugFensterAn (List<Eigenschaft> listEigenschaft)

        #endregion DebugAnzeige
    }
}
