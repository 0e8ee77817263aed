/*
 * Sets the line type of every selected object. The prompt step prints Meldung and raises
 * IstWarteAufWerteingabe, and the string overload passes the entered text unchanged to
 * Objekt.SetzeLinientyp for each selected object, then runs one minimal refresh.
 */
using System;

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
    class Linientyp_Ändern_Auswahl_ : BefehlCAD
    {
        public override void FühreAus()
        {
            IstWarteAufWerteingabe = true;
            GibAus(Meldung);
            FühreAusFertig();
        }

        public override void FühreAus(string wert)
        {
            FühreAusBeginn(false);            
            try
            {
                foreach (ObjektID item in CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.Selektieren.Selektion.Selektierte)
                {                                            
                    // The name is not checked here; how an unknown line type is handled is left to
                    // SetzeLinientyp, and an exception from it stops the loop and is reported by
                    // the catch below.
                    Objekt.SetzeLinientyp(item, wert);
                }
                Zeichnung.AktualisiereMinimal();
            }
            catch (Exception ex)
            {
                GibAus(Lokalisierer.GibSingleton().LokalisiereText(29));
                Fehler.Info(ex, true);
            }
            FühreAusFertig();
        }
    }
}
