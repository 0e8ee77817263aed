/*
 * Holds a catalog entry for an image file with display text and sizes. Every constructor except
 * the parameterless one loads the image at once to measure it. Loading errors are not caught here,
 * so a bad path makes the constructor throw.
 */
namespace Sollavex.CAD.Basis
{
    using System;
    using System.Windows.Media.Imaging;

    [Serializable]
    public class KatalogElement {

        public string BildPfad { get; private set; }

        public string Text  { get; private set; }

        public double MinTextWidth  { get; private set; }

        public double Width { get; private set; }

        public double Height { get; private set; }

        public int    PixelWidth  { get; private set; }

        public int    PixelHeight { get; private set; }

        public KatalogElement() {
            BildPfad = "";
            Text = "";
            MinTextWidth = 0;
            Width = 0;
            Height = 0;
            PixelWidth = 0;
            PixelHeight = 0;
        }

        public KatalogElement(string bildPfad) {
            Text = System.IO.Path.GetFileNameWithoutExtension(bildPfad);
            BildPfad = bildPfad;
            BerechneBildInfos();
        }

        public KatalogElement(string bildPfad, string text) {
            BildPfad = bildPfad;
            Text = text;
            BerechneBildInfos();
        }

        /// <summary>
        /// Copies only path and text, then measures the image again from its path.
        /// </summary>
        public KatalogElement(KatalogElement element) {
            BildPfad = element.BildPfad;
            Text = element.Text;
            BerechneBildInfos();
        }

        private void BerechneBildInfos() {
            var bmpSource = new BitmapImage();
            bmpSource.BeginInit();
            bmpSource.UriSource = new Uri(BildPfad);
            bmpSource.EndInit();

            // Sets a minimum text width from the image width in device-independent units: 20 gives
            // 40, 48 gives 64 and 100 gives 100.
            if (bmpSource.Width < 32) {
                MinTextWidth = bmpSource.Width * 2;
            }
            else if (bmpSource.Width > 64) { 
                MinTextWidth = bmpSource.Width;
            }
            else {
                MinTextWidth = 64;
            }
            Width = bmpSource.Width;
            Height = bmpSource.Height;
            // PixelWidth and PixelHeight count source pixels, which differ from Width and Height
            // when the image DPI is not 96.
            PixelWidth = bmpSource.PixelWidth;
            PixelHeight = bmpSource.PixelHeight;
        }

        /// <summary>
        /// Laedt ein Bitmap aus einem Bildpfad
        /// </summary>
        /// <returns>Bitmap</returns>
        public BitmapImage LadeBild() {
            // Creates a fresh image on each call instead of reusing the one measured during
            // construction.
            var image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(BildPfad);
            image.EndInit();
            return image;
        }

    }
}
