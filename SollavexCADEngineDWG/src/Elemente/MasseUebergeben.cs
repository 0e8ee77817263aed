/*
 * Writes the values stored in each selected block's Xrecord into that block's attributes, then
 * reports the result on the console. UebergibMasseSelektion takes block IDs from a Selektion and
 * passes them to BlockSchreiben. BlockSchreiben fills attributes 1 to 4 of each block while it
 * advances a progress display, and counts the blocks whose attributes changed. AusspielenExport
 * prints localized messages chosen from the number of selected blocks and that count.
 */
using System.Collections.Generic;
using Sollavex.CAD.EngineDWG.Auswahl;
using Sollavex.CAD.EngineDWG.Xrecordly;
using Sollavex.Gemeinsam.Allgemein;
using Sollavex.Gemeinsam.Allgemein.Dummy;
using Sollavex.Gemeinsam.WPF.Sprache;

namespace Sollavex.CAD.EngineDWG.Elemente
{
    internal class MasseUebergeben
    {
        public MasseUebergeben()
        {
        }

        public void UebergibMasseSelektion( )
        {
            Selektion lSelektion = new Selektion();

            List<ObjektID> lId_Liste = lSelektion.GibBlöcke();
            // The return value counts blocks for which at least one attribute write set its flag,
            // not all blocks in the list.
            int lVeraendert = BlockSchreiben( lId_Liste );

            AusspielenExport( lId_Liste.Count, lVeraendert );
        }

        private static int BlockSchreiben(List<ObjektID> pId_Liste )
        {
            Menge lMenge = new Menge();
            XrecordMenge lXrecordMenge = new XrecordMenge();

            // These flags live outside the loop and go by ref to Attribut.SetzeInhalt, which may
            // set them.
            bool lExport_AnzFlaeche = false;
            bool lExport_AnzNettofl = false;
            bool lExport_AnzKonstrFl = false;
            bool lExport_Gesamtlänge = false;

            int lVeraendert = 0;
            int lBetr = 0;
            // The drawing precision is read once and used for all four values of every block.
            short lMassgenauigkeit = (short)Zeichnung.GibMassgenauigkeit();

            CADprogramm.InitialisiereFortschrittsanzeige(
                Lokalisierer.GibSingleton().LokalisiereText( "massuebergabevonblock" ),
                0,
                pId_Liste.Count );

            foreach( ObjektID lId in pId_Liste )
            {
                // The post-increment reports 0 for the first block and Count - 1 for the last.
                CADprogramm.SetzeFortschrittsanzeige( lBetr++ );

                // SetzeXrecordAlleFlaechenBerechnungen takes no ID, so the address must be set
                // first.
                lMenge.SetzeAdresse( lId );
                // When GibMassberechnung returns 0, the calculations are written before the four
                // values below are read for this block.
                if( lXrecordMenge.GibMassberechnung( lId ) == 0 )
                {
                    lMenge.SetzeXrecordAlleFlaechenBerechnungen();
                }

                double lVal;

                lVal = lXrecordMenge.GibBruttoFlaeche( lId );
                // Gross area is formatted here with the fixed-point "F" format at the drawing
                // precision, for example 12.3456 at precision 2 gives "12.35".
                Attribut.SetzeInhalt(
                    (ObjektID)Block.GibAttribut( lId, 1 ).ObjektId,
                    lVal.ToString( "F" + string.Format( "{0}", lMassgenauigkeit ) ),
                    ref lExport_AnzFlaeche );

                lVal = lXrecordMenge.GibNettoFlaeche( lId );
                // STL.String formats this value and the next two with the same precision.
                Attribut.SetzeInhalt(
                    (ObjektID)Block.GibAttribut( lId, 2 ).ObjektId,
                    STL.String( lVal, lMassgenauigkeit ),
                    ref lExport_AnzNettofl );

                lVal = lXrecordMenge.GibKonstruktionsFlaeche( lId );
                Attribut.SetzeInhalt(
                    (ObjektID)Block.GibAttribut( lId, 3 ).ObjektId,
                    STL.String( lVal, lMassgenauigkeit ),
                    ref lExport_AnzKonstrFl );

                lVal = lXrecordMenge.GibUmfang( lId );
                Attribut.SetzeInhalt(
                    (ObjektID)Block.GibAttribut( lId, 4 ).ObjektId,
                    STL.String( lVal, lMassgenauigkeit ),
                    ref lExport_Gesamtlänge );

                // A single | evaluates all four flags, and any true one counts the block and calls
                // SetzeExportAktuell with 0.
                if( lExport_AnzFlaeche | lExport_AnzNettofl | lExport_AnzKonstrFl |
                    lExport_Gesamtlänge )
                {
                    lVeraendert++;
                    lXrecordMenge.SetzeExportAktuell( lId, 0 );
                }
            }

            return lVeraendert;
        }

        private static void AusspielenExport( int pGewählt, int pVorhanden )
        {
            // With no blocks, only KeinBlock and the closing blank line are printed.
            if( pGewählt == 0 )
            {
                Konsole.GibAus( Lokalisierer.GibSingleton().LokalisiereText( "KeinBlock" ) );
            }
            else
            {
                // The text key is built from the count, so 3 selected blocks look up
                // "MASSUBERGABE_3".
                string lMyString = string.Format( "MASSUBERGABE_{0}", pGewählt );
                Konsole.GibAus( Lokalisierer.GibSingleton().LokalisiereText( lMyString ) );

                switch (pVorhanden)
                {
                case 0:
                    Konsole.GibAus( Lokalisierer.GibSingleton().LokalisiereText( "BlockVollstaendig" ) );
                    break;
                case 1:
                    Konsole.GibAus( Lokalisierer.GibSingleton().LokalisiereText( "BlockUnvollstaendig" ) );
                    break;
                default:
                    // The format string has no placeholder, so the key stays "BlockwerteVorhanden"
                    // for any count of 2 or more.
                    string lMyString2 = string.Format( "BlockwerteVorhanden", pVorhanden );
                    Konsole.GibAus( Lokalisierer.GibSingleton().LokalisiereText( lMyString2 ) );
                    break;
                }

                // For example, 5 selected and 3 changed prints KeineFlaechen.
                if( pGewählt > pVorhanden )
                {
                    Konsole.GibAus( Lokalisierer.GibSingleton().LokalisiereText( "KeineFlaechen" ) );
                }
            }

            Konsole.GibAus( "" );
        }
    }
}
