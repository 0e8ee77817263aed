/*
 * Describes one block catalog entry built from a DWG file path, deriving block name, text and a
 * PNG preview path from the file name. The preview starts absent and the sizes stay zero until
 * setzeVorschaubild saves a bitmap to that path or SetzeBild points to another image; both then
 * measure the image through LadeBild. PathToPreviewIcons is static and is read only in the
 * constructor.
 */
namespace Sollavex.CAD.Basis
{
    using System;
    using System.Windows.Media.Imaging;
    using Sollavex.Gemeinsam.Allgemein;
    using System.Drawing;
    using System.Windows;
    using System.Windows.Interop;
    using Sollavex.Gemeinsam.Logbuch;

    [Serializable]
    public class BlockKatalogElement {

        public static string PathToPreviewIcons { get; set; }

        public bool HatVorschaubild { get; private set; }

        /// <summary>
        /// Identifikationsmerkmal für Vorschaubilder
        /// </summary>
        public string BildPfad { get; private set; }

        /// <summary>
        /// Identifikationsmerkmal für DWG Dateien
        /// </summary>
        public string DWGPfad { get; private set; }

        public string BlockName { get; private set; }

        public string Text  { get; private set; }

        public double Width { get; private set; }

        public double Height { get; private set; }

        public int    PixelWidth  { get; private set; }

        public int    PixelHeight { get; private set; }

        public BlockKatalogElement(string dWGPfad) {
            // Resets every property except BlockName before the path-derived values are set.
            init();
            Text = System.IO.Path.GetFileNameWithoutExtension(dWGPfad);
            DWGPfad = dWGPfad;
            BlockName = System.IO.Path.GetFileNameWithoutExtension(dWGPfad);
            // The prefix is joined without a separator, so it needs a trailing one: with
            // "C:\icons\" and "C:\blocks\Tuer.dwg" this gives "C:\icons\Tuer.png". A null prefix
            // counts as empty.
            BildPfad = PathToPreviewIcons +  System.IO.Path.GetFileNameWithoutExtension(dWGPfad) + ".png";
        }

        public void init() {
            HatVorschaubild = false;
            BildPfad        = "";
            DWGPfad       = "";
            Text            = "";
            Width           = 0;
            Height          = 0;
            PixelWidth      = 0;
            PixelHeight     = 0;
        }

        private void BerechneBildInfos() {
            BitmapSource bmpSource = LadeBild();
            // When loading fails, the previous sizes stay unchanged, which is zero after
            // construction.
            if (bmpSource != null) { 
                Width = bmpSource.Width;
                Height = bmpSource.Height;
                PixelWidth = bmpSource.PixelWidth;
                PixelHeight = bmpSource.PixelHeight;
            }
        }

        public void setzeVorschaubild(Bitmap bitmap) {
            // Acts only on the first call that has a bitmap and a non-empty path; later calls do
            // nothing, including calls after SetzeBild.
            if (!HatVorschaubild && bitmap != null && !string.IsNullOrEmpty(BildPfad)) {
                try {
                    // When Datei.IstBereitsInVerwendung reports the path, nothing is written, and
                    // whatever file is already there gets measured below.
                    if (!Datei.IstBereitsInVerwendung(BildPfad)) {
                        bitmap.Save(BildPfad);
                    }        
                }
                catch (Exception fehler) {
                    Fehler.Info("Vorschaubild konnte nich gespeichert werden: " + fehler);
                }
                HatVorschaubild = true;
                BerechneBildInfos();
            }
        }

        /// <summary>
        /// Laedt ein Bitmap aus einem Bildpfad
        /// </summary>
        /// <returns>Bitmap</returns>
        public BitmapSource LadeBild() {
            BitmapSource rueckgabe = null;
            try {
                // A path ending in .exe is opened as an application resource and decoded as an
                // icon, whose full area becomes the bitmap; any other path is loaded directly as
                // an image URI.
                if (BildPfad.EndsWith(".exe")) {
                    using (var iconStream = System.Windows.Application.GetResourceStream(new Uri(BildPfad)).Stream)
                    using (var icon = new System.Drawing.Icon(iconStream)) {
                        rueckgabe = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, new Int32Rect(0, 0, icon.Width, icon.Height), BitmapSizeOptions.FromEmptyOptions());
                    }
                }
                else { 
                    var image = new BitmapImage();
                    image.BeginInit();
                    image.UriSource = new Uri(BildPfad);
                    image.EndInit();
                    rueckgabe = image;
                }
            }
            catch(Exception fehler) {
                // Relative paths, missing resources and unreadable images all end here, so callers
                // get null instead of an exception.
                Fehler.Info("Ungültiger Pfad für das Vorschaubild " + BildPfad + "\nFehlermeldung " + fehler);
                rueckgabe = null;
            }
            return rueckgabe;
        }

        /// <summary>
        /// Accepts the path unchecked; if it cannot be loaded, HatVorschaubild is still true but
        /// the sizes keep their old values.
        /// </summary>
        public void SetzeBild(string pfad) {
            BildPfad = pfad;
            HatVorschaubild = true;
            BerechneBildInfos();
        }

    }
}
