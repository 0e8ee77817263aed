/*
 * Line-weight commands. LinienstärkeAnzeigen flips whether line weights are displayed and reports
 * that flag through Status. Linienstärke_Ändern_Auswahl_ parses the entered text as a Teigha
 * LineWeight and assigns it to every selected object.
 */
using System;

using Sollavex.CAD.EngineDWG.Ansicht;
using Sollavex.CAD.EngineDWG.Auswahl;

using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Sollavex.CAD.EngineDWG.Layerly;

using Sollavex.CAD.EngineDWG.Modus;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;

using Teigha.DatabaseServices;

using Sollavex.Gemeinsam.Logbuch;
using Sollavex.Gemeinsam.WPF.Sprache;

namespace Sollavex.CAD.EngineDWG.Befehle
{
    class LinienstärkeAnzeigen : BefehlCAD
    {
        public override void FühreAus()
        {
            GibAus(Meldung);
            IstWarteAufWerteingabe = false;
            // Each run inverts the flag, so true becomes false and false becomes true, with no
            // input needed.
            Zeichnung.IstLinienStärkeAngezeigt = !Zeichnung.IstLinienStärkeAngezeigt;            
            FühreAusFertig();
        }

        /// <summary>
        /// Returns the display flag as left by the most recent toggle.
        /// </summary>
        public override bool Status()
        {
            return Zeichnung.IstLinienStärkeAngezeigt;
        }
    }

    class Linienstärke_Ändern_Auswahl_ : BefehlCAD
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
            LineWeight lineWeight;
            // Enum.TryParse matches member names case-sensitively and also accepts numeric text
            // such as "50"; on failure ok is false and lineWeight holds the default value.
            bool ok = System.Enum.TryParse<LineWeight>(wert, out lineWeight);
            try
            {
                foreach (ObjektID item in CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.Selektieren.Selektion.Selektierte)
                {
                    // When ok is false the loop changes no object, yet the minimal refresh below
                    // still runs.
                    if (ok)
                    {
                        Objekt.SetzeLinienstärke(item, lineWeight);
                    }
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
