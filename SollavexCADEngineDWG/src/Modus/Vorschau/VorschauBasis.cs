/*
 * Common base for all preview drawings. It holds the style that is applied to the inserted
 * entities (colour, line weight, line type), the list of entity IDs each preview has created, the
 * view used to scale text, and the flag switching helper lines on or off. Subclasses implement
 * ZeichneVorschau by inserting database entities and adding their IDs to ElementeId.
 * LöscheVorschau then deletes those entities and refreshes the drawing. Style defaults are set in
 * the constructor, and decorators override some of them afterward.
 */
using System.Collections.Generic;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.Einstellung.Programm;
using Sollavex.Gemeinsam.Basis.Attribute;
using Sollavex.Gemeinsam.Logbuch;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.GraphicsSystem;
using Farbe = Sollavex.CAD.EngineDWG.Elemente.Eigenschaften.Farbe;

namespace Sollavex.CAD.EngineDWG.Modus.Vorschau
{
    internal abstract class VorschauBasis
    {
        /// <summary>
        /// Colour index used for previews. VorschauElement uses the same value 9 directly.
        /// </summary>
        public const int FarbeVorschau = 9;
        public const int LinienStärke = 0;
        public const string Linientyp = "VorschauHilfslinien";

        /// <summary>
        /// 1/70 of the view's field height. A view 140 units tall gives labels 2 units high.
        /// </summary>
        public const double TextHöhenFaktor = 1.0 / (14 * 5);

        private Farbe farbe;
        private LineWeight linienstärke;
        private ObjektID linientypId;
        /// <summary>
        /// IDs of every entity this preview inserted. This list is the only record used to delete
        /// them again.
        /// </summary>
        private List<ObjektID> elementeId;
        /// <summary>
        /// Captured once in the constructor. A view that becomes active later is not picked up by
        /// an existing preview.
        /// </summary>
        private View view;
        private bool hilfslinienAktiv;

        protected Farbe Farbe
        {
            [Obfuscates]
            get
            {
                return farbe;
            }
            [Obfuscates]
            set
            {
                farbe = value;
            }
        }

        public LineWeight Linienstärke
        {
            [Obfuscates]
            get
            {
                return linienstärke;
            }
            [Obfuscates]
            set
            {
                linienstärke = value;
            }
        }

        public ObjektID LinientypId
        {
            [Obfuscates]
            get
            {
                return linientypId;
            }
            [Obfuscates]
            set
            {
                linientypId = value;
            }
        }

        public List<ObjektID> ElementeId
        {
            [Obfuscates]
            get
            {
                return elementeId;
            }
            [Obfuscates]
            set
            {
                elementeId = value;
            }
        }

        public bool HilfslinienAktiv
        {
            [Obfuscates]
            get { return hilfslinienAktiv; }
            [Obfuscates]
            set { hilfslinienAktiv = value; }
        }

        protected View View
        {
            [Obfuscates]
            get
            {
                return view;
            }
            [Obfuscates]
            set
            {
                view = value;
            }
        }

        /// <summary>
        /// Implementations insert entities for the current points on the given layer and must add
        /// each new ID to ElementeId.
        /// </summary>
        public abstract void ZeichneVorschau(List<System.Drawing.Point> punkte2D, List<Punkt> punkte, 
            Zeichnen.ZeichnenZustand zustand, ObjektID layerId);

        [Obfuscates]
        protected VorschauBasis()
        {
            HilfslinienAktiv = true;
            Farbe = new Farbe(FarbeVorschau);
            ElementeId = new List<ObjektID>();
            Linienstärke = LineWeight.ByLineWeightDefault;
            // The active view of the shared helper device at creation time. RechteckHilfslinien
            // and WinkelUndXYDistanz use its FieldHeight to size text.
            View = CADengineService.GibSingleton().HelperDevice.ActiveView;
            LinientypId = 0;
        }

        /// <summary>
        /// Gibt den Linientyps für die Vorschaulinien.
        /// </summary>
        /// <returns>Die ID des Linientyps</returns>
        [Obfuscates]
        public static ObjektID GibLinientyp()
        {
            // Looks the line type up by name and creates it only when missing: a pattern length of
            // 0.5 with 3 dashes. Repeated calls then return the same ID.
            ObjektID linientypId = Elemente.Eigenschaften.LinienTyp.GibID(Linientyp);
            if (linientypId.IstNull)
            {
                linientypId = Elemente.Eigenschaften.LinienTyp.Erzeuge(Linientyp, "", musterLänge:
                    0.5, strichAnzahl: 3);
            }

            return linientypId;
        }

        [Obfuscates]
        public void LöscheVorschauBasis()
        {
            // When nothing was recorded, the method returns without deleting anything or
            // refreshing the drawing.
            if (!ElementeId.IsNullOrEmpty())
            {
                foreach (ObjektID id in elementeId)
                {
                    Elemente.Objekt.Lösche(id);
                }

                // Clearing prevents a second call from deleting the same IDs again.
                ElementeId.Clear();
                // The display is refreshed only after something was actually removed.
                Zeichnung.AktualisiereMinimal();
            }
        }

        [Obfuscates]
        public virtual void LöscheVorschau()
        {
            LöscheVorschauBasis();
        }
    }
}
