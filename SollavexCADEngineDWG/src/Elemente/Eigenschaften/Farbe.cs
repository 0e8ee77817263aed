using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

// ReSharper disable InconsistentNaming

namespace Sollavex.CAD.EngineDWG.Elemente.Eigenschaften
{
    /// <summary>
    /// Holds a drawing color in one of four kinds; which fields count depends on Typ, and the other
    /// fields keep stale values.
    /// </summary>
    public class Farbe : ICloneable
    {
        #region Variablen
        /// <summary>
        /// Enthaltender Typ der Farbe <see cref="Farbtyp"/>.
        /// </summary>
        private Farbtyp farbtyp;

        private byte index;

        private byte rot;

        private byte grün;

        private byte blau;

        private byte alpha;

        /// <summary>
        /// Liste mit den Standardfarben des System.Drawing.Color
        /// </summary>
        private static readonly IEnumerable<PropertyInfo> SystemColorPropertiesListe = typeof(System.Drawing.Color).GetProperties(BindingFlags.Static | BindingFlags.Public).Where(p => p.PropertyType == typeof(System.Drawing.Color));
        #endregion Variablen

        #region Enums
        public enum Farbtyp
        {
            VonLayer,

            VonBlock,

            Index,

            RGBA
        }
        #endregion Enums

        #region Attribute
        /// <summary>
        /// Farbtyp der Farbe. Kann aus der <see cref="Teigha.Colors.Color"/> kommen.
        /// </summary>
        public Farbtyp Typ
        {
            get
            {
                return this.farbtyp;
            }

            set
            {
                this.farbtyp = value;
            }
        }

        public byte Index
        {
            get
            {
                return this.index;
            }

            set
            {
                // Setting the index switches the kind to Index, so a later Typ assignment must
                // come after this to override it.
                this.Typ = Farbtyp.Index;
                this.index = value;
            }
        }

        public byte R
        {
            get
            {
                return this.rot;
            }

            set
            {
                // Each RGB setter forces the kind to RGBA; object initializers that also set Index
                // leave the kind decided by whichever property is assigned last.
                this.Typ = Farbtyp.RGBA;
                this.rot = value;
            }
        }

        public byte G
        {
            get
            {
                return this.grün;
            }

            set
            {
                this.Typ = Farbtyp.RGBA;
                this.grün = value;
            }
        }

        public byte B
        {
            get
            {
                return this.blau;
            }

            set
            {
                this.Typ = Farbtyp.RGBA;
                this.blau = value;
            }
        }

        public byte A
        {
            get
            {
                return this.alpha;
            }

            set
            {
                // Alpha does not change the kind and is not compared in Equals, so two colors
                // differing only in alpha are equal.
                this.alpha = value;
            }
        }

        public static bool IstPaletteDunkel
        {
            get
            {
                System.Drawing.Color hintergrundFarbe = GibHintergrundFarbe();
                // Dark when the channel sum is below 383, about half of 765; white (765) counts as
                // light, black (0) as dark.
                return hintergrundFarbe.R + hintergrundFarbe.G + hintergrundFarbe.B < 383;
            }
        }
        #endregion Attribute

        #region Konstruktoren
        public Farbe()
        {
            this.R = 0;
            this.G = 0;
            this.B = 0;
            // The RGB setters above switch the kind to RGBA, so the kind must be reset last to end
            // up as VonLayer.
            this.Typ = Farbtyp.VonLayer;
        }

        public Farbe(Farbtyp typ)
        {
            this.R = 0;
            this.G = 0;
            this.B = 0;
            // Set after R, G and B for the same reason: otherwise the kind would always be RGBA.
            this.Typ = typ;
        }
        /// <summary>
        /// Erzeugt eine RGB-Farbe.
        /// </summary>
        /// <param name="r"></param>
        /// <param name="g"></param>
        /// <param name="b"></param>
        public Farbe(byte r, byte g, byte b)
        {
            this.Setze(r, g, b);
        }
        /// <summary>
        /// Erzeugt eine Farbe aus dem ACI Index.
        /// </summary>
        /// <param name="index">ACI Index Farbton, siehe Online Hilfe Autocad Help Search "Color Index".</param>
        public Farbe(byte index)
        {
            this.Setze(index);
        }
        /// <summary>
        /// Erzeugt eine RGB-Farbe aus einer Zeichenkette.
        /// </summary>
        /// <param name="rgb">3 Byte Rot, Grün, Blau separiert durch Komma.</param>
        public Farbe(string rgb)
        {
            this.Setze(rgb);
        }
        #endregion Konstruktoren

        #region Operatoren
        public override bool Equals(object vergleiche)
        {
            // Reference equality first; only for different instances are kind and values compared.
            bool istGleich = base.Equals(vergleiche);

            if (!istGleich)
            {
                // A safe cast: an object of another type yields null and so false.
                Farbe vergleichsFarbe = vergleiche as Farbe;

                if (vergleichsFarbe != null && vergleichsFarbe.Typ == this.Typ)
                {
                    switch (this.Typ)
                    {
                        case Farbtyp.VonLayer:
                            // All by-layer colors are equal regardless of stored RGB or index
                            // values.
                            istGleich = true;
                            break;

                        case Farbtyp.VonBlock:
                            istGleich = true;
                            break;

                        case Farbtyp.Index:
                            istGleich = this.Index == vergleichsFarbe.Index;
                            break;

                        case Farbtyp.RGBA:
                            // Alpha is left out of the comparison.
                            istGleich = this.R == vergleichsFarbe.R && this.G == vergleichsFarbe.G && this.B == vergleichsFarbe.B;
                            break;

                        default:
                            Sollavex.Gemeinsam.Logbuch.Fehler.Info("Beim abfragen des Farbtyps ist ein unbekannter Typ rein gekommen.");
                            break;
                    }
                }
            }

            return istGleich;
        }

        public override int GetHashCode()
        {
            // The hash is by reference while Equals compares values, so equal colors may hash
            // differently in dictionaries and sets.
            return base.GetHashCode();
        }

        public static bool operator ==(Farbe vergleiche, Farbe mit)
        {
            if ((object)vergleiche == null)
            {
                // A null left operand equals only a null right operand.
                return (object)mit == null;
            }

            return vergleiche.Equals(mit);
        }

        public static bool operator !=(Farbe vergleiche, Farbe mit)
        {
            if ((object)vergleiche == null)
            {
                return (object)mit != null;
            }

            return !vergleiche.Equals(mit);
        }
        #endregion Operatoren

        #region Methoden

        public object Clone()
        {
            // Typ is assigned last so the setters of R, G, B and Index do not override it. Alpha
            // is copied as well.
            return new Farbe()
            {
                R = this.R,
                G = this.G,
                B = this.B,
                Index = this.Index,
                A = this.A,
                Typ = this.Typ
            };
        }
        /// <summary>
        /// Erzeugt die <see cref="Farbe"/> aus der Teigha.Colors.Color.
        /// Die Farb Methode <see cref="Teigha.Colors.Color.ColorMethod"/> bestimmt
        /// den Farbtyp <see cref="Farbtyp"/> in <see cref="Farbe"/>.
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        internal static Farbe Gib(Teigha.Colors.Color color)
        {
            // Stays null when no color is passed, after the null is logged.
            Farbe rückgabe = null;

            if (color != null)
            {
                rückgabe = new Farbe()
                {
                    Index = (byte)color.ColorIndex,
                    R = color.Red,
                    G = color.Green,
                    B = color.Blue
                };

                // Kind is set after the values, because the Index and RGB setters in the
                // initializer would otherwise leave it as RGBA.
                switch (color.ColorMethod)
                {
                    case Teigha.Colors.ColorMethod.ByLayer:
                        rückgabe.Typ = Farbtyp.VonLayer;
                        break;
                    case Teigha.Colors.ColorMethod.ByBlock:
                        rückgabe.Typ = Farbtyp.VonBlock;
                        break;
                    case Teigha.Colors.ColorMethod.ByAci:
                        rückgabe.Typ = Farbtyp.Index;
                        break;
                    case Teigha.Colors.ColorMethod.ByColor:
                        rückgabe.Typ = Farbtyp.RGBA;
                        break;
                    default:
                        Sollavex.Gemeinsam.Logbuch.Fehler.Info("Farbmethode unbekannt. nicht behandelt: " + color.ColorMethod);
                        break;
                }
            }
            else
            {
                Sollavex.Gemeinsam.Logbuch.Fehler.Info("Übergebene Farbe ist null.");
            }

            return rückgabe;
        }
        /// <summary>
        /// Gibt eine Mediacolor aus System.Drawing zurück.
        /// </summary>
        /// <param name="drawingColor"></param>
        /// <returns></returns>
        internal static System.Windows.Media.Color Gib(System.Drawing.Color drawingColor)
        {
            return System.Windows.Media.Color.FromArgb(drawingColor.A, drawingColor.R, drawingColor.G, drawingColor.B);
        }
        /// <summary>
        /// Rückgabe der Farbe in einer <see cref="System.Windows.Media.Color"/> Struktur.
        /// </summary>
        /// <returns></returns>
        public System.Windows.Media.Color GibMediaColor()
        {
            Teigha.Colors.Color color = this.GibColor(this.Typ);
            // Alpha comes from the library color value; the stored alpha field is not used here.
            System.Drawing.Color drawingColor = color.ColorValue;

            return new System.Windows.Media.Color()
            {
                R = color.Red,
                G = color.Green,
                B = color.Blue,
                A = drawingColor.A
            };
        }
        /// <summary>
        /// Erstellt die Teigha.Colors.Color Struktur.
        /// </summary>
        /// <param name="typ"></param>
        /// <returns></returns>
        internal Teigha.Colors.Color GibColor(Farbtyp typ)
        {
            Teigha.Colors.Color rückgabe;

            switch (typ)
            {
                case Farbtyp.VonLayer:
                    // By layer uses index 256, by block index 0.
                    rückgabe = Teigha.Colors.Color.FromColorIndex(Teigha.Colors.ColorMethod.ByLayer, 256);
                    break;

                case Farbtyp.VonBlock:
                    rückgabe = Teigha.Colors.Color.FromColorIndex(Teigha.Colors.ColorMethod.ByBlock, 0);
                    break;

                case Farbtyp.Index:
                    rückgabe = Teigha.Colors.Color.FromColorIndex(Teigha.Colors.ColorMethod.ByAci, Index);
                    break;

                case Farbtyp.RGBA:
                    rückgabe = Teigha.Colors.Color.FromRgb(this.R, this.G, this.B);
                    break;

                default:
                    // Unknown kinds fall back to by layer, so the caller always gets a color.
                    rückgabe = Teigha.Colors.Color.FromColorIndex(Teigha.Colors.ColorMethod.ByLayer, 256);
                    Sollavex.Gemeinsam.Logbuch.Fehler.Info("Farbmethode unbekannt. nicht behandelt: " + this.Typ);
                    break;
            }
            return rückgabe;
        }
        internal Teigha.Colors.Color GibColor()
        {
            return this.GibColor(this.Typ);
        }

        /// <summary>
        /// Nimmt die Farbbeschreibung davon und konvertiert sie in die Farbe.
        /// </summary>
        /// <param name="farbtypUndFarbe"></param>
        /// <returns></returns>
        public static Farbe GibFarbe(string farbtypUndFarbe)
        {
            Farbe farbe = new Farbe();

            try
            {
                if (!string.IsNullOrEmpty(farbtypUndFarbe))
                {
                    // 4 Typen (VonLayer, VonBlock, Index, RGBA).
                    farbtypUndFarbe = farbtypUndFarbe.Trim();

                    // Exact, case-sensitive match after trimming.
                    if (farbtypUndFarbe == "VonLayer")
                    {
                        farbe.Typ = Farbtyp.VonLayer;
                    }
                    else
                    {
                        if (farbtypUndFarbe == "VonBlock")
                        {
                            farbe.Typ = Farbtyp.VonBlock;
                        }
                        else
                        {
                            // Ist es ein Indexwert? Oder RGB. Ohne Komma und mit höchstens 3 Zeichen ist es der Index.
                            if (!farbtypUndFarbe.Contains(",") && farbtypUndFarbe.Length <= 3)
                            {
                                byte index = byte.Parse(farbtypUndFarbe);
                                farbe.Typ = Farbtyp.Index;
                                farbe.Index = index;
                            }
                            else
                            {
                                string[] teile = farbtypUndFarbe.Split(',');

                                farbe.Typ = Farbtyp.RGBA;

                                // With fewer than three parts the color stays RGBA black; a fourth
                                // part sets alpha, e.g. "255,0,0,128".
                                if (teile.Length >= 3)
                                {
                                    farbe.R = byte.Parse(teile[0]);
                                    farbe.G = byte.Parse(teile[1]);
                                    farbe.B = byte.Parse(teile[2]);
                                }

                                if (teile.Length > 3)
                                {
                                    farbe.A = byte.Parse(teile[3]);
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception e)
            {
                Sollavex.Gemeinsam.Logbuch.Fehler.Info("Die übergegebene Farbe konnte nicht konvertiert werden: " + farbtypUndFarbe, e, true);
                // Logged and rethrown, so invalid text never yields a default color.
                throw;
            }

            return farbe;
        }
        /// <summary>
        /// Gibt den Namen des ersten gefundenen übereinstimmenden Namen
        /// des System.Drawing.Color Typen zurück. Gibt es keine genaue Übereinstimmung,
        /// wird der Name der Farbe mit dem kleinsten RGB-Abstand geliefert.
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static string GibFarbName(System.Drawing.Color color)
        {
            int kleinsteSumme = int.MaxValue;

            // Only returned when the list of named colors is empty.
            string kleinsteSummeFarbeName = System.Drawing.Color.Black.Name;

            foreach (PropertyInfo systemColorProperty in SystemColorPropertiesListe)
            {
                // Static properties, hence null as the target.
                System.Drawing.Color currColor = (System.Drawing.Color)systemColorProperty.GetValue(null, null);

                // Exact RGB match returns at once; the first match in property order wins.
                if (currColor.R == color.R && currColor.G == color.G && currColor.B == color.B)
                {
                    // Genaue Farbe gefunden. (Bsp.: Black)
                    return currColor.Name;
                }

                // Berechne die Summe aus dem Abstand der Farben für RGB.
                int summe =  Math.Abs(currColor.R - color.R) + Math.Abs(currColor.G - color.G) + Math.Abs(currColor.B - color.B);

                // Strictly smaller, so on equal distances the first color found is kept.
                if (summe < kleinsteSumme)
                {
                    // Speichere den bisher kleinsten Abstand.
                    kleinsteSumme = summe;
                    kleinsteSummeFarbeName = currColor.Name;
                }
            }

            return kleinsteSummeFarbeName;
        }
        /// <summary>
        /// Gibt die Farbe des Hintergrundes aus dem HelperDevice.
        /// </summary>
        /// <returns></returns>
        public static System.Drawing.Color GibHintergrundFarbe()
        {
            return ((Teigha.GraphicsSystem.Device)CADengineService.GibSingleton().HelperDevice).BackgroundColor;
        }

        public static System.Drawing.Color[] GibPalette()
        {
            System.Drawing.Color backgroundColor = Farbe.GibHintergrundFarbe();
            // Same 383 threshold as IstPaletteDunkel.
            System.Drawing.Color[] palletColors = backgroundColor.R + backgroundColor.G + backgroundColor.B < 383 ? Teigha.GraphicsSystem.Device.DarkPalette : Teigha.GraphicsSystem.Device.LightPalette;

            for (int i = 0; i < palletColors.Length; i++)
            {
                // Writes into the array obtained from the library; the copy forces every entry to
                // be fully opaque.
                palletColors[i] = System.Drawing.Color.FromArgb(0xff, palletColors[i].R, palletColors[i].G, palletColors[i].B);
            }

            return palletColors;
        }
        /// <summary>
        /// Erzeugt die Transparenz Struktur.
        /// </summary>
        /// <returns></returns>
        internal Teigha.Colors.Transparency GibTransparenz()
        {
            Teigha.Colors.Transparency rückgabe;

            switch (this.Typ)
            {
                case Farbtyp.VonLayer:
                    rückgabe = new Teigha.Colors.Transparency(Teigha.Colors.TransparencyMethod.ByLayer);
                    break;

                case Farbtyp.VonBlock:
                    rückgabe = new Teigha.Colors.Transparency(Teigha.Colors.TransparencyMethod.ByBlock);
                    break;

                case Farbtyp.Index:
                    rückgabe = new Teigha.Colors.Transparency(Teigha.Colors.TransparencyMethod.ByLayer);
                    Sollavex.Gemeinsam.Logbuch.Fehler.Info("Farbmethode unbekannt. nicht behandelt: " + this.Typ);
                    break;

                case Farbtyp.RGBA:
                    // Only RGBA colors carry their own alpha; index colors fall back to by layer.
                    rückgabe = new Teigha.Colors.Transparency(this.A);
                    break;

                default:
                    rückgabe = new Teigha.Colors.Transparency(Teigha.Colors.TransparencyMethod.ByLayer);
                    Sollavex.Gemeinsam.Logbuch.Fehler.Info("Farbmethode unbekannt. nicht behandelt: " + this.Typ);
                    break;
            }

            return rückgabe;
        }
        /// <summary>
        /// Gibt die umgekehrte Farbe zur Hintergrundfarbe in System.Drawing.Color zurück
        /// Heißt bei weißem Hintergrund wird schwarze Farbe ausgegeben.
        /// </summary>
        /// <returns></returns>
        public static System.Drawing.Color GibVordergrundFarbe()
        {
            // White on a dark background, black on a light one.
            if (IstPaletteDunkel)
            {
                return System.Drawing.Color.White;
            }
            else
            {
                return System.Drawing.Color.Black;
            }
        }
        /// <summary>
        /// Übermittelt eine Farbkombination von RGB.
        /// </summary>
        /// <param name="r"></param>
        /// <param name="g"></param>
        /// <param name="b"></param>
        public void Setze(byte r, byte g, byte b)
        {
            this.R = r;
            this.G = g;
            this.B = b;
            this.Typ = Farbtyp.RGBA;
        }
        /// <summary>
        /// Setzt den ACI Farbton.
        /// </summary>
        /// <param name="index">Siehe Autocad Online-Hilfe zum Suchbegriff "Color Index".</param>
        public void Setze(byte index)
        {
            Index = index;
            this.Typ = Farbtyp.Index;
        }
        /// <summary>
        /// Zerlegt die durch Komma separierte Zeichenkette in Rot, Grün und Blau.
        /// </summary>
        /// <param name="rgb"></param>
        public void Setze(string rgb)
        {
            this.Typ = Farbtyp.RGBA;

            if (string.IsNullOrEmpty(rgb))
            {
                // Empty text gives medium gray.
                rgb = "128,128,128";
            }

            // Hat den System.Drawing ColorName Type am Anfang?
            if (rgb.StartsWith("Color ["))
            {
                // Strips "Color [", the trailing "]", the alpha part and the channel names from a
                // text like "Color [A=255, R=1, G=2, B=3]", leaving the three RGB values.
                rgb = rgb.Substring(7).TrimEnd(']');
                rgb = string.Join(",", rgb.Split(',').Where(teil => !teil.Trim().StartsWith("A=")).Select(teil => teil.Substring(teil.IndexOf('=') + 1)));
            }

            string[] rgbListe = rgb.Split(',');

            // Only exactly three parts are read; any other count leaves the color RGBA with its
            // previous values.
            if (rgbListe.Length == 3)
            {
                // Reihenfolge ist Rot, Grün und Blau wird hier erwartet.
                this.R = System.Convert.ToByte(rgbListe[0]);
                this.G = System.Convert.ToByte(rgbListe[1]);
                this.B = System.Convert.ToByte(rgbListe[2]);
            }
        }
        #endregion Methoden
    }
}
