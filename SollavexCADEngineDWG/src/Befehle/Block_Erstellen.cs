/*
 * Groups the current selection into a new named block on the current layer. FühreAus asks for the
 * name in a modal input dialog, while FühreAus(string) takes it as its argument. Both copy the
 * selected IDs into a new list, clear the selection and call ErzeugeBlockAusElementen. An empty
 * selection outputs Befehl.KeineElemente, and any exception is logged and reported with a
 * localized text.
 */
using Sollavex.CAD.EngineDWG.Dialoge;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Layerly;
using Sollavex.Gemeinsam.Allgemein;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Sollavex.CAD.EngineDWG.Befehle
{
    /// <summary>  
    ///  Klasse definiert den Befehl "Block erstellen".  
    /// </summary>  
    internal class Block_Erstellen : BefehlCAD
    {
        #region Konstruktoren (1 von 1)

        /// <summary>  
        ///  Initialisiert eine neue Instanz der Klasse <see cref="Block_Erstellen"/>.  
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Block_Erstellen()
        {
        }

        #endregion Konstruktoren

        #region Öffentliche Methoden (2 von 2)

        /// <summary>  
        /// Führt den Befehl aus. 
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void FühreAus()
        {
            FühreAusBeginn(false);
            try
            {
                string title = "Dialog.Blockname";
                string message = "Dialog.BlocknameAngabe";
                EingabeDialog eingabeDialog = new EingabeDialog(title, message);
                // Any dialog result other than OK counts as a cancel; OK with empty text does
                // nothing and prints no message.
                if (eingabeDialog.ShowDialog() == DialogResult.OK)
                {
                    string eingabe = eingabeDialog.Eingabetext;
                    if (!string.IsNullOrEmpty(eingabe))
                    {
                        var selList = CADengineService.GibSingleton().Selektion.GibAlle();
                        if (selList.Count > 0)
                        {
                            // The IDs are copied into a new list before the selection is cleared,
                            // so the block receives the elements that were selected even if
                            // GibAlle hands back the live selection.
                            var lt = new System.Collections.Generic.List<ObjektID>(selList);
                            CADengineService.GibSingleton().Selektion.WaehleKeins();
                            Elemente.Block.ErzeugeBlockAusElementen(eingabe, lt, Layer.GibAktuellen());
                        }
                        else
                        {
                            GibAus("Befehl.KeineElemente");
                        }
                    }
                }
                else
                {
                    GibAus("Befehl.Abgebrochen");
                }
            }
            catch (Exception ex)
            {
                GibAus(Gemeinsam.WPF.Sprache.Lokalisierer.GibSingleton().LokalisiereText("Befehl.BlockErstellenFehlgeschlagen"));
                Sollavex.Gemeinsam.Logbuch.Fehler.Info(ex, true);
            }
            // FühreAusFertig sits after the try/catch, so it runs on success, cancel and failure
            // alike.
            FühreAusFertig();
        }

        /// <summary>  
        /// Führt den Befehl unmittelbar (ohne Eingabe) aus. 
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void FühreAus(string wert)
        {
            // Unlike the dialog path, wert is not checked for null or empty before it is used as
            // the block name.
            FühreAusBeginn(false);
            try
            {
                var selList = CADengineService.GibSingleton().Selektion.GibAlle();
                if (selList.Count > 0)
                {
                    var lt = new System.Collections.Generic.List<ObjektID>(selList);
                    CADengineService.GibSingleton().Selektion.WaehleKeins();
                    Elemente.Block.ErzeugeBlockAusElementen(wert, lt, Layer.GibAktuellen());
                }
                else
                {
                    GibAus("Befehl.KeineElemente");
                }
            }
            catch (Exception ex)
            {
                GibAus(Gemeinsam.WPF.Sprache.Lokalisierer.GibSingleton().LokalisiereText("Befehl.BlockErstellenFehlgeschlagen"));
                Sollavex.Gemeinsam.Logbuch.Fehler.Info(ex, true);
            }
            FühreAusFertig();
        }

        #endregion Öffentliche Methoden
    }
}
