using System;

namespace Sollavex.Gemeinsam.Basis.Allgemein
{
    /// <summary>
    /// Das Betriebssystem und das .NET-Framework, unter denen das Programm läuft.
    /// </summary>
    public static class Betriebssystem
    {
        public static string Name => Environment.OSVersion.VersionString;

        public static int MajorVersion => Environment.OSVersion.Version.Major;

        public static int MinorVersion => Environment.OSVersion.Version.Minor;

        public static int Bits => Environment.Is64BitOperatingSystem ? 64 : 32;

        public static double NetFrameworkVersion => Environment.Version.Major + Environment.Version.Minor / 10.0;
    }
}
