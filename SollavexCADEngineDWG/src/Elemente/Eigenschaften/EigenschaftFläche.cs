using System;
using Sollavex.CAD.EngineDWG.Xrecordly;
using Sollavex.Gemeinsam.Logbuch;
// ReSharper disable InconsistentNaming

namespace Sollavex.CAD.EngineDWG.Elemente.Eigenschaften
{
    /// <summary>
    /// Objekteigenschaft einer Fläche mit Flächentyp und Adresse der Menge oder Fläche.
    /// </summary>
    internal class EigenschaftFläche : EigenschaftObjekt
    {
        #region Lokale Variablen
        /// <summary>
        /// Flächentyp, wird im DWG-Record gespeichert.
        /// </summary>
        private int flaechenTyp;

        /// <summary>
        /// Enthält die Adresse zur Menge / Fläche je nach Typ, siehe <see cref="FlaechenTyp"/>.
        /// </summary>
        private string adresseMengeOderFlaeche;
        #endregion Lokale Variablen

        #region Attribute
        /// <summary>
        /// Writing the type also writes it into the drawing record of the object; LadeVonZeichnung
        /// sets the field directly to avoid writing back what was just read.
        /// </summary>
        public int FlaechenTyp
        {
            get
            {
                return this.flaechenTyp;
            }

            set
            {
                this.flaechenTyp = value;

                // DWG-Record erweitern!
                XrecordFlaeche xrFlaeche = new XrecordFlaeche();
                xrFlaeche.SetzeFlaechenTyp(this.ObjektId, value);
            }
        }

        /// <summary>
        /// Der DWG-Record AdresseMengeOderFlaeche ist eine Verknüpfungsadresse zu einer Fläche.
        /// </summary>
        public string AdresseMengeOderFlaeche
        {
            get
            {
                return this.adresseMengeOderFlaeche;
            }

            private set
            {
                this.adresseMengeOderFlaeche = value;
            }
        }
        #endregion Attribute

        #region Konstruktoren
        /// <summary>
        /// Standardkonstruktor.
        /// </summary>
        public EigenschaftFläche() : base()
        {
            this.SetzeTyp(ETyp.Fläche);
        }

        /// <summary>
        /// Konstruktor mit ObjektId.
        /// </summary>
        /// <param name="objektId"></param>
        public EigenschaftFläche(ObjektID objektId) : base(objektId)
        {
            this.SetzeTyp(ETyp.Fläche);
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="eigenschaft"></param>
        public EigenschaftFläche(Eigenschaft eigenschaft) : base(eigenschaft)
        {

        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="eigenschaftObjekt"></param>
        public EigenschaftFläche(EigenschaftObjekt eigenschaftObjekt) : base(eigenschaftObjekt)
        {

        }
        #endregion  Konstruktoren

        #region Methoden public
        public override void LadeVonZeichnung()
        {
            XrecordFlaeche xrFlaeche = new XrecordFlaeche();

            base.LadeVonZeichnung();

            // Without a valid object id the type and address keep their previous values.
            if (this.ObjektId != null && !this.ObjektId.IstNull)
            {
                this.flaechenTyp = xrFlaeche.GibFlaechenTyp(this.ObjektId);
                this.AdresseMengeOderFlaeche = xrFlaeche.GibAdresseMengeOderFlaeche(this.ObjektId);
            }
        }
        #endregion Methoden public
    }
}
