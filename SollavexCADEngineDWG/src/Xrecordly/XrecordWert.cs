/*
 * Keeps a per-object property record under the properties key for attribute definitions,
 * attributes and text objects, and reads or writes single typed entries in it through the
 * XrecordExport base. Before touching the base, each accessor calls SetzeGrundeinstellung with the
 * object it will read or write. That call sets the base's current key and a default buffer whose
 * layout depends on the object's kind. Entry positions come from GibSchluesselZuschlagFuerText, so
 * the same property sits at different positions for attributes and for texts. Value-type accessors
 * taking a block reference first map an attribute to its attribute definition and store the value
 * there.
 */
namespace Sollavex.CAD.EngineDWG.Xrecordly
{
    using Sollavex.CAD.EngineDWG.Elemente;
    using Sollavex.Gemeinsam.Logbuch;
    using System;
    using System.Runtime.CompilerServices;
    using Teigha.DatabaseServices;

    internal class XrecordWert : XrecordExport
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XrecordWert()
        {
        }

        /// <summary>
        /// Sets the key on the base, then a default buffer by object kind, checked in this order:
        /// attribute definition, then attribute, then text. A definition gets one 280 byte, an
        /// attribute gets two bytes, a 40 double and a 1 string, and a text gets byte, byte,
        /// string, double, byte. An object of none of these kinds keeps whatever default was set
        /// before. Any other key only logs an info message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeGrundeinstellung(XrecordEigenschaft.Schluessel schluessel, ObjektID wertId)
        {
            base.SetzeSchluessel(schluessel);
            if (schluessel == XrecordEigenschaft.Schluessel.Eigenschaften)
            {
                if (Attribut.IstAttributDefinition(wertId))
                {
                    base.SetzeGrundeinstellung(new ResultBuffer(new TypedValue[] { new TypedValue(280, (byte) 0) }));
                    return;
                }
                if (Attribut.IstAttribut(wertId))
                {
                    base.SetzeGrundeinstellung(new ResultBuffer(new TypedValue[] { new TypedValue(280, (byte) 0), new TypedValue(280, (byte) 0), new TypedValue(40, 0.0), new TypedValue(1, "") }));
                    return;
                }
                if (Text.IstText(wertId))
                {
                    base.SetzeGrundeinstellung(new ResultBuffer(new TypedValue[] { new TypedValue(280, (byte) 0), new TypedValue(280, (byte) 0), new TypedValue(1, ""), new TypedValue(40, 0.0), new TypedValue(280, (byte) 0) }));
                }
            }
            else
            {
                Fehler.Info(VerschluesselteTexte.Gib(8936));
            }
        }

        /// <summary>
        /// Returns true and applies the defaults only when the string equals the properties key's
        /// name; for any other name the base is left untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetzeGrundeinstellung(string schluessel, ObjektID wertId)
        {
            bool flag;
            if (XrecordEigenschaft.GibSchluessel(XrecordEigenschaft.Schluessel.Eigenschaften) == schluessel)
            {
                flag = true;
                this.SetzeGrundeinstellung(XrecordEigenschaft.Schluessel.Eigenschaften, wertId);
            }
            else
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// For a readable record named with the properties key, its data is replaced by the default
        /// buffer for the element. Attribute definitions are excluded and only logged, even though
        /// their defaults were already applied by the name check. A record that is not read-enabled
        /// is skipped silently.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeEinstellungenFuerKopiertesXrecord(ref Xrecord xrecord, ObjektID elementId, string xrecordName)
        {
            if (xrecord.IsReadEnabled)
            {
                if (this.SetzeGrundeinstellung(xrecordName, elementId) && !Attribut.IstAttributDefinition(elementId))
                {
                    ResultBuffer data = base.GibGrundeinstellung();
                    xrecord.Data = data;
                    return;
                }
                Fehler.Info(VerschluesselteTexte.Gib(8990));
            }
        }

        /// <summary>
        /// Both the defaults and the read use the resolved definition, so an attribute's value type
        /// is stored on its definition. The position still comes from wertId, so it is 3 for an
        /// attribute or definition and 8 for a text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GibWerteTyp(ObjektID blockReferenzId, ObjektID wertId)
        {
            this.SetzeGrundeinstellung(XrecordEigenschaft.Schluessel.Eigenschaften, this.GibAttributDefinition(blockReferenzId, wertId));
            return base.GibEintragInt(this.GibAttributDefinition(blockReferenzId, wertId), XrecordEigenschaft.GibSchluessel(XrecordEigenschaft.Schluessel.Eigenschaften), DxfCode.Int8, this.GibSchluesselZuschlagFuerText(wertId, SchluesselEigenschaft.Wertetyp));
        }

        /// <summary>
        /// The fixed position 3 equals Wertetyp's position for attribute definitions. Any other
        /// object returns 0 without reading.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GibWerteTyp(ObjektID attributDefinitionId)
        {
            if (Attribut.IstAttributDefinition(attributDefinitionId))
            {
                this.SetzeGrundeinstellung(XrecordEigenschaft.Schluessel.Eigenschaften, attributDefinitionId);
                return base.GibEintragInt(attributDefinitionId, XrecordEigenschaft.GibSchluessel(XrecordEigenschaft.Schluessel.Eigenschaften), DxfCode.Int8, 3);
            }
            return 0;
        }

        /// <summary>
        /// Works only for attributes and texts, otherwise returning an empty string. The position
        /// is 4 for an attribute and 9 for a text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GibWertBeiLetztemAbgleich(ObjektID wertId)
        {
            if (Attribut.IstAttribut(wertId) || Text.IstText(wertId))
            {
                this.SetzeGrundeinstellung(XrecordEigenschaft.Schluessel.Eigenschaften, wertId);
                return base.GibEintragString(wertId, XrecordEigenschaft.GibSchluessel(XrecordEigenschaft.Schluessel.Eigenschaften), DxfCode.Text, this.GibSchluesselZuschlagFuerText(wertId, SchluesselEigenschaft.WertBeiLetztemAbgleich));
            }
            return "";
        }

        /// <summary>
        /// Defaults are applied first so the base reads with the layout of this object's kind. Any
        /// object that is neither attribute nor text gives 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GibExportiert(ObjektID wertId)
        {
            if (Attribut.IstAttribut(wertId) || Text.IstText(wertId))
            {
                this.SetzeGrundeinstellung(XrecordEigenschaft.Schluessel.Eigenschaften, wertId);
                return base.GibExportiert(wertId);
            }
            return 0;
        }

        /// <summary>
        /// Same guard and order as GibExportiert; non-matching objects give 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GibExportAktuell(ObjektID wertId)
        {
            if (Attribut.IstAttribut(wertId) || Text.IstText(wertId))
            {
                this.SetzeGrundeinstellung(XrecordEigenschaft.Schluessel.Eigenschaften, wertId);
                return base.GibExportAktuell(wertId);
            }
            return 0;
        }

        /// <summary>
        /// Writes to the same place GibWerteTyp(blockReferenzId, wertId) reads from: the definition
        /// resolved from an attribute, at the position derived from wertId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeWerteTyp(ObjektID blockReferenzId, ObjektID wertId, int werteTyp)
        {
            this.SetzeGrundeinstellung(XrecordEigenschaft.Schluessel.Eigenschaften, this.GibAttributDefinition(blockReferenzId, wertId));
            this.SetzeEintrag(this.GibAttributDefinition(blockReferenzId, wertId), XrecordEigenschaft.GibSchluessel(XrecordEigenschaft.Schluessel.Eigenschaften), DxfCode.Int8, this.GibSchluesselZuschlagFuerText(wertId, SchluesselEigenschaft.Wertetyp), werteTyp);
        }

        /// <summary>
        /// Counterpart of GibWerteTyp(attributDefinitionId); calls for anything other than an
        /// attribute definition are ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeWerteTyp(ObjektID attributDefinitionId, int werteTyp)
        {
            if (Attribut.IstAttributDefinition(attributDefinitionId))
            {
                this.SetzeGrundeinstellung(XrecordEigenschaft.Schluessel.Eigenschaften, attributDefinitionId);
                this.SetzeEintrag(attributDefinitionId, XrecordEigenschaft.GibSchluessel(XrecordEigenschaft.Schluessel.Eigenschaften), DxfCode.Int8, 3, werteTyp);
            }
        }

        /// <summary>
        /// Ignored for objects that are neither attributes nor texts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeWertBeiLetztemAbgleich(ObjektID wertId, string wertBeiLetztemAbgleich)
        {
            if (Attribut.IstAttribut(wertId) || Text.IstText(wertId))
            {
                this.SetzeGrundeinstellung(XrecordEigenschaft.Schluessel.Eigenschaften, wertId);
                this.SetzeEintrag(wertId, XrecordEigenschaft.GibSchluessel(XrecordEigenschaft.Schluessel.Eigenschaften), DxfCode.Text, this.GibSchluesselZuschlagFuerText(wertId, SchluesselEigenschaft.WertBeiLetztemAbgleich), wertBeiLetztemAbgleich);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetzeExportiert(ObjektID wertObjektId, byte exportiert)
        {
            if (Attribut.IstAttribut(wertObjektId) || Text.IstText(wertObjektId))
            {
                this.SetzeGrundeinstellung(XrecordEigenschaft.Schluessel.Eigenschaften, wertObjektId);
                base.SetzeExportiert(wertObjektId, exportiert);
            }
        }

        /// <summary>
        /// Convert.ToByte maps true to 1 and false to 0 before delegating to the byte overload's
        /// base implementation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetzeExportiert(ObjektID wertId, bool exportiert)
        {
            if (Attribut.IstAttribut(wertId) || Text.IstText(wertId))
            {
                this.SetzeGrundeinstellung(XrecordEigenschaft.Schluessel.Eigenschaften, wertId);
                base.SetzeExportiert(wertId, Convert.ToByte(exportiert));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetzeExportAktuell(ObjektID wertObjektId, byte exportAktuell)
        {
            if (Attribut.IstAttribut(wertObjektId) || Text.IstText(wertObjektId))
            {
                this.SetzeGrundeinstellung(XrecordEigenschaft.Schluessel.Eigenschaften, wertObjektId);
                base.SetzeExportAktuell(wertObjektId, exportAktuell);
            }
        }

        /// <summary>
        /// Anything that is not an attribute, including texts and definitions, is returned
        /// unchanged. Only attributes are looked up against the block reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ObjektID GibAttributDefinition(ObjektID blockReferenzId, ObjektID wertId)
        {
            if (!Attribut.IstAttribut(wertId))
            {
                return wertId;
            }
            return Attribut.GibAttributDefinition(blockReferenzId, wertId);
        }

        /// <summary>
        /// Attributes and attribute definitions use the enum value directly. Texts add 5, which
        /// equals TextZuschlag's value, so WertBeiLetztemAbgleich (4) maps to 9 for a text. Other
        /// objects log an info message and get 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GibSchluesselZuschlagFuerText(ObjektID wertId, SchluesselEigenschaft schluessel)
        {
            int num = 0;
            if (Attribut.IstAttributDefinition(wertId) || Attribut.IstAttribut(wertId))
            {
                num = (int) schluessel;
                return num;
            }
            if (Text.IstText(wertId))
            {
                return (5 + (int) schluessel);
            }
            Fehler.Info(VerschluesselteTexte.Gib(9096));
            return num;
        }

        /// <summary>
        /// Delegates removal of this object's record dictionary to the base with an empty name and
        /// both flags set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Loesche(ObjektID wertId)
        {
            base.LoescheDictionaryFuerObjekt(wertId, "", true, true);
        }

        /// <summary>
        /// Values 0 to 5 act as entry positions; see GibSchluesselZuschlagFuerText for how texts
        /// shift them.
        /// </summary>
        public enum SchluesselEigenschaft
        {
            Exportiert,
            ExportAktuell,
            Zeit,
            Wertetyp,
            WertBeiLetztemAbgleich,
            TextZuschlag
        }
    }
}
