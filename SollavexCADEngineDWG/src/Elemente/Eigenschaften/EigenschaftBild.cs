/*
 * Exposes a drawing object's image data as a surface property. Constructors that receive an object
 * id build a Bild from it. Name reads from that Bild and writes back to it, and Pfad only reads
 * from it. LadeVonZeichnung reloads the inherited data first.
 */
using System.Windows;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Color = Teigha.Colors.Color;


namespace Sollavex.CAD.EngineDWG.Elemente.Eigenschaften
{
    internal class EigenschaftBild : EigenschaftFläche
    {
        #region Eigenschaften

        private readonly Bild _bildObj;
        
        public string Name { get => _bildObj.Name; set => _bildObj.Name = value; }

        /// <summary>
        /// The setter ignores its value, so Pfad always reflects the wrapped Bild and cannot be
        /// changed through this class.
        /// </summary>
        public string Pfad { get=>_bildObj.Pfad; private set {; } }
        #endregion



        public EigenschaftBild():base()
        {
            // The parameterless constructor only sets the type and creates no Bild for Name and
            // Pfad to read from.
            SetzeTyp(Eigenschaft.ETyp.Bild);
        }


        public EigenschaftBild(ObjektID objektId) : base(objektId)
        {
            SetzeTyp(Eigenschaft.ETyp.Bild);
            _bildObj = new Bild(objektId);
        }
        public EigenschaftBild(Eigenschaft eigenschaft) : base(eigenschaft)
        {
            _bildObj = new Bild(eigenschaft.ObjektId);
        }

        public EigenschaftBild(EigenschaftObjekt eigenschaftObjekt) : base(eigenschaftObjekt)
        {
            _bildObj = new Bild(eigenschaftObjekt.ObjektId);
        }


        #region Funktionen

        /// <summary>
        /// liest bild Informationen vom Zeichnungsobjekt
        /// </summary>
        public override void LadeVonZeichnung()
        {
            base.LadeVonZeichnung();
            ObjektID objID = ObjektId;
            if (objID != null && !objID.IstNull)
            {
            }
        }

        #endregion
    }
}
