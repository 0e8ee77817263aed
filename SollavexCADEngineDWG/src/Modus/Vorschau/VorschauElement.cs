/*
 * A transient drawable for the graphics system, not a database entity. It draws a dashed line
 * between Punkt1 and Punkt2 and places the line's world length as text at its midpoint. When
 * IstSichtbar is false, SubSetAttributes reports the drawable as invisible. Style is fixed inside
 * SubViewportDraw: colour 9, thinnest weight, preview line type.
 */
using System;
using System.Globalization;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Griffe;
using Sollavex.Gemeinsam.Basis.Attribute;
using Teigha.Colors;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Teigha.GraphicsSystem;

namespace Sollavex.CAD.EngineDWG.Modus.Vorschau
{
    internal class VorschauElement : Sollavex.CAD.EngineDWG.Modus.Griffe.DrawableImp
    {
        private EntityColor fangpunktFarbe;
        private double fangpunktGröße;
        private bool istSichtbar;
        private Punkt punkt1;
        private Punkt punkt2;
        /// <summary>
        /// Stored by the constructor and exposed to subclasses.
        /// </summary>
        protected VorschauManager VorschauManager;

        public EntityColor FangpunktFarbe
        {
            [Obfuscates]
            get
            {
                return fangpunktFarbe;
            }
            [Obfuscates]
            set
            {
                fangpunktFarbe = value;
            }
        }

        public double FangpunktGröße
        {
            [Obfuscates]
            get
            {
                return fangpunktGröße;
            }
            [Obfuscates]
            set
            {
                fangpunktGröße = value;
            }
        }

        public bool IstSichtbar
        {
            [Obfuscates]
            get
            {
                return istSichtbar;
            }
            [Obfuscates]
            set
            {
                istSichtbar = value;
            }
        }

        public Punkt Punkt1
        {
            [Obfuscates]
            get
            {
                return punkt1;
            }
            [Obfuscates]
            set
            {
                punkt1 = value;
            }
        }

        public Punkt Punkt2
        {
            [Obfuscates]
            get
            {
                return punkt2;
            }
            [Obfuscates]
            set
            {
                punkt2 = value;
            }
        }

        /// <summary>
        /// Read from the service singleton on every access, so it always reflects the current
        /// helper device.
        /// </summary>
        public LayoutHelperDevice HelperDevice
        {
            [Obfuscates]
            get
            {
                return CADengineService.GibSingleton().HelperDevice;
            }
        }

        [Obfuscates]
        public VorschauElement(Sollavex.CAD.EngineDWG.Elemente.Punkt punkt1, Sollavex.CAD.EngineDWG.Elemente.Punkt punkt2,
            VorschauManager vorschauManager)
        {
            this.Punkt1 = punkt1;
            this.Punkt2 = punkt2;
            this.IstSichtbar = true;
            this.VorschauManager = vorschauManager;
            // New elements start visible, with a snap size of 5.
            this.FangpunktGröße = 5;
        }

        [Obfuscates]
        protected override int SubSetAttributes(DrawableTraits traits)
        {
            if (!IstSichtbar)
            {
                // GetHashCode of an enum value returns its underlying integer, which is the flag
                // value the graphics system expects.
                return AttributesFlags.IsInvisible.GetHashCode();
            }

            return AttributesFlags.None.GetHashCode();
        }

        [Obfuscates]
        protected override void SubViewportDraw(Teigha.GraphicsInterface.ViewportDraw pvpDraw)
        {
            var pts = new Teigha.Geometry.Point3d[2];
            var vg = pvpDraw.Geometry;
            // PolylineEye expects eye coordinates, so both endpoints are transformed with this
            // matrix first.
            Matrix3d w2e = pvpDraw.Viewport.WorldToEyeTransform;
            var trait = pvpDraw.SubEntityTraits;
            trait.Color = 9;
            trait.LineWeight = Teigha.DatabaseServices.LineWeight.LineWeight000;
            // Called on every redraw. The first call creates the line type if it does not exist
            // yet.
            trait.LineType = VorschauBasis.GibLinientyp().GibObjectID();
            trait.FillType = FillType.FillNever;
            trait.SetSelectionMarker(IntPtr.Zero);
            pts[0] = w2e * this.Punkt1.GibPoint3d();
            pts[1] = w2e * this.Punkt2.GibPoint3d();
            // Computed from world coordinates, so the length shown is the world length.
            var richtung = this.Punkt2.GibPoint3d() - this.Punkt1.GibPoint3d();

            // The text normal below is the reverse of this camera vector, so the label faces the
            // viewer.
            Vector3d kameraRichtung = HelperDevice.ActiveView.Position.GetVectorTo(HelperDevice.ActiveView.Target);
            
            // World point minus half the world direction gives the midpoint of the line.
            Teigha.Geometry.Vector3d textPosMitte = this.Punkt2.GibVector3d() - richtung * 0.5;
            // Example: Punkt1 (0,0,0) and Punkt2 (3,4,0) give a direction of (3,4,0) and a
            // midpoint of (3,4) − (1.5,2) = (1.5,2). The label reads "5".
            Teigha.Geometry.Point3dCollection punkteCollection = new Teigha.Geometry.Point3dCollection(pts);
            vg.PolylineEye(punkteCollection);

            //Mittendrin zusätzlich einen Text einblenden
            vg.Text(new Teigha.Geometry.Point3d(textPosMitte.X, textPosMitte.Y, textPosMitte.Z),
                -1 * kameraRichtung,
                new Teigha.Geometry.Vector3d(x: 1, y: 0, z: 0),
                HelperDevice.ActiveView.FieldHeight * VorschauBasis.TextHöhenFaktor, widthFactor: 1, oblique: 0,
                msg: Math.Round(richtung.Length, 2).ToString(CultureInfo.InvariantCulture));
        }
    }
}
