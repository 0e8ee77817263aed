/*
 * Builds a sample drawing through the Sollavex CAD engine's static API and then erases it. Start
 * runs the drawing steps in a fixed order: lines, circle, point, rectangle, ellipse, arc, texts,
 * dimensions, hatch, property reads, layer, line weight, line types, draw order, block, zoom and
 * units. Most steps pass the layer ID and color fields set in the constructor. The polyline ID
 * from the rectangle step is handed to the property reader. The object-event handlers are attached
 * only after all drawing steps, just before the drawing is cleared, and Dispose detaches them
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sollavex.CAD.EngineDWG;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Sollavex.CAD.EngineDWG.Layerly;
using System.IO;
using Sollavex.CAD.EngineDWG.Ansicht;
using Sollavex.CAD.EngineDWG.Ereignis;

namespace Sollavex.Test.CAD.EngineDWG.InAndockfensterViaAPIsteuern
{
    /// <summary>
    /// Holds one ObjektEreignisse instance from construction to Dispose, so the handlers are
    /// attached to and detached from the same object.
    /// </summary>
    public class CADsteuernBeispiel : IDisposable
    {
        //Diese Variablen werden außerhalb 'Start()' verwendet, also sind sie Felder dieser Klasse.
        private readonly ObjektID aktLayerID;
        /// <summary>
        /// Created once and reused by nearly every insert call, so all such elements share one
        /// color.
        /// </summary>
        private readonly Farbe linienFarbe;
        /// <summary>
        /// Created in the constructor but not subscribed until MeldeEreignisseAn runs.
        /// </summary>
        private ObjektEreignisse objEreignisse;

        //Konstruktor
        public CADsteuernBeispiel()
        {
            //Aktuellen Layer speichern

            aktLayerID = Layer.GibAktuellen();

            //Die Farbe der Linien, die wir bei Liniendefinitionen benötigen:

            linienFarbe = new Farbe(Farbe.Farbtyp.DeckDieNull);

            //Das 'ObjektEreignisse'-Object, das die CAD-Events bereistellt, benötigen wir später.
            //Ein event ist Nachricht die eine Programmkomponente abgibt, wenn etwas eintritt, z.B. das Löschen eines Objektes.
            //Das 'ObjektEreignisse'-Object ist die Klasse, die mehrere solcher Events zusammenfasst:

            objEreignisse = new ObjektEreignisse();
        }

        //Der Zeichenableufer

        public void Start()
        {
            // The steps run in sequence and none is skipped; the event handlers are attached only
            // after all drawing steps, so these inserts happen before any handler is subscribed.
            LinieZeichnen();
            EinKreis();
            EinPunkt();
            ObjektID polylinieID;
            // The rectangle's polyline ID comes back through the out parameter and is read again
            // in EigenschaftenLesen below.
            SchraffiertesRechteck(out polylinieID);
            EllipseZeichnen();
            BogenZeichnen();
            Texte();
            BemaßungZeichnen();
            AnzeigeVonSchraffur();
            EigenschaftenLesen(polylinieID);
            AktLayer();
            LinienStärkeSetzen();
            LinienTypZuweisen();
            LinienTypErzeugen();
            SortierungSetzen();
            BlockEinfügen();
            BlockVerschieben();
            AllesZoomen();
            EinheitenSetzen();

            // Subscribes right before the clear, so the following deletion of all elements happens
            // while the handlers are attached.
            MeldeEreignisseAn();

            LöschDemZeichnungsInhalt();
        }

        public void Dispose()
        {
            // Detaches the handlers that MeldeEreignisseAn attached to the same objEreignisse
            // instance.
            MeldeEreignisseAb();
        }

        //Die einzelnen Figuren.

        private void LinieZeichnen()
        {
            Punkt anfangsPunkt = new Punkt(0, 0, 0);
            Punkt endPunkt = new Punkt(100, 0, 0);
            // A 100-unit horizontal line along the X axis from the origin.
            Linie.FügeEin(anfangsPunkt, endPunkt, aktLayerID, linienFarbe);
        }

        private void EinKreis()
        {
            Punkt mittePunkt = new Punkt(50, 50, 0);
            double radius = 20;
            ObjektID kreisID = Kreis.FügeEin(mittePunkt, radius, aktLayerID, linienFarbe);
            //Verschiebt den Kreis nun, nachdem er angelegt wurde noch um 10 Einheiten in Y-Richtung:

            Punkt verschiebe = new Punkt(50, 60, 0);
            // The point passed equals the old center (50,50) plus 10 in Y, giving (50,60).
            Kreis.Verschiebe(kreisID, verschiebe);
        }

        private void EinPunkt()
        {
            // Placed at (50,60), the same position as the moved circle's center.
            Punkt.FügeEin(new Punkt(50, 60, 0), aktLayerID, linienFarbe);
        }

        private void SchraffiertesRechteck(out ObjektID polylinieID)
        {
            //Ein Rechteck als 4-eckige Polylinie:

            List<Punkt> punkte = new List<Punkt>();
            // Corners span X 0..100 and Y 30..90, a 100 by 60 rectangle.
            punkte.Add(new Punkt(0, 30, 0));
            punkte.Add(new Punkt(100, 30, 0));
            punkte.Add(new Punkt(100, 90, 0));
            punkte.Add(new Punkt(0, 90, 0));

            // Repeating the first corner closes the outline, so the list holds five points for
            // four edges.
            punkte.Add(new Punkt(0, 30, 0));

            //Diese Methode erzeugt eine Polylinie...
            polylinieID = Polylinie.FügeEin(punkte, aktLayerID, linienFarbe);

            //...und die GibPunkte-Methode liefert ihre Punkte wieder:
            punkte = Polylinie.GibPunkte(polylinieID);
            // The points are read back from the created polyline rather than taken from the local
            // list, which is reassigned above.
            foreach (Punkt cp in punkte)
            {
            }
        }

        private void EllipseZeichnen()
        {
            //Diese Collection enthält 3 Punkte.

            List<Punkt> punkte = new List<Punkt>(){  new Punkt(50, 60, 0),
                                                     new Punkt(90, 60, 0),
                                                     new Punkt(50, 50, 0),
                                                  };

            // The three points are passed as given to the engine's ellipse insert.
            Ellipse.FügeEin(punkte, aktLayerID, linienFarbe);
        }

        private void Texte()
        {
            Punkt basisPunkt = new Punkt(0, 20, 0);
            Punkt rotation = new Punkt(1, 1, 0);

            // Both texts use height 2.5 and the same rotation point (1,1,0).
            Text.FügeEin("Beispieltext 1", basisPunkt, rotation, 2.5, aktLayerID, linienFarbe);

            // Only Y changes, so the second text sits 10 units below the first.
            basisPunkt = new Punkt(0, 10, 0);

            Text.FügeEin("Beispieltext 2", basisPunkt, rotation, 2.5, aktLayerID, linienFarbe);
        }

        private void BemaßungZeichnen()
        {
            // Dimensions the rectangle's right edge, from (100,30) to (100,90), a length of 60.
            Punkt anfangsPunkt = new Punkt(100, 30, 0);
            Punkt endPunkt = new Punkt(100, 90, 0);

            Bemaßung.FügeEin(anfangsPunkt, endPunkt, 20, aktLayerID, linienFarbe);

            List<string> stilNamen = BemaßungsStil.GibAlleNamen();
            int letzterStil = stilNamen.Count - 1;
            // Picks the last name in the style list; with three names, index 2 is used. Only the
            // second dimension is created after this switch.
            BemaßungsStil.AktuellId = BemaßungsStil.GibID(stilNamen[letzterStil]);

            anfangsPunkt = new Punkt(0, 90, 0);
            endPunkt = new Punkt(100, 90, 0);

            // Dimensions the rectangle's top edge, a length of 100.
            Bemaßung.FügeEin(anfangsPunkt, endPunkt, 20, aktLayerID, linienFarbe);
        }

        private void BogenZeichnen()
        {
            Punkt mittePunkt = new Punkt(10, 50, 0);

            // The arc is centered at (10,50); the three numbers are passed as given.
            Bogen.FügeEin(mittePunkt, 50, 290, 70, aktLayerID, linienFarbe);
        }

        private void AnzeigeVonSchraffur()
        {
            //Schraffur

            List<Punkt> punkte = new List<Punkt>();
            // Covers the left half of the rectangle drawn earlier: X 0..50, same Y range 30..90.
            punkte.Add(new Punkt(0, 30, 0));
            punkte.Add(new Punkt(50, 30, 0));
            punkte.Add(new Punkt(50, 90, 0));
            punkte.Add(new Punkt(0, 90, 0));

            // Closes the boundary by repeating the first point, as in SchraffiertesRechteck.
            punkte.Add(new Punkt(0, 30, 0));

            ObjektID polylienId = Polylinie.FügeEin(punkte, aktLayerID, linienFarbe);

            // das hier beschreibt die Farbe der Schraffur
            Farbe backgroundFarbe = new Farbe(62);

            // The hatch is attached to the polyline's ID, so the boundary polyline must exist
            // first.
            Schraffur.FügeEin(polylienId, aktLayerID, backgroundFarbe, "ANSI37");
        }

        /// <summary>
        /// Checks that the ID is not null and the object not deleted, then reads general
        /// properties; polyline-specific data is read only if the ID is a polyline.
        /// </summary>
        private void EigenschaftenLesen(ObjektID objektID)
        {
            //Die Eigenschaften eines vorhandenen Objekts auslesen:

            if (!objektID.IstNull)
            {
                // Wraps the existing object for reading; it creates no new drawing element.
                Objekt objekt = new Objekt(objektID);
                if (!objekt.IstGelöscht)
                {
                    var layerID = objekt.LayerID;
                    var layerName = objekt.LayerName;
                    var farbe = objekt.Farbe;
                    var linientyp = objekt.Linientyp;
                    var linientypId = objekt.LinientypId;
                    var linientypFaktor = objekt.LinientypFaktor;

                    // Polylinie is built on the ID only after this type check passes.
                    if (Polylinie.IstPolylinie(objektID))
                    {
                        Polylinie polylinie = new Polylinie(objektID);
                        var einfügePunkt = polylinie.EinfügePunkt;
                        // Points can be read through the instance or through the static method
                        // with the ID; both forms are shown.
                        polylinie.GibPunkte();
                        foreach (Punkt punkt in Polylinie.GibPunkte(objektID))
                        {
                        }
                    }
                }
            }
        }

        private void EinObjektLöschen()
        {
            // Clears the selection before deleting.
            Zeichnung.SelektiereKeine();

            Objekt.Lösche("OBJEKT_HANDLE");

            Punkt anfangsPunkt = new Punkt(80, 80, 0);
            Punkt endPunkt = new Punkt(100, 140, 0);
            // The new line's ID goes straight into Lösche, so the line is inserted and then
            // deleted.
            Objekt.Lösche(Linie.FügeEin(anfangsPunkt, endPunkt, aktLayerID, linienFarbe));
        }

        private void AktLayer()
        {
            //Wir können hier einen Layer anlegen und ihn aktiv machen. 

            string alterLayerName = Layer.GibName(Layer.GibAktuellen());

            // The new layer becomes current only when a non-null ID comes back.
            ObjektID neuerLayerID = Layer.Erzeuge("NeuerLayerMeinerWahl");
            if (!neuerLayerID.IstNull)
            {
                // Later steps still pass aktLayerID, captured in the constructor, not
                // neuerLayerID.
                Layer.SetzeAktuellenLayer(neuerLayerID);
            }
        }

        private void LinienTypZuweisen()
        {
            //Wir haben hier die Möglichkeit Punkte als Polylinie darzustellen und ihnen einen Linientyp zuzuweisen.

            List<Punkt> punkte = new List<Punkt>();
            punkte.Add(new Punkt(0, 0, 0));
            punkte.Add(new Punkt(100, 100, 0));
            // A two-point diagonal from (0,0) to (100,100) in its own color.
            Farbe f = new Farbe(24);

            ObjektID polylinienId = Polylinie.FügeEin(punkte, aktLayerID, f);
            // The example line type is created before the type name is assigned to the object
            // below.
            LinienTyp.ErzeugeBeispielLinieTyp();

            foreach (string vorhandenerLinienTyp in LinienTyp.GibAlleNamen())
            {
            }

            // The polyline is used through its Objekt base to set line type and factor.
            Objekt objekt = (Objekt)new Polylinie(polylinienId);
            objekt.Linientyp = "Strich11_LT";
            // The factor 0.05 scales the line type pattern on this object only.
            objekt.LinientypFaktor = 0.05;
        }

        /// <summary>
        /// Defines a line type named TolleLinie from the pattern string and the two numbers, as
        /// passed.
        /// </summary>
        private void LinienTypErzeugen()
        {
            //Linientyp kann auch erstellt werden:
            LinienTyp.Erzeuge("TolleLinie", "1.1, 0.1, 0.2, 0.3", 0.3, 5);
        }

        /// <summary>
        /// Turns on line-weight display for the drawing, then gives one element a line weight.
        /// </summary>
        private void LinienStärkeSetzen()
        {
            //Man kann auch Linen im Zeichenbereich verdickt anzeigen und jedem CAD-Element eine LinienStärke zuordnen.

            Zeichnung.IstLinienStärkeAngezeigt = true;

            // A closed 15 by 10 rectangle from (70,25) to (85,35).
            List<Punkt> punkte = new List<Punkt>();
            punkte.Add(new Punkt(70, 25, 0));
            punkte.Add(new Punkt(85, 25, 0));
            punkte.Add(new Punkt(85, 35, 0));
            punkte.Add(new Punkt(70, 35, 0));
            punkte.Add(new Punkt(70, 25, 0));

            Farbe f = new Farbe(72);

            // The polyline's ID is wrapped in a Linie object to set the line weight.
            Linie linieAushundert = new Linie(Polylinie.FügeEin(punkte, aktLayerID, f));

            linieAushundert.Linienstärke = new LinienStärke { Stärke = LinienStärke.Linienstärke.HundertTausendstelZoll };
        }

        private void BlockEinfügen()
        {
            Punkt einfügenBei = new Punkt(10, 55, 0);
            // Scales the block by 10 on each axis.
            Punkt scale = new Punkt(10, 10, 10);

            string datei = "beispielblock.dwg";
            // The relative file name resolves against the current working directory; if the file
            // is missing, nothing is inserted.
            if (File.Exists(datei))
            {
                //Blocknamen
                //frei wählbar         
                ObjektID neuerBlockID = Block.FügeEin("QQ_3D", einfügenBei, scale, datei, aktLayerID, linienFarbe);
            }
        }

        /// <summary>
        /// Moves a block reference only if the "QQ_3D" entry exists and at least one reference is
        /// listed.
        /// </summary>
        private void BlockVerschieben()
        {
            //Prüfen ob der Block da ist
            if (Block.IstBlockEintragVorhanden("QQ_3D"))
            {
                List<ObjektID> car = Block.GibAlleBlockReferenzenIDs();

                if (car.Count > 0)
                {
                    // Takes the first of all block references, not a reference looked up by name.
                    ObjektID carObject = car[0];

                    Punkt anfangsPunkt;
                    anfangsPunkt = new Punkt(20, 55, 0);

                    // The target (20,55) is 10 units right of the insertion point (10,55) used in
                    // BlockEinfügen.
                    Block.Verschiebe(carObject, anfangsPunkt);
                }
            }
        }

        private void AllesZoomen()
        {
            Zeichnung.ZoomAlles();
        }

        private void SortierungSetzen()
        {
            // The second line below is offset 10 in X from this one, so the two overlap.
            Punkt diese1 = new Punkt(65, 20, 0);
            Punkt diese2 = new Punkt(95, 40, 0);

            Farbe linie1Farbe = new Farbe(12);

            //Drittens in der Zeichnungsreihenfolge an dritter Stelle
            Sortierung.SetzeReihenfolge(Linie.FügeEin(diese1, diese2, aktLayerID, linie1Farbe), Sortierung.Reihenfolge.An_dritter_Stelle);

            Punkt dieandere1 = new Punkt(75, 20, 0);
            Punkt dieandere2 = new Punkt(105, 40, 0);

            Farbe linie2Farbe = new Farbe(150);

            //Zweit
            Sortierung.SetzeReihenfolge(Linie.FügeEin(dieandere1, dieandere2, aktLayerID, linie2Farbe), Sortierung.Reihenfolge.An_zweiter_Stelle);
        }

        private void AnsichtsfensterBeschreiben()
        {
            // Calls the view rotation with four numbers as given.
            Ansicht.Rotiere(10, 10, 10, 30);
        }

        private void Die3dAnsichtSetzen()
        {
            // Sets the front view before the explicit view setup below.
            Ansicht.Vorn(); //vorn;

            Punkt drehungsPunkt;
            drehungsPunkt = new Punkt(10, 10, 10);
            Punkt linkerPunkt;
            linkerPunkt = new Punkt(0, 0, 0);
            Punkt zielPunkt;
            zielPunkt = new Punkt(0, 0, 0);
            Punkt viewsPunkt;
            viewsPunkt = new Punkt(0, 0, 0);
            // Passes the four points and the two numbers as given.
            Ansicht.Setze(drehungsPunkt, linkerPunkt, zielPunkt, viewsPunkt, 1, 2);
        }

        private void EinheitenSetzen()
        {
            //Man kann auch Einehiten der DWG setzen:
            Zeichnung.Einheit = Zeichnung.EinheitsWerte.Undefiniert_ohneEinheit;
            // Sets the unit value and the unit type separately.
            Zeichnung.Einheitstyp = Zeichnung.EinheitsTypen.Dezimal;
        }

        /// <summary>
        /// MeldeEventsAn runs before the handlers are added; calling this method twice would add
        /// each handler twice.
        /// </summary>
        public void MeldeEreignisseAn()
        {
            //Achtung! Diese Zeile ist wichtig!
            objEreignisse.MeldeEventsAn();

            //Die Ereignisse, für die sich diese Editieranwendung interssiert, werden als Methoden 'meldeAn' initialisiert.

            objEreignisse.ObjektGeändertEreignis += new ObjektGeändertEvent(MachwasNachAendern);
            // Each of the four events gets one handler method.
            objEreignisse.ObjektGelöschtEreignis += new ObjektGelöschtEvent(MachwasNachLöschung);
            objEreignisse.ObjektHinzugefügtEreignis += new ObjektHinzugefügtEvent(MachwasNachHinzuführung);
            objEreignisse.ObjektSelektiertEreignis += new ObjektSelektiertEvent(MachwasNachSelektierung);
        }

        /// <summary>
        /// MeldeEventsAb runs first, then the handlers are removed.
        /// </summary>
        public void MeldeEreignisseAb()
        {
            //Achtung! Diese Zeile ist wichtig!
            objEreignisse.MeldeEventsAb();

            //Die Ereignisse, für die sich diese Editieranwendung interssiert, werden als Methoden 'meldeAb' von den CAD-Symbolen gelöst..

            objEreignisse.ObjektGeändertEreignis -= new ObjektGeändertEvent(MachwasNachAendern);
            // A new delegate for the same method on the same instance compares equal, so -=
            // removes the handler added earlier.
            objEreignisse.ObjektGelöschtEreignis -= new ObjektGelöschtEvent(MachwasNachLöschung);
            objEreignisse.ObjektHinzugefügtEreignis -= new ObjektHinzugefügtEvent(MachwasNachHinzuführung);
            objEreignisse.ObjektSelektiertEreignis -= new ObjektSelektiertEvent(MachwasNachSelektierung);
        }

        /// <summary>
        /// Reacts only to polylines; other changed objects are ignored.
        /// </summary>
        private void MachwasNachAendern(ObjektID objID)
        {
            //Polylinienveränderungen werden angezeigt.

            if (Polylinie.IstPolylinie(objID))
            {
                // Reads the changed polyline's current points by its ID.
                List<Punkt> pu = Polylinie.GibPunkte(objID);
            }
        }

        /// <summary>
        /// Left empty; deletions are received but not handled.
        /// </summary>
        private void MachwasNachLöschung(ObjektID id)
        {
            //Nach Löschung eines oder mehrer Objekte
        }

        /// <summary>
        /// Left empty; added objects are received but not handled.
        /// </summary>
        private void MachwasNachHinzuführung(ObjektID id)
        {
        }

        /// <summary>
        /// Receives the whole selection as one list.
        /// </summary>
        private void MachwasNachSelektierung(List<ObjektID> objekte)
        {
            // Joins the converted IDs, each followed by a newline: two IDs "a" and "b" give
            // "a\nb\n", an empty list gives "".
            string s = objekte.Aggregate("", (current, objektID) => current + (string)objektID + "\n");
        }

        //Das Folgende ist der Löscher

        private void LöschDemZeichnungsInhalt()
        {
            // Clears every element, including those drawn in Start, while the event handlers are
            // attached.
            Zeichnung.LöscheAlleElemente();
        }
    }
}
