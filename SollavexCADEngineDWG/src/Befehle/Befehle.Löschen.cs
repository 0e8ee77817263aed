/*
 * Three input-free commands, each wrapping a single call on the editor's Selektieren object
 * (ElementeLösche, ElementeFügeEin, ElementeKopiere) between FühreAusBeginn(false) and
 * FühreAusFertig. They act on whatever that selection object holds when the command runs.
 */
using Sollavex.CAD.EngineDWG.Ansicht;
using Sollavex.CAD.EngineDWG.Auswahl;

using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Sollavex.CAD.EngineDWG.Layerly;

using Sollavex.CAD.EngineDWG.Modus;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;

using Sollavex.Gemeinsam.Logbuch;

using Sollavex.Gemeinsam.WPF.Sprache;

namespace Sollavex.CAD.EngineDWG.Befehle
{
    class Löschen : BefehlCAD
    {
        public override void FühreAus()
        {
            FühreAusBeginn(false);            
            CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.Selektieren.ElementeLösche();
            FühreAusFertig();
        }
    }

    class Einfügen : BefehlCAD
    {
        public override void FühreAus()
        {
            FühreAusBeginn(false);            
            CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.Selektieren.ElementeFügeEin();
            FühreAusFertig();
        }
    }

    class Kopieren : BefehlCAD
    {
        public override void FühreAus()
        {
            FühreAusBeginn(false);            
            CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.Selektieren.ElementeKopiere();
            FühreAusFertig();
        }
    }
}
