/*
 * Reads the background colour stored as text under the key "HintergrundFarbe" in the program
 * settings, applies it to the engine's helper device and lets the user pick a new one. LeseFarbe
 * turns the stored text into a colour, trying a known colour name first and then a hexadecimal
 * ARGB value. Auswählen and Setze both set the device background and choose the dark or light
 * logical palette from the colour's brightness. Auswählen also writes the chosen colour's name
 * back and redraws the drawing. The dialog's custom colours live in a static field and carry over
 * between calls.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Sollavex.CAD.EngineDWG.Modus;
using Sollavex.Einstellung.Programm;
using Sollavex.Gemeinsam.Logbuch;

// ReSharper disable InconsistentNaming

namespace Sollavex.CAD.EngineDWG.Elemente.Eigenschaften
{
    internal class Hintergrundfarbe : CADeditorBasis
    {
        #region Lokale Variablen

        /// <summary>
        /// 16 benutzerspezifische Farben für den Farbdialog
        /// </summary>
        private static int[] Benutzerspezifischefarben = new int[16] { 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF, 0xFFFFFF };

        #endregion Lokale Variablen

        #region Methoden public static

        /// <summary>
        /// Erfragt den aktuellen Hintergrundfarbwert aus den Einstellungen.
        /// Ist der CAD-Editor nicht initialisiert, wird null ausgegeben.
        /// </summary>
        /// <returns></returns>
        public static System.Windows.Media.Color? Gib()
        {
            if (!IstCADeditorInitialisiert())
            {
                return null;
            }

            // The settings dictionary indexer throws if the key is missing; the alpha of the
            // parsed colour is carried into the returned media colour.
            return Farbe.Gib(LeseFarbe(((Dictionary<string, string>)Einstellungen.Programm.EigenschaftenListe.EigenschaftenString)["HintergrundFarbe"]));
        }
        /// <summary>
        /// Öffnet den Windowseigenen Dialog zum Abfragen einer Farbe.
        /// </summary>
        public static void Auswählen()
        {
            if (!IstCADeditorInitialisiert())
            {
                return;
            }

            System.Drawing.Color hintergrundFarbe = LeseFarbe(((Dictionary<string, string>)Einstellungen.Programm.EigenschaftenListe.EigenschaftenString)["HintergrundFarbe"]);

            ColorDialog dialog = new ColorDialog()
            {
                Color = hintergrundFarbe,
                AllowFullOpen = true,
                CustomColors = Benutzerspezifischefarben
            };

            // On cancel the dialog is released and the device, the settings and the custom colours
            // all stay unchanged.
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                dialog.Dispose();
                return;
            }

            // The brightness test below sums the channels: R=100, G=100, B=100 gives 300, which is
            // under 383, so the dark palette is set; 200, 200, 200 gives 600, so the light one is
            // set.
            System.Drawing.Color gewaehlteFarbe = dialog.Color;

            // Keeps the custom colours the user edited, so the next call opens the dialog with
            // them.
            Benutzerspezifischefarben = dialog.CustomColors;

            ((Teigha.GraphicsSystem.Device)CADengineService.GibSingleton().HelperDevice).BackgroundColor = System.Drawing.Color.FromArgb(0, gewaehlteFarbe.R, gewaehlteFarbe.G, gewaehlteFarbe.B);

            // Je nach Helligkeit der gewählten Farbe die dunkle oder helle Palette setzen.
            ((Teigha.GraphicsSystem.Device)CADengineService.GibSingleton().HelperDevice).SetLogicalPalette(gewaehlteFarbe.R + gewaehlteFarbe.G + gewaehlteFarbe.B < 383 ? Teigha.GraphicsSystem.Device.DarkPalette : Teigha.GraphicsSystem.Device.LightPalette);


            ((Dictionary<string, string>)Einstellungen.Programm.EigenschaftenListe.EigenschaftenString)["HintergrundFarbe"] = dialog.Color.Name;
            dialog.Dispose();

            // Redraws so the new background shows at once; the settings entry was already updated
            // above.
            Zeichnung.Aktualisiere(true);
        }
        /// <summary>
        /// Schreibt die Einstellung für den Hintergrund im Editor.
        /// </summary>
        public static void Setze()
        {
            System.Drawing.Color hintergrundFarbe = LeseFarbe(((Dictionary<string, string>)Einstellungen.Programm.EigenschaftenListe.EigenschaftenString)["HintergrundFarbe"]);

            // Skips the update when the stored colour is empty or no helper device exists.
            if (!hintergrundFarbe.IsEmpty && (Teigha.Runtime.DisposableWrapper)CADengineService.GibSingleton().HelperDevice != null)
            {
                ((Teigha.GraphicsSystem.Device)CADengineService.GibSingleton().HelperDevice).BackgroundColor = System.Drawing.Color.FromArgb(0, hintergrundFarbe.R, hintergrundFarbe.G, hintergrundFarbe.B);

                // Je nach Helligkeit der Hintergrundfarbe die dunkle oder helle Palette setzen.
                ((Teigha.GraphicsSystem.Device)CADengineService.GibSingleton().HelperDevice).SetLogicalPalette(hintergrundFarbe.R + hintergrundFarbe.G + hintergrundFarbe.B < 383 ? Teigha.GraphicsSystem.Device.DarkPalette : Teigha.GraphicsSystem.Device.LightPalette);
            }
        }
        #endregion Methoden public static

        private static System.Drawing.Color LeseFarbe(string name)
        {
            System.Drawing.Color farbe = System.Drawing.Color.FromName(name);
            int argb;
            // A name that is not a known colour is read as hexadecimal ARGB, so "ff102030" becomes
            // A=255, R=16, G=32, B=48. This matches the hex names that Color.Name yields for
            // colours without a known name, as written by Auswählen.
            if (!farbe.IsKnownColor && int.TryParse(name, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb))
            {
                farbe = System.Drawing.Color.FromArgb(argb);
            }
            return farbe;
        }
    }
}
