using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Sollavex.Gemeinsam.Logbuch;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Typeface = System.Windows.Media.Typeface;

namespace Sollavex.CAD.Format.XAML.Elemente
{
    /// <summary>
    /// Erzeugt die XAML-Zeichnung für einen Multiline-Text (Mtext).
    /// </summary>
    class MTextXaml : EntityXaml
    {
        /// <summary>
        /// Erzeugt die Xaml-Zeichnung für das Element.
        /// </summary>
        /// <param name="element">Das CAD-Element.</param>
        /// <param name="standardLinienStärke">Die in 100%-Ansicht dargestellte
        /// Standard-Linienstärke.</param>
        public static System.Windows.Shapes.Path ErzeugeXaml(
            MText element, double standardLinienStärke)
        {
            EntityXaml.ErzeugeXaml(element, standardLinienStärke);
            System.Windows.Media.Color farbe = EntityXaml.GibFarbe(element);
            System.Windows.Shapes.Path path = EntityXaml.GibPath(element, farbe);
            // The glyph outlines are both stroked and filled, so text looks heavier as the
            // standard width grows.
            path.StrokeThickness = standardLinienStärke;
            path.Fill = new SolidColorBrush(farbe);
            System.Windows.Point original_punkt = new System.Windows.Point(
                element.Location.X, element.Location.Y);
            System.Windows.Point p = new System.Windows.Point(
                element.Location.X,
                element.Location.Y);
            string text = element.Text;
            double h = element.TextHeight;
            Schriftart schriftart = GibSchriftart(element);
            SolidColorBrush brush = new System.Windows.Media.SolidColorBrush(farbe);
            // The rotation is converted from radians to degrees and rounded to whole degrees, e.g.
            // 0.7854 rad becomes 45.
            var winkel = Math.Round(element.Rotation * (180 / Math.PI));
            // The anchor is the centre of the geometric extents and not the insertion point, so
            // the attachment point does not move the centre.
            original_punkt.X = (element.GeometricExtents.MaxPoint.X +
                element.GeometricExtents.MinPoint.X) / 2;
            original_punkt.Y = (element.GeometricExtents.MaxPoint.Y +
                element.GeometricExtents.MinPoint.Y) / 2;
            p = new System.Windows.Point(original_punkt.X, original_punkt.Y);
            FormattedText formattedText = new FormattedText(text, CultureInfo.CurrentCulture,
                System.Windows.FlowDirection.LeftToRight, GibTypeface(schriftart),
                h, brush);
            // Um die passende Schrift-Höhe zu ermitteln, muss ich auf die Geometrie
            // gehen, da es keine andere Methode gibt.
            double w = element.ActualWidth;
            double height = element.ActualHeight;
            // This first build is used only to measure the rendered glyph height at the nominal
            // text height.
            Geometry g = formattedText.BuildGeometry(p);
            Rect b = g.Bounds;
            // This is the scale from WPF glyph height to the CAD height. Example: ActualHeight 10
            // with measured bounds 8 gives a factor of 1.25. Empty text gives zero-size bounds, and
            // the factor then stays 1.
            double verhaeltnisHoehe = height / b.Size.Height;
            if (double.IsNaN(verhaeltnisHoehe) || double.IsInfinity(verhaeltnisHoehe) || verhaeltnisHoehe <= 0)
                verhaeltnisHoehe = 1;
            formattedText = new FormattedText(text, CultureInfo.CurrentCulture,
                System.Windows.FlowDirection.LeftToRight,
                GibTypeface(schriftart), h * verhaeltnisHoehe, brush);
            if (element.Attachment == AttachmentPoint.BottomCenter ||
                element.Attachment == AttachmentPoint.MiddleCenter ||
                element.Attachment == AttachmentPoint.TopCenter)
            {
                formattedText.TextAlignment = TextAlignment.Center;
            }
            else if (element.Attachment == AttachmentPoint.BottomRight ||
                element.Attachment == AttachmentPoint.MiddleRight ||
                element.Attachment == AttachmentPoint.TopRight)
            {
                formattedText.TextAlignment = TextAlignment.Right;
                // The x offsets assume the text is centred on the extents, moving the anchor to
                // the right or left edge by half of ActualWidth. Centre attachments keep the
                // centre as the anchor.
                p.X = p.X + w / 2;
            }
            else if (element.Attachment == AttachmentPoint.BottomLeft
            || element.Attachment == AttachmentPoint.MiddleLeft ||
                element.Attachment == AttachmentPoint.TopLeft)
            {
                p.X = p.X - w / 2;
            }
            // Das Layout ist beim formattedText anders als bei MText. Das ist aber nur
            // im Vergleich der grafischen Bausteine ein Problem, die Schrift wird
            // richtig dargestellt.
            p.Y = p.Y - height / 2;
            // The first shift moves from the extents centre to the bottom; the second adds half of
            // the difference between the WPF layout height and the CAD height.
            p.Y = p.Y - (formattedText.Height - height) * 0.5;
            g = formattedText.BuildGeometry(p);
            b = g.Bounds;
            TransformGroup transform = new TransformGroup()
            {
                Children = {
                        // Der Text wird auf den Kopf gestellt. Darum muss diese Transformation
                        // durchgeführt werden.
                        new ScaleTransform(1, -1, original_punkt.X, original_punkt.Y),
                        new RotateTransform(winkel, original_punkt.X, original_punkt.Y)
                    }
            };
            g.Transform = transform;
            path.Data = g;
            return path;
        }

        private static Typeface GibTypeface(Schriftart s)
        {
            return new Typeface(new System.Windows.Media.FontFamily(s.Name),
                s.IstKursiv ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal,
                s.IstFett ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal,
                System.Windows.FontStretches.Normal);
        }

        /// <summary>
        /// Ermittelt die Schriftart eines Textes und ob er fett oder kursiv ist.
        /// </summary>
        /// <param name="o">CAD-Objekt.</param>
        /// <returns>Wird fett oder kursiv verwendet?</returns>
        private static Schriftart GibSchriftart(MText o)
        {
            // With a null style id or a failed lookup, a default Schriftart is returned, and its
            // Name is then used directly as the typeface family.
            ObjectId id = o.TextStyleId;
            Schriftart result = new Schriftart();
            if (!id.IsNull)
            {
                // The lookup goes through the working database, not the element's own database, so
                // it assumes the two are the same.
                using (Transaction tr = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    try
                    {
                        TextStyleTableRecord textRec = (TextStyleTableRecord)
                        tr.GetObject(id, OpenMode.ForRead);
                        if (textRec != null && textRec.IsReadEnabled)
                        {
                            Teigha.GraphicsInterface.FontDescriptor font = textRec.Font;
                            result = new Schriftart()
                            {
                                Name = font.TypeFace,
                                IstFett = font.Bold,
                                IstKursiv = font.Italic
                            };
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // A failed lookup is only logged; the default style is still returned.
                        Fehler.Info("Text-Style not found.", ex, true);
                    }
                }
            }
            return result;
        }
    }
}
