/*
 * Renders a database's active layout to a 24-bit Bitmap at 300 dpi in one pass, without a temp
 * file. ImageReader builds a throwaway bitmap device and layout device. It gives each of that
 * device's views the camera of the view with the same index in the caller's helperDevice, draws,
 * and then copies the device's raster scan lines into the Bitmap's pixel buffer. The result is
 * mirrored top to bottom before it is returned.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Teigha.GraphicsSystem;
using Teigha.Runtime;
using Rectangle = System.Drawing.Rectangle;
using Database = Teigha.DatabaseServices.Database;
using static System.Runtime.InteropServices.Marshal;

namespace Sollavex.CAD.EngineDWG.Druck {
    static class Hardcopy2 {
        /// <summary>
        /// Returns null when the device yields no GIRasterImage. Width comes before height here,
        /// the reverse of ErzeugeHelperDeviceFürBitmap.
        /// </summary>
        public static Bitmap ImageReader(Database database,LayoutHelperDevice helperDevice,  double sceneWidthInch, double sceneHeightInch) {
            Bitmap bmp = null;
            const double dpi = 300;
            const double fak = 1.05;
            // 8.5 × 11 inch gives 2550 pixels wide and 3300 high.
            var sceneHeight = (int)(sceneHeightInch * dpi);
            var sceneWidth = (int)(sceneWidthInch * dpi);
            using (GsModule gsModule = (GsModule)SystemObjects.DynamicLinker.LoadModule("WinBitmap.txv", false, true)) {
                using (Device bitmapDevice = gsModule.CreateBitmapDevice()) {
                    using (ContextForDbDatabase contextForDbDatabase = new ContextForDbDatabase(database)) {
                        // The layout device is disposed before returning; only the Bitmap leaves
                        // the method.
                        using (LayoutHelperDevice layoutDevice = LayoutHelperDevice.SetupActiveLayoutViews(bitmapDevice, contextForDbDatabase)) {
                            layoutDevice.SetLogicalPalette(Device.LightPalette);
                            layoutDevice.BackgroundColor = Color.White;
                            Rectangle sceneRect = new Rectangle(0, 0, sceneWidth, sceneHeight);
                            layoutDevice.OnSize(sceneRect);
                            var views = layoutDevice.NumViews;
                            for (var viewNum = 0; viewNum < views; viewNum++) {
                                using (AbstractViewPE abstractViewPe = new AbstractViewPE(layoutDevice.ViewAt(viewNum))) {
                                    // helperDevice must have at least as many views as the new
                                    // layout device.
                                    View v = helperDevice.ViewAt(viewNum);
                                    var position = v.Target;
                                    var target = v.Position - v.Target;
                                    var upVector = v.UpVector;
                                    var fieldWidth = v.FieldWidth;
                                    var fieldHeight = v.FieldHeight;

                                    var zeroPoint = new Vector2d(0d, 0d);
                                    abstractViewPe.SetView(position, target, upVector,
                                        sceneWidthInch * fak,
                                        sceneHeightInch * fak, false, zeroPoint);
                                }
                            }

                            // Drawing happens here, before RasterImage is read.
                            layoutDevice.Update();
                            using (Teigha.Runtime.Dictionary properties = bitmapDevice.Properties) {
                                RXObject raster = properties.At("RasterImage");
                                if (raster is GIRasterImage) { 
                                    GIRasterImage image = raster as GIRasterImage;
                                    // Sized like the scene rectangle, so the pixel count lines up
                                    // with the rendered raster.
                                    bmp = new Bitmap(sceneWidth, sceneHeight, PixelFormat.Format24bppRgb);
                                    byte[] lines = image.ScanLines();
                                    BitmapData bitmapData = bmp.LockBits(new Rectangle(0, 0, sceneWidth, sceneHeight), ImageLockMode.ReadWrite, bmp.PixelFormat);
                                    // A raw copy of lines.Length bytes that assumes the raster
                                    // rows match the bitmap's stride, which for 24 bpp is width ×
                                    // 3 rounded up to a multiple of 4; e.g. 2550 px gives 7650,
                                    // rounded up to 7652 bytes.
                                    Copy(lines, 0, bitmapData.Scan0, lines.Length);
                                    bmp.UnlockBits(bitmapData);
                                    // Rotating 180 degrees and flipping X together amount to a
                                    // vertical flip that reverses the row order.
                                    bmp.RotateFlip(RotateFlipType.Rotate180FlipX);
                                }
                                // When the property is missing, raster is null and nothing
                                // is disposed.
                                raster?.Dispose();
                            }

                        }
                    }
                }
            }

            return bmp;
        }
    }
}
