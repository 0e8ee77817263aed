/*
 * Drawing commands that set IstSelektionBehalten to false and end with
 * FühreAusFertigWarteAufCADeingabe. Bemaßung and Polylinie1 each create a fresh mode object of the
 * same name from Modus.Zeichnen and activate it on the editor. The two polyline point commands
 * activate no mode and only set the flag and wait.
 */
using Sollavex.CAD.EngineDWG.Ansicht;
using Sollavex.CAD.EngineDWG.Auswahl;

using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Sollavex.CAD.EngineDWG.Layerly;

using Sollavex.CAD.EngineDWG.Modus.Zeichnen;

using Sollavex.Gemeinsam.Logbuch;
using Sollavex.Gemeinsam.WPF.Sprache;

namespace Sollavex.CAD.EngineDWG.Befehle
{
    class Bemaßung : BefehlCAD
    {
        public override void FühreAus()
        {
            IstSelektionBehalten = false;
            FühreAusBeginn(false);            
            // A new mode instance is built on every run; the qualified name is required because
            // this command class is also called Bemaßung.
            Modus.Zeichnen.Bemaßung modus = new Modus.Zeichnen.Bemaßung();
            CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AktiviereModus(modus);
            FühreAusFertigWarteAufCADeingabe();
        }
    }

    class Polylinie_Löschen_Punkt: BefehlCAD
    {
        public override void FühreAus()
        {
            IstSelektionBehalten = false;
            FühreAusBeginn(false);            
            FühreAusFertigWarteAufCADeingabe();
        }
    }

    class Polylinie_Einfügen_Punkt : BefehlCAD
    {
        public override void FühreAus()
        {
            IstSelektionBehalten = false;
            FühreAusBeginn(false);
            FühreAusFertigWarteAufCADeingabe();
        }
    }

    class Polylinie1 : BefehlCAD
    {
        public override void FühreAus()
        {
            IstSelektionBehalten = false;
            FühreAusBeginn(false);
            // As with Bemaßung, the qualified name separates the mode class from this command
            // class of the same name, and a new instance is activated on each run.
            Modus.Zeichnen.Polylinie1 modus = new Modus.Zeichnen.Polylinie1();
            CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AktiviereModus(modus);
            FühreAusFertigWarteAufCADeingabe();
        }
    }
}
