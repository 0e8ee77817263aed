// Stand-in for Teigha.Runtime and Teigha.Colors of the Teigha CAD library (not served): errors,
// services and colours as the project calls them.
using System;

namespace Teigha.Runtime
{
    public enum FileShareMode { DenyReadWrite, DenyWrite, DenyRead, DenyNo }

    public enum FileCreationDisposition { CreateNew = 1, CreateAlways, OpenExisting, OpenAlways, TruncateExisting }

    /// <summary>Ein Dateistrom der Bibliothek, hier über System.IO.FileStream.</summary>
    public class FileStreamBuf : IDisposable
    {
        public FileStreamBuf(string datei) : this(datei, true, FileShareMode.DenyWrite, FileCreationDisposition.OpenExisting) { }
        public FileStreamBuf(string datei, bool lesen, FileShareMode teilen, FileCreationDisposition anlegen)
        {
            Stream = new System.IO.FileStream(datei, (System.IO.FileMode)anlegen, lesen ? System.IO.FileAccess.Read : System.IO.FileAccess.ReadWrite,
                teilen == FileShareMode.DenyNo ? System.IO.FileShare.ReadWrite : teilen == FileShareMode.DenyWrite ? System.IO.FileShare.Read : System.IO.FileShare.None);
        }
        public System.IO.FileStream Stream { get; }
        public void Dispose() => Stream.Dispose();
    }

    public enum ErrorStatus
    {
        OK, NotApplicable, InvalidInput, InvalidKey, InvalidOpenState, InvalidResBuf, KeyAlreadyExists, KeyNotFound,
        NilExtensionDictionary, NotOpenedForRead, WasOpenForRead, WasOpenForWrite, WrongObjectType, UnknownFileType,
        FileSharingViolation, DuplicateRecordName, DatabaseObjectsOpen, CyclicalReference, IllegalProxyEntity, WasErased,
        NotImplementedYet
    }

    public class Exception : System.Exception
    {
        public Exception(ErrorStatus status) : base(status.ToString()) { ErrorStatus = status; }
        public Exception(ErrorStatus status, string text) : base(text) { ErrorStatus = status; }
        public ErrorStatus ErrorStatus { get; }
    }

    /// <summary>Start und Ende der Bibliothek; der Stand-in braucht dafür nichts zu tun.</summary>
    public class Services : IDisposable
    {
        /// <summary>Die Freischaltung der Bibliothek: der Stand-in nimmt keinen Schlüssel an.</summary>
        public static void odActivate(string benutzer, string schlüssel) => throw new Exception(ErrorStatus.NotApplicable, "Freischaltung abgelehnt");
        public void Dispose() { }
    }

    public static class DynamicLinker
    {
        /// <summary>
        /// Returns null without loading anything, whereas the library loads the named module and
        /// returns it.
        /// </summary>
        public static object LoadModule(string name, bool silent, bool permanent) => null;
        public static object LoadApp(string name, bool silent, bool permanent) => null;
    }

    public abstract class DisposableWrapper : IDisposable
    {
        public bool IsDisposed { get; private set; }
        public virtual void Dispose() { IsDisposed = true; }
    }

    public abstract class RXObject : DisposableWrapper
    {
        public static RXClass GetClass(Type type) => new RXClass(type);
    }

    public class RXClass
    {
        public RXClass(Type type) { Type = type; }
        public Type Type { get; }
        public string Name => Type.Name;
        /// <summary>
        /// Built from the upper-cased type name, whereas the library reports the DXF name
        /// registered for the class, which is not always that name.
        /// </summary>
        public string DxfName => Type.Name.ToUpperInvariant();
        public bool IsDerivedFrom(RXClass other) => other.Type.IsAssignableFrom(Type);
    }

}

namespace Teigha.Colors
{
    public enum ColorMethod { ByLayer = 192, ByBlock = 193, ByColor = 194, ByAci = 195, None = 200 }

    public enum TransparencyMethod { ByLayer, ByBlock, ByAlpha }

    public class Color
    {
        private static readonly System.Drawing.Color[] Aci =
        {
            System.Drawing.Color.Black, System.Drawing.Color.Red, System.Drawing.Color.Yellow, System.Drawing.Color.Lime,
            System.Drawing.Color.Cyan, System.Drawing.Color.Blue, System.Drawing.Color.Magenta, System.Drawing.Color.White,
            System.Drawing.Color.Gray, System.Drawing.Color.LightGray
        };

        private Color(ColorMethod methode, short index, byte r, byte g, byte b)
        {
            ColorMethod = methode; ColorIndex = index; Red = r; Green = g; Blue = b;
        }

        public ColorMethod ColorMethod { get; }
        public short ColorIndex { get; }
        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
        public bool IsByLayer => ColorMethod == ColorMethod.ByLayer;
        public bool IsByBlock => ColorMethod == ColorMethod.ByBlock;
        public bool IsByAci => ColorMethod == ColorMethod.ByAci;
        public bool IsByColor => ColorMethod == ColorMethod.ByColor;
        public EntityColor EntityColor => new EntityColor(ColorMethod, ColorIndex, Red, Green, Blue);

        /// <summary>Die darstellbare Farbe; Index-Farben über 9 werden grau gezeigt.</summary>
        public System.Drawing.Color ColorValue => ColorMethod == ColorMethod.ByColor ? System.Drawing.Color.FromArgb(Red, Green, Blue)
            : ColorIndex >= 0 && ColorIndex < Aci.Length ? Aci[ColorIndex] : System.Drawing.Color.Gray;

        public static Color FromColorIndex(ColorMethod methode, short index) => new Color(methode, index, 0, 0, 0);
        public static Color FromRgb(byte r, byte g, byte b) => new Color(ColorMethod.ByColor, -1, r, g, b);
        public static Color FromColor(System.Drawing.Color c) => FromRgb(c.R, c.G, c.B);
        public static Color FromEntityColor(EntityColor e) => new Color(e.ColorMethod, e.ColorIndex, e.Red, e.Green, e.Blue);
        /// <summary>
        /// The colour-book name is ignored and the colour name is read as a System.Drawing name; an
        /// unknown name gives RGB 0,0,0. The library looks the name up in the given colour book.
        /// </summary>
        public static Color FromNames(string farbe, string buch) => FromColor(System.Drawing.Color.FromName(farbe));

        public override bool Equals(object o) => o is Color c && c.ColorMethod == ColorMethod && c.ColorIndex == ColorIndex && c.Red == Red && c.Green == Green && c.Blue == Blue;
        public override int GetHashCode() => (int)ColorMethod ^ ColorIndex ^ (Red << 16 | Green << 8 | Blue);
        public override string ToString() => IsByColor ? $"{Red},{Green},{Blue}" : ColorMethod == ColorMethod.ByAci ? ColorIndex.ToString() : ColorMethod.ToString();
    }

    public struct EntityColor
    {
        public EntityColor(ColorMethod methode, short index, byte r, byte g, byte b) { ColorMethod = methode; ColorIndex = index; Red = r; Green = g; Blue = b; }
        public EntityColor(ColorMethod methode, short index) : this(methode, index, 0, 0, 0) { }
        public EntityColor(byte r, byte g, byte b) : this(ColorMethod.ByColor, -1, r, g, b) { }
        public ColorMethod ColorMethod { get; }
        public short ColorIndex { get; }
        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
        public bool IsByLayer => ColorMethod == ColorMethod.ByLayer;
        public bool IsByBlock => ColorMethod == ColorMethod.ByBlock;
        public int TrueColor => Red << 16 | Green << 8 | Blue;
        /// <summary>
        /// Reads the ten-entry table behind ColorValue, so most indexes give the RGB of gray; the
        /// library uses the full 256-entry index palette.
        /// </summary>
        public static int LookUpRgb(byte index) => Color.FromColorIndex(ColorMethod.ByAci, index).ColorValue.ToArgb() & 0xFFFFFF;
    }

    public struct Transparency
    {
        public Transparency(byte alpha) { Alpha = alpha; TransparencyMethod = TransparencyMethod.ByAlpha; }
        public Transparency(TransparencyMethod methode) { Alpha = 255; TransparencyMethod = methode; }
        public byte Alpha { get; }
        public TransparencyMethod TransparencyMethod { get; }
        public bool IsByAlpha => TransparencyMethod == TransparencyMethod.ByAlpha;
        public bool IsByLayer => TransparencyMethod == TransparencyMethod.ByLayer;
    }
}
