/*
 * Commands that change how the drawing is displayed. RenderModus_ groups nine render-mode
 * subcommands, and each subcommand calls Ansicht.Ansicht.SetzeRenderModus with one fixed mode
 * name, while RenderModus_'s own string overload passes whatever text was entered. Layer_Anzeigen
 * toggles the visibility of a named layer, and FülleMitSchraffur adds a solid hatch to each
 * selected object. Each step that changes state runs between FühreAusBeginn(false) and
 * FühreAusFertig. Exceptions inside that step are caught, a localized message is printed through
 * GibAus and the exception goes to Fehler.Info, so FühreAusFertig still runs.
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
using Sollavex.Gemeinsam.Basis.Konsole;


namespace Sollavex.CAD.EngineDWG.Befehle
{
    /// <summary>
    /// Parent render-mode command: the constructor registers the nine fixed-mode subcommands, and a
    /// typed mode name goes through FühreAus(string) instead.
    /// </summary>
    class RenderModus_ : BefehlCAD
    {
        public RenderModus_()
        {
            RegistriereUnterbefehl(new RenderModus_Drahtmodel());
            RegistriereUnterbefehl(new RenderModus_FlacheSchatten());
            RegistriereUnterbefehl(new RenderModus_FlacheSchattenMitDrahtmodel());
            RegistriereUnterbefehl(new RenderModus_GouraudSchatten());
            RegistriereUnterbefehl(new RenderModus_GouraudSchattenMitDrahtmodel());
            RegistriereUnterbefehl(new RenderModus_Keins());
            RegistriereUnterbefehl(new RenderModus_Optimiert2D());
            RegistriereUnterbefehl(new RenderModus_VersteckteLinien());
            RegistriereUnterbefehl(new RenderModus_ZeichenRahmen());
        }
        /// <summary>
        /// Prompt step only: it prints Meldung and raises IstWarteAufWerteingabe, and unlike the
        /// string overload it calls neither FühreAusBeginn nor FühreAusFertig.
        /// </summary>
        public override void FühreAus()
        {
            IstWarteAufWerteingabe = true;
            GibAus(Meldung);
        }

        public override void FühreAus(string wert)
        {
            FühreAusBeginn(false);
            try
            {
                // The entered text is passed unchecked, so it has to match a name SetzeRenderModus
                // accepts, such as "GouraudSchatten" used by RenderModus_GouraudSchatten; anything
                // it throws ends in the catch below.
                Ansicht.Ansicht.SetzeRenderModus(wert);
            }
            catch (Exception ex)
            {
                GibAus(Lokalisierer.GibSingleton().LokalisiereText(29));
                Fehler.Info(ex, true);
            }
            // Reached on success and on failure alike, because the catch does not rethrow.
            FühreAusFertig();
        }
    }

    /// <summary>
    /// Subcommand (IstHauptbefehl = false) that flips the on/off state of the layer named by the
    /// entered value and leaves its frozen state as it is.
    /// </summary>
    class Layer_Anzeigen : BefehlCAD
    {
        public Layer_Anzeigen()
        {
            IstHauptbefehl = false;
        }
        public override void FühreAus()
        {
            GibAus(Meldung);
            IstWarteAufWerteingabe = true;           
        }

        public override void FühreAus(string wert)
        {
            FühreAusBeginn(false);            
            try
            {
                // If IstVorhanden reports the layer as absent, nothing is changed, nothing is
                // refreshed and no message is printed.
                ObjektID layerObjectID = Layer.GibID(wert);
                if(Layer.IstVorhanden(layerObjectID))
                {
                    bool boolIstAn = Layer.IstAn(layerObjectID);
                    bool boolIstGefroren = Layer.IstGefroren(layerObjectID);                    
                    // The negated on-state is passed with the unchanged frozen state; a layer that
                    // is on (true) is called with false and is hidden, and one that is off is
                    // shown.
                    Layer.ZeigeLayerAn(wert, !boolIstAn, boolIstGefroren);
                    // A layer that was off and is now shown gets the full Aktualisiere(true),
                    // while hiding a layer that was on takes only AktualisiereMinimal.
                    if (!boolIstAn)
                    {
                        Zeichnung.Aktualisiere(true);
                    }
                    else
                    {
                        Zeichnung.AktualisiereMinimal();
                    }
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

    /// <summary>
    /// Fixed-mode subcommand that applies "FlachSchatten" without asking for input; the eight
    /// sibling classes below follow the same pattern, each with its own mode string.
    /// </summary>
    class RenderModus_FlacheSchatten : BefehlCAD
    {
        public RenderModus_FlacheSchatten()
        {
            IstHauptbefehl = false;
        }
        public override void FühreAus()
        {
            FühreAusBeginn(false);           
            try
            {
                Ansicht.Ansicht.SetzeRenderModus("FlachSchatten");
            }
            catch (Exception ex)
            {
                GibAus(Lokalisierer.GibSingleton().LokalisiereText(29));
                Fehler.Info(ex, true);
            }
            FühreAusFertig();
        }
    }

    class RenderModus_FlacheSchattenMitDrahtmodel : BefehlCAD
    {
        public RenderModus_FlacheSchattenMitDrahtmodel()
        {
            IstHauptbefehl = false;
        }
        public override void FühreAus()
        {
            FühreAusBeginn(false);           
            try
            {
                Ansicht.Ansicht.SetzeRenderModus("FlachesAmbiantSchattenMitDrahtmodel");
            }
            catch (Exception ex)
            {
                GibAus(Lokalisierer.GibSingleton().LokalisiereText(29));
                Fehler.Info(ex, true);
            }
            FühreAusFertig();
        }
    }

    class RenderModus_GouraudSchatten : BefehlCAD
    {
        public RenderModus_GouraudSchatten()
        {
            IstHauptbefehl = false;
        }
        public override void FühreAus()
        {
            FühreAusBeginn(false);
            try
            {
                Ansicht.Ansicht.SetzeRenderModus("GouraudSchatten");
            }
            catch (Exception ex)
            {
                GibAus(Lokalisierer.GibSingleton().LokalisiereText(29));
                Fehler.Info(ex, true);
            }
            FühreAusFertig();
        }
    }

    class RenderModus_GouraudSchattenMitDrahtmodel : BefehlCAD
    {
        public RenderModus_GouraudSchattenMitDrahtmodel()
        {
            IstHauptbefehl = false;
        }
        public override void FühreAus()
        {
            FühreAusBeginn(false);
            try
            {
                Ansicht.Ansicht.SetzeRenderModus("GouraudSchattenMitDrahtmodel");
            }
            catch (Exception ex)
            {
                GibAus(Lokalisierer.GibSingleton().LokalisiereText(29));
                Fehler.Info(ex, true);
            }
            FühreAusFertig();
        }
    }

    class RenderModus_Optimiert2D : BefehlCAD
    {
        public RenderModus_Optimiert2D()
        {
            IstHauptbefehl = false;
        }
        public override void FühreAus()
        {
            FühreAusBeginn(false);
            try
            {
                Ansicht.Ansicht.SetzeRenderModus("Optimiert2D");
            }
            catch (Exception ex)
            {
                GibAus(Lokalisierer.GibSingleton().LokalisiereText(29));
                Fehler.Info(ex, true);
            }
            FühreAusFertig();
        }
    }

    class RenderModus_Drahtmodel : BefehlCAD
    {
        public RenderModus_Drahtmodel()
        {
            IstHauptbefehl = false;
        }
        public override void FühreAus()
        {
            FühreAusBeginn(false);
            try
            {
                Ansicht.Ansicht.SetzeRenderModus("2DDrahtmodel");
            }
            catch (Exception ex)
            {
                GibAus(Lokalisierer.GibSingleton().LokalisiereText(29));
                Fehler.Info(ex, true);
            }
            FühreAusFertig();
        }        
    }

    class RenderModus_Keins : BefehlCAD
    {
        public RenderModus_Keins()
        {
            IstHauptbefehl = false;
        }
        public override void FühreAus()
        {
            FühreAusBeginn(false);
            try
            {
                Ansicht.Ansicht.SetzeRenderModus("Keins");
            }
            catch (Exception ex)
            {
                GibAus(Lokalisierer.GibSingleton().LokalisiereText(29));
                Fehler.Info(ex, true);
            }
            FühreAusFertig();
        }
    }

    class RenderModus_VersteckteLinien : BefehlCAD
    {
        public RenderModus_VersteckteLinien()
        {
            IstHauptbefehl = false;
        }
        public override void FühreAus()
        {
            FühreAusBeginn(false);
            try
            {
                Ansicht.Ansicht.SetzeRenderModus("VersteckteLinien");
            }
            catch (Exception ex)
            {
                GibAus(Lokalisierer.GibSingleton().LokalisiereText(29));
                Fehler.Info(ex, true);
            }
            FühreAusFertig();
        }
    }

    class RenderModus_ZeichenRahmen : BefehlCAD
    {
        public RenderModus_ZeichenRahmen()
        {
            IstHauptbefehl = false;
        }
        public override void FühreAus()
        {
            FühreAusBeginn(false);
            try
            {
                Ansicht.Ansicht.SetzeRenderModus("ZeichenRahmen");
            }
            catch (Exception ex)
            {
                GibAus(Lokalisierer.GibSingleton().LokalisiereText(29));
                Fehler.Info(ex, true);
            }
            FühreAusFertig();
        }
    }

    /// <summary>
    /// Inserts one solid hatch per selected object on the current layer, coloured from a value read
    /// through the localizer.
    /// </summary>
    class FülleMitSchraffur : BefehlCAD
    {
        public override void FühreAus()
        {
            FühreAusBeginn(false);
            try
            {
                // Walks the editor's current selection; with nothing selected no hatch is created
                // and only the refresh runs.
                foreach (ObjektID polyObjID in CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.Selektieren.Selektion.Selektierte)
                {                    
                    // Colour and target layer are fetched again for every selected object, so each
                    // hatch takes the current layer at the time it is inserted.
                    Farbe f = Farbe.GibFarbe(Lokalisierer.Wert(2));

                    ObjektID schraffurLayerObjID = Layer.GibAktuellen();

                    // The hatch is bound to polyObjID with the pattern name "SOLID"; since the
                    // catch lies outside the loop, an exception for one object skips all later
                    // ones.
                    Schraffur.FügeEin(polyObjID, schraffurLayerObjID, f, "SOLID");
                }
                // One refresh after all hatches are inserted rather than one per object.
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
