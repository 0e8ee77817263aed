using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;
using Teigha.GraphicsSystem;
using Teigha.Runtime;

namespace Sollavex.CAD.EngineDWG.Druck
{
    /// <summary>
    /// Renders a large area in fixed-size pieces and puts them together on one target, so no single
    /// bitmap has to cover the whole area.
    /// </summary>
    internal class BitmapTiles
    {
        #region Private Felder

        private Device device;
        private Rectangle renderArea;

        #endregion Private Felder

        #region Konstruktoren

        public BitmapTiles(Device device, Rectangle renderArea)
        {
            // Falls der Konstruktor noch nicht aufgerufen wurde, dann nun aufrufen!
            DWK.Init();

            this.device = device;
            this.renderArea = renderArea;
        }

        #endregion Konstruktoren

        #region Methoden

        #region Get (Rectangle rectangle)

        private Bitmap Get(Rectangle rectangle)
        {
            //Kachelgröße abfragen
            int tileWidth = rectangle.Width;
            // The tile includes the overlap margin that Generate adds, so it is larger than the
            // nominal tile size.
            int tileHeight = rectangle.Height;

            // Grafikkachel abfragen, die ersten Werte sind ineffektiv
            var rect = new Rectangle(0, 0, tileWidth, tileHeight);

            //grafikdeviceansichtkachel setzen und updaten
            device.OnSize(rect);

            // Calculate viewport extents of graphics picture and set them in device
            int left = renderArea.Left - rectangle.Left;
            // The view extents are moved by the tile's origin, so the device renders only this
            // tile's part of the whole area. The bottom and top values are paired with the
            // Extents2d minimum and maximum y as given.
            int bottom = renderArea.Bottom - rectangle.Top;
            int right = renderArea.Right - rectangle.Left;
            int upper = renderArea.Top - rectangle.Top;

            var rectG = new Extents2d(left, bottom, right, upper);

            // Every view gets the same extents so that all views render the same section.
            for (var i = 0; i < device.NumViews; i++)
            {
                using (var view = device.ViewAt(i))
                {
                    view.Viewport = rectG;
                }
            }

            // AutoCAD into memory
            device.Update();

            //Die Zeichnungsbilddaten
            Bitmap bitmap = null;

            using (var properties = device.Properties)
            {
                // These two reads discard their results; only the third read is used.
                properties.At("BitsPerPixel")?.Dispose();
                properties.At("RasterImage")?.Dispose();

                using (var obj = properties.At("RasterImage"))
                {
                    // Convert RXObject to Image.
                    if (obj is GIRasterImage rasterImage)
                    {
                        // Get bitmap data from AutoCAD
                        var scans = rasterImage.ScanLines();
                        // The scan-line data is copied as 24-bit rows into memory of this size.
                        // The copy assumes the device delivers data that fits the bitmap.
                        bitmap = new Bitmap(tileWidth, tileHeight, PixelFormat.Format24bppRgb);

                        var d = bitmap.LockBits(new Rectangle(0, 0, tileWidth, tileHeight),
                            ImageLockMode.WriteOnly, bitmap.PixelFormat);

                        // Copy data from array to Bitmap object.
                        Marshal.Copy(scans, 0, d.Scan0, scans.Length);

                        bitmap.UnlockBits(d);

                        // The raster rows come in the opposite vertical order from the bitmap
                        // rows, so the image is corrected here after the copy.
                        bitmap.RotateFlip(RotateFlipType.Rotate180FlipX);
                    }
                }
            }

            // Stays null if the device does not supply a raster image. The using in Generate
            // accepts null, but WriteGraphicTile would then fail.
            return bitmap;
        }

        #endregion Get (Rectangle rectangle)



        #region Generate (Graphics graphics, int tileWidth, int tileHeight)

        /// <summary>
        /// Bildflächenerstellungsmethode.
        /// Falls der Zeichenbereich in Teile gesplittet worden ist z.B. aufgrund
        /// des Grafikspeichers wird diese Methode verwendet.
        /// </summary>
        /// <param name="graphics">
        /// Grafikdesignator auf dem das Bild erstellt wird.
        /// </param>
        /// <param name="tileWidth">
        /// Maximale Aufteilungsdeckelung.
        /// </param>
        public void Generate(Graphics graphics, int tileWidth = 1000, int tileHeight = 1000)
        {
            //x- und y-Maximalgrafikkachelgröße
            var tileCountWidth = GibTileMaximum(renderArea.Width, tileWidth);
            // Example: a width of 2500 with tiles of 1000 gives 3 columns; the last one reaches
            // past the area.
            var tileCountHeight = GibTileMaximum(renderArea.Height, tileHeight);

            //Gleichzeitige Bildkachelbereichserweiterungsvariablen
            //für x- und y-größe.
            var xAdd = tileCountWidth > 1 ? 8 : 0;
            // An 8-pixel margin is rendered around each tile only when there is more than one tile
            // on that axis. The margin is then cut off, which avoids visible seams at tile edges
            // caused by clipping.
            var yAdd = tileCountHeight > 1 ? 8 : 0;

            //Obere und untere Kachelposition
            var l = renderArea.Top;
            // Tiles always have the full nominal size, so the last row and column may render past
            // the area.
            var u = renderArea.Top + tileHeight;

            //Maximalkachel Höhen-Y-Zeile
            for (var y = 0; y < tileCountHeight; y++)
            {
                //Linke und rechte x-Bereiche setzen
                var x = renderArea.Left;
                var oX = renderArea.Left + tileWidth;

                //Maximalkachel Breiten-X-Spalte
                for (var x2 = 0; x2 < tileCountWidth; x2++)
                {
                    //Grafikkachelbereich festlegen
                    var dim = Rectangle.FromLTRB(x - xAdd, l - yAdd, oX + xAdd, u + yAdd);

                    //Grafikkachel kopieren
                    using (var bitmapPart = Get(dim))
                    {
                        // Crops the margin back out: the copy starts 8 pixels in and has exactly
                        // the nominal tile size.
                        var sourceRect = new Rectangle(xAdd, yAdd, tileWidth, tileHeight);
                        // The tile is placed at its unexpanded position, so neighbouring tiles
                        // line up without overlapping.
                        WriteGraphicTile(graphics, x, l, bitmapPart, sourceRect);
                    }

                    //Kachelzeilen hochsetzen um neue Zeile zu erstellen
                    x += tileWidth;
                    oX += tileWidth;
                }

                //Kachelreihen in Struktur erweitern
                l += tileHeight;
                u += tileHeight;
            }
        }

        #endregion Generate (Graphics graphics, int tileWidth, int tileHeight)



        #region GibTileMaximum (int value, int tileMaximum)

        /// <summary>
        /// Methode die die x-/y-Kachelgröße der Kachel in Pixel vorgibt.
        /// </summary>
        /// <param name="value">
        /// Grafikwert x-/y-Größensetzung
        /// </param>
        /// <param name="tileMaximum">
        /// Kachelmaximum von x- und y-Achse.
        /// </param>
        /// <returns>
        /// Liefert die Bildkachelxy-Größe zurück.
        /// </returns>
        private static int GibTileMaximum(int value, int tileMaximum)
        {
            // Ceiling division. Example: 2000/1000 gives 2 and 2001/1000 gives 3. A tileMaximum of
            // zero throws DivideByZeroException.
            var tileMaximumValue = value / tileMaximum;

            if (value % tileMaximum > 0)
            {
                tileMaximumValue++;
            }

            return tileMaximumValue;
        }

        #endregion GibTileMaximum (int value, int tileMaximum)



        #region WriteGraphicTile

        /// <summary>
        /// Methode die den Grafikkachelbereich in das Ausgabefestlegungsmittel schreibt.
        /// </summary>
        /// <param name="graphics">
        /// Grafikkachelausgabefestlegungsobjektinstanz
        /// </param>
        /// <param name="x">
        /// Linke x-Pixel-Maß
        /// </param>
        /// <param name="y">
        /// Obere y-Pixel-Maß
        /// </param>
        /// <param name="bitmap">
        /// Bilddateiobjektinstanz die zu schreiben ist
        /// </param>
        /// <param name="sourceRect">
        /// Rechteckquelle
        /// </param>
        private void WriteGraphicTile(Graphics graphics, int x, int y, Bitmap bitmap, Rectangle sourceRect)
        {
            var xSource = sourceRect.Left;
            var ySource = sourceRect.Top;

            using (var grpTileBmp = Graphics.FromImage(bitmap))
            {
                // Both device contexts stay locked until they are released in finally. The
                // Graphics objects must not be used for drawing in the meantime.
                var hdcDest = graphics.GetHdc();
                var hdcTileGraphics = grpTileBmp.GetHdc();
                // A separate GDI bitmap is created so it can be selected into the tile DC. It is
                // deleted in finally so no GDI handle is leaked per tile.
                var hBitmap = bitmap.GetHbitmap();
                // The handle that was selected before is kept and restored in finally.
                var hOldBitmap = NativeMethods.SelectObject(hdcTileGraphics, hBitmap);

                try
                {

                    NativeMethods.BitBlt(
                        hdcDest,
                        x,
                        y,
                        sourceRect.Width,
                        sourceRect.Height,
                        hdcTileGraphics,
                        xSource,
                        ySource,
                        NativeEnums.TernaryRasterOperations.SRCCOPY);
                }
                catch (System.Exception e)
                {
                    // Copy errors are only written to the console; the tile is then missing from
                    // the output without any error being raised.
                    System.Console.WriteLine(e.Message);
                }
                finally
                {
                    NativeMethods.SelectObject(hdcTileGraphics, hOldBitmap);
                    NativeMethods.DeleteObject(hBitmap);
                    grpTileBmp.ReleaseHdc(hdcTileGraphics);
                    graphics.ReleaseHdc(hdcDest);
                }
            }
        }

        #endregion WriteGraphicTile

        #endregion Methoden
    }
}
