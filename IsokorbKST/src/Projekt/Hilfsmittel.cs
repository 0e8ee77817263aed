/*
 * Names the program's settings file, below the shared documents folder.
 */
namespace IsokorbKST.Projekt
{
    internal static class Hilfsmittel
    {
        public const string Dateiname = @"\IsokorbKST\Programm.xml";
    }
}
