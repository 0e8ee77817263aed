/*
 * Holds a command that deletes one object by handle, plus a set of standalone routines that each
 * exercise one part of the engine: views, layers, block insert, explode and write-out, drawing
 * modes, the grid, Xrecords, linetypes and drawing units. FühreAus wraps its work between
 * FühreAusBeginn and FühreAusFertig and turns any exception into a log entry and a localised
 * failure message. The editor form is fetched from the CADengineService singleton on every access.
 */
using Sollavex.CAD.EngineDWG.Ansicht;
using Sollavex.CAD.EngineDWG.Layerly;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Sollavex.CAD.EngineDWG.Modus;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;
using Sollavex.CAD.EngineDWG.Xrecordly;
using Sollavex.Gemeinsam.Logbuch;
using Sollavex.Gemeinsam.WPF.Sprache;

using System;
using System.Collections.Generic;

namespace Sollavex.CAD.EngineDWG.Befehle
{
    class Test : BefehlCAD
    {
        static CADeditorForm CADeditorForm => CADengineService.GibSingleton().CADeditorForm;
        /// <summary>
        /// True only when the form exists and its IstInitialisiert flag is true.
        /// </summary>
        static bool IstCADeditorInitialisiert() => CADeditorForm != null && CADeditorForm.IstInitialisiert == true;

        public override void FühreAus()
        {
            // The catch below swallows every exception, so FühreAusFertig is reached whether
            // Befehl1 succeeds or fails.
            FühreAusBeginn(false);
            try
            {
                Befehl1();
            }
            catch (System.Exception e)
            {
                Fehler.Info(e, true);
                // The failure text goes through the localiser before it is shown to the user.
                GibAus(Lokalisierer.GibSingleton().LokalisiereText("Befehl fehlgeschlagen."));
            }
            FühreAusFertig();
        }

        public static void ErstelleAnsichtSchnitt()
        {
            Ansicht.Ansicht.SchnittVorn(0.1);
        }

        /// <summary>
        /// Despite its name this delegates to Ansicht.Vorn, not to
        /// Ansichten.ErstelleGeteilteAnsicht.
        /// </summary>
        public static void ErstelleGeteilteAnsicht()
        {
            Ansicht.Ansicht.Vorn();
        }

        public static void GibLayerFilter()
        {
            Layer.GibGruppenFilter("0_Teile_Teil_Flanschplatte");
        }
        
        /// <summary>
        /// Inserts block "Wblock" at (1660, 330, 0) with scale 1 on layer "1_Schweisswerkzeug",
        /// which is created if missing. The colour is taken from the layer, and the drawing is
        /// refreshed afterwards.
        /// </summary>
        public static void FügeWblockEin()
        {
            ObjektID objektLayerId = Layer.GibOderErzeuge("1_Schweisswerkzeug");
            Elemente.Punkt punkt = new Elemente.Punkt(1660, 330, 0);
            Elemente.Punkt skalierung = new Elemente.Punkt(1, 1, 1);
            Elemente.Block.FügeEin("Wblock", punkt, skalierung, "1_Schweisswerkzeug", objektLayerId,
                new Farbe(Farbe.Farbtyp.VonLayer));
            Zeichnung.Aktualisiere(true);
        }

        void Befehl1()
        {
            // Clears the selection, then converts the handle string "270241F8" to an ObjektID and
            // deletes that object.
            CADeditorForm.Selektion.Lösche();
            ObjektID id = new ObjektID();
            ObjektID objektId = (ObjektID)"270241F8";
            Objekt.Lösche(objektId);
        }
        
        public static void SprengeBlock()
        {
            // Only the first reference found is exploded. If the list is null or empty nothing is
            // exploded, but the drawing is still refreshed.
            List<ObjektID> liste = Elemente.Block.GibAlleBlockReferenzenIDs("Wblock");
            if (liste != null && liste.Count > 0)
            {
                Elemente.Block.Sprenge(liste[0]);
            }
            Zeichnung.Aktualisiere(true);
        }

        /// <summary>
        /// Writes the current selection as block "Wblock" to the file "Wblock.dwg", using layer
        /// "Wblock" (created if missing).
        /// </summary>
        public static void SchreibeWblock()
        {
            ObjektID objektLayerId = Layer.GibOderErzeuge("Wblock");
            List<ObjektID> liste = CADengineService.GibSingleton().Selektion.GibAlle();
            Elemente.Block.ErzeugeBlockEintrag_Wblock("Wblock", "Wblock.dwg", liste, objektLayerId);
        }
        
        /// <summary>
        /// Same input as SchreibeWblock, but the block definition is created inside the current
        /// drawing instead of a file.
        /// </summary>
        public static void WandleSelektionInBlock()
        {
            ObjektID objektLayerId = Layer.GibOderErzeuge("Wblock");
            List<ObjektID> liste = CADengineService.GibSingleton().Selektion.GibAlle();
            Elemente.Block.ErzeugeBlockEintrag("Wblock", liste, objektLayerId);
        }


        static void Zeichne()
        {
            CADeditorForm.BearbeitungsModus.AktiviereModus(new Modus.Zeichnen.Bild("..\\Bilder\\Objekt_Bild.png"));
        }

        static void Zeichne1()
        {
            CADeditorForm.BearbeitungsModus.AktiviereModus(new Modus.Zeichnen.Linie());
        }

        static void Gitter()
        {
            Ansicht.Gitter gitter = new Ansicht.Gitter();
            gitter.Aktiviere();
        }

        /// <summary>
        /// Round-trips an ObjektID through its string conversions and reads IstNull, e.g. "0f" to
        /// an ObjektID and back to a string.
        /// </summary>
        void Test_1()
        {
            ObjektID objektIdEin = new ObjektID();
            ObjektID objektId = (ObjektID)"0f";
            String s = (String)objektId;
            Boolean b = objektId.IstNull;
        }

        void Aktiviere_Orbit()
        {
            if (IstCADeditorInitialisiert() == false) return;
            CADeditorForm.BearbeitungsModus.AktiviereModus(ModusTyp.Orbit);
        }

        /// <summary>
        /// The exported and export-current flags of object "9e" are read and then reset to 0 only
        /// if that object has an Xrecord; the surface and drawing Xrecord checks run either way.
        /// </summary>
        void Entferne_Xrecord()
        {
            ObjektID objektId = new ObjektID("9e");
            XrecordMenge zeichnungChain = new XrecordMenge();
            bool b = zeichnungChain.GibtEsXrecordFuerObjekt(objektId);
            if (b == true)
            {
                zeichnungChain.GibExportiert(objektId);
                zeichnungChain.GibExportAktuell(objektId);
                zeichnungChain.GibEigenschaftenAlle(objektId);

                zeichnungChain.SetzeExportiert(objektId, 0);
                zeichnungChain.SetzeExportAktuell(objektId, 0);
            }

            ObjektID objektIdChanfen = new ObjektID("9e");
            XrecordFlaeche fas = new XrecordFlaeche();
            bool d = fas.GibtEsXrecordFuerObjekt(objektIdChanfen);

            XrecordZeichnung xrecordZeichnung = new XrecordZeichnung();
            xrecordZeichnung.IstVorhanden();
        }

        void Erstelle_Polylinie3d()
        {
            // Two points give a straight 3D polyline of length 100 along y = 25, drawn with colour
            // index 220 on the current layer.
            List<Elemente.Punkt> liste = new List<Elemente.Punkt>();
            liste.Add(new Elemente.Punkt(0, 25, 0));
            liste.Add(new Elemente.Punkt(100, 25, 0));
            Farbe farbe = new Farbe(220);
            ObjektID id = Polylinie3d.FügeEin(liste, Layer.GibAktuellen(), farbe);

            // Creates three linetypes, then assigns "Beispiel_2" to the new polyline through a
            // Linie wrapper and reads back all linetype names.
            LinienTyp.Erzeuge("Beispiel_1_1", "", 0.5, 3);
            LinienTyp.Erzeuge("Beispiel_2", "", 0.5, 3);
            LinienTyp.Erzeuge("Beispiel_1_2", "", 100, 3);

            Elemente.Linie linie = new Elemente.Linie(id);
            linie.Linientyp = "Beispiel_2";
            List<String> lies = LinienTyp.GibAlleNamen();
        }

        void EinheitenFestlegen()
        {
            // The current unit values are read first, then the drawing is switched to English
            // units and the database insertion units to inches.
            var s = Zeichnung.Einheit;
            var t = Zeichnung.Einheitstyp;
            Zeichnung.Einheit = Zeichnung.EinheitsWerte.Englisch;
            CADengineService.GibSingleton().DataBase.Insunits = Teigha.DatabaseServices.UnitsValue.Inches;
        }

    }
}
