/*
 * Renders the drawing into raster form through the WinBitmap graphics module. KonvertiereZuBitmap
 * forwards the editor form's database and helper device to Hardcopy3.ImageReader.
 * ErzeugeHelperDeviceFürBitmap builds a bitmap-backed layout device sized at 300 dpi whose views
 * take the camera of the matching views of an existing helper device. The obsolete ToBMP renders
 * at a fixed pixel size, exports to a temporary file and reads it back. The static _imgCounter is
 * the only shared state, giving each ToBMP call its own temp file name.
 */
using System;
using Teigha.Export_Import;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Teigha.GraphicsInterface;
using Teigha.GraphicsSystem;
using Teigha.Runtime;
using Teigha.Geometry;
using Sollavex.CAD.EngineDWG;
using Sollavex.Einstellung.Programm;
using Sollavex.Gemeinsam.Logbuch;
using Teigha.DatabaseServices;
using Database = Teigha.DatabaseServices.Database;
using Exception = System.Exception;
using Rectangle = System.Drawing.Rectangle;

namespace Sollavex.CAD.EngineDWG.Druck
{
    class HardCopy
    {
        /// <summary>
        /// Raised once per ToBMP call, also after a failure, so successive files are temp0, temp1
        /// and so on.
        /// </summary>
        private static int _imgCounter;

        /// <summary>
        /// konvertiert die Zeichnung zu bitmap
        /// </summary>
        /// 
        /// <returns></returns>
        public static Bitmap KonvertiereZuBitmap(int breite, int höhe) {
		// Width and height are passed on unchanged, with false as the last argument.
		LayoutHelperDevice ourHelperDevice = CADengineService.GibSingleton().CADeditorForm.HelperDevice;
		return (Hardcopy3.ImageReader(CADengineService.GibSingleton().CADeditorForm.DataBase,
				ourHelperDevice, breite, höhe,false));
	}

        /// <summary>
        /// erstellt die
        /// <c>LayoutHelperDevice</c></summary>
        /// <param name="helperDevice">das HelperDevice</param>
        /// <param name="database">die Database</param>
        /// <param name="sceneHeightInch">in inch</param>
        /// <param name="sceneWidthInch">in inch</param>
        /// <returns></returns>
        public static LayoutHelperDevice ErzeugeHelperDeviceFürBitmap(LayoutHelperDevice helperDevice,
        Database database, int sceneHeightInch, int sceneWidthInch) {
            // The returned device is not disposed here, so callers own it and must dispose
            // it.
            LayoutHelperDevice ourHelperDevice = null;
            // Pixel size is inches times 300; a scene 8 inch high and 11 inch wide gives a 3300 ×
            // 2400 pixel rectangle. Height is the first size parameter here.
            const double dpi = 300;
            // The view field is 5% larger than the scene, e.g. 11 inch becomes 11.55.
            const double fak = 1.05;
            using (GsModule gsModule = (GsModule) SystemObjects.DynamicLinker.LoadModule("WinBitmap.txv", false, true)) {
                using (Device ourBmpDevice = gsModule.CreateBitmapDevice()) {
                    using (ContextForDbDatabase ctx = new ContextForDbDatabase(database)) {
                        // Creates views for the database's active layout on the new bitmap device.
                        ourHelperDevice =
                            LayoutHelperDevice.SetupActiveLayoutViews(ourBmpDevice, ctx);
                        {
                            ourHelperDevice.SetLogicalPalette(Device.LightPalette);
                            ourHelperDevice.BackgroundColor = System.Drawing.Color.White;
                            var sceneHeight = (int) (sceneHeightInch * dpi);
                            var sceneWidth = (int) (sceneWidthInch * dpi);
			    Rectangle sceneRect = new Rectangle(0, 0, sceneWidth, sceneHeight);
			    // Sized before the views are set, so they work on the final pixel extent.
			    ourHelperDevice.OnSize(sceneRect);
                            var views = ourHelperDevice.NumViews;
                            // Views are matched by index, so helperDevice must have at least
                            // NumViews views.
                            for (var viewNum = 0; viewNum < views; viewNum++) {
                                using (AbstractViewPE pVp =
                                    new AbstractViewPE(ourHelperDevice.ViewAt(viewNum))) {
                                    View v = helperDevice.ViewAt(viewNum);
                                    // Position takes the source view's target, and the direction
                                    // vector is source position minus target.
                                    var position = v.Target;
                                    var target = v.Position - v.Target;
                                    var upVector = v.UpVector;
                                    var fieldWidth = v.FieldWidth / 50;
                                    var fieldHeight = v.FieldHeight / 50;

                                    var zeroPoint = new Vector2d(0, 0);
				    // major center point
                                    pVp.SetView(position, target, upVector,
                                        sceneWidthInch * fak,
                                        sceneHeightInch * fak, false, zeroPoint);
                                }
                            }

                            // Draws the scene with the new view settings.
                            ourHelperDevice.Update();
                        }
                    }
                }
            }

            return ourHelperDevice;
        }

        [Obsolete(
            "SpeichereAls.Bild verwenden")]
        public static Bitmap ToBMP(Database db, int minX, int minY, int maxX, int maxY, int bit, int dpi) {
            Bitmap bitmap = null;
            using (GsModule gsModule = (GsModule) SystemObjects.DynamicLinker.LoadModule("WinBitmap.txv", false, true)
            ) {
                using (Device bitmapDevice = gsModule.CreateBitmapDevice()) {
                    // setup device properties

                    using (Teigha.Runtime.Dictionary w = bitmapDevice.Properties) {
                        // Dpi and bit depth are set on the device before it is bound to a layout.
                        w.AtPut("DeviceDpi", new RxVariant(dpi));
                        w.AtPut("DeviceBitDepth", new RxVariant(bit));
                    }

                    ContextForDbDatabase ctx = new ContextForDbDatabase(db) {
                        PaletteBackground =
                            System.Drawing.Color.FromName(Einstellungen.Programm.EigenschaftenListe.EigenschaftenString["DruckeHelligkeit"])
                    };

                    LayoutHelperDevice ourHelperDevice =
                        LayoutHelperDevice.SetupActiveLayoutViews(bitmapDevice, ctx);
                    ourHelperDevice.SetLogicalPalette(Device.LightPalette);
                    // Output size is fixed at 2048 × 1536 pixels.
                    Rectangle rectangle = new Rectangle(0, 0, 2048, 1536);
                    ourHelperDevice.OnSize(rectangle);
                    ctx.SetPlotGeneration(true);

                    ourHelperDevice.BackgroundColor =
                        System.Drawing.Color.FromName(Einstellungen.Programm.EigenschaftenListe.EigenschaftenString["DruckeHelligkeit"]);
                    ourHelperDevice.Update();
                    try {
                        string tmpPath = Path.GetTempPath();
                        // Each call writes its own temp file, named after the counter.
                        Export_Import.ExportBitmap(ourHelperDevice, tmpPath + "\\temp" + _imgCounter);
                        using (Bitmap tmpBitmap = new Bitmap(tmpPath + "\\temp" + _imgCounter)) {
                            // Copying into a new Bitmap and disposing the file-backed one releases
                            // the file, so File.Delete can remove it.
                            bitmap = new Bitmap(tmpBitmap);
                        }
                        File.Delete(tmpPath + "\\temp" + _imgCounter);
                    }
                    catch (Teigha.Runtime.Exception exception) {
                        Fehler.Info(exception);
                    }
                    catch (System.Exception exception) {
                        Fehler.Info(exception.Message);
                    }

                    _imgCounter++;
                    // Helper device and context are not in using blocks, so they are disposed
                    // explicitly before returning.
                    ourHelperDevice.Dispose();
                    ctx.Dispose();
                    return bitmap;
                }
            }
        }
    }
}
