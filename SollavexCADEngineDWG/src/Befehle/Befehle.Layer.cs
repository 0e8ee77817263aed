/*
 * Layer commands that act on the editor's selection. Layer_Auswahl_Aus waits for objects to be
 * picked and switches off the layer of each one, and Layer_Ändern_Auswahl_ moves every selected
 * object to the layer named by the entered value.
 */
using System;
using System.Collections.Generic;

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
    class Layer_Auswahl_Aus : BefehlCAD
    {
        public override void FühreAus()
        {
            // Discards any kept selection and asks to be notified through AuswahlGeändertEreignis,
            // then ends the start step waiting for CAD input.
            IstSelektionBehalten = false;
            IstAuswahlGeändertEreignis = true;
            FühreAusBeginn(false);
            FühreAusFertigWarteAufCADeingabe();
        }

        protected override void AuswahlGeändertEreignis(List<Gemeinsam.Basis.Einstellung.Befehl.Elementtyp> elementtypListe)
        {
            var selektion = CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.Selektieren.Selektion;
            List<ObjektID> objektID = selektion.Selektierte;

            // The editor is switched to CADBefehlDauereingabe before any layer is touched.
            CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AktiviereModus(ModusTyp.CADBefehlDauereingabe);
            foreach (var item in objektID)
            {
                // Null IDs are skipped; several picked objects on the same layer lead to repeated
                // SetzeAn(..., false) calls for that layer.
                if (!item.IstNull)
                {                    
                    Layer.SetzeAn(Objekt.GibLayer(item), false);
                }
            }
            // The selection is cleared only after the loop, so the layers of all picked objects
            // are switched off first.
            selektion.Lösche();
            Zeichnung.AktualisiereMinimal();
        }
    }

    class Layer_Ändern_Auswahl_ : BefehlCAD
    {
        public override void FühreAus()
        {
            IstWarteAufWerteingabe = true;
            GibAus(Meldung);
            // Unlike RenderModus_, the prompt step here also calls FühreAusFertig right after
            // raising the input flag.
            FühreAusFertig();
        }

        public override void FühreAus(string layerName)
        {
            FühreAusBeginn(false);
            ObjektID layerObjID = Layer.GibID(layerName);  
            try
            {
                // A null layer ID leaves every object untouched and skips the refresh; otherwise
                // each selected object is moved and one minimal refresh follows.
                if (layerObjID != null)
                {
                    foreach (ObjektID item in CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.Selektieren.Selektion.Selektierte)
                    {                        
                        Objekt.SetzeLayer(item, layerObjID);
                    }
                    Zeichnung.AktualisiereMinimal();
                }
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
