/*
 * Bridges the drawing's current layout plot settings and the Windows printer configuration.
 * GibDruckVorgaben works inside one transaction. It first pushes the printer name stored in the
 * program settings into the layout's PlotSettings through setPlotConfigurationNameAndPageSizeName.
 * It then translates rotation, paper, plot area, shading, scale and origin into a DruckVorgaben
 * object with German labels, and PapierFormate supplies the paper list in the same display form.
 * The print and preview entry points return early while the CAD editor is not initialised, and
 * otherwise hand the engine database and its helper device's active view to a new Printing
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Sollavex.CAD.EngineDWG.Modus;
using Sollavex.Einstellung.Programm;
using Sollavex.Gemeinsam.Logbuch;
using Teigha.DatabaseServices;
using Database = Teigha.DatabaseServices.Database;
using PaperSize = System.Drawing.Printing.PaperSize;
using PageSetupDialog = System.Windows.Forms.PageSetupDialog;
namespace Sollavex.CAD.EngineDWG.Druck {
    /// <summary>
    /// Uses IstCADeditorInitialisiert from CADeditorBasis and the CADengineService singleton for
    /// the database; every layout access goes through the current space's block table record and
    /// its LayoutId.
    /// </summary>
    class Drucker : CADeditorBasis {


        /// <summary>
        /// ändert und gibt die DruckVorgaben
        /// </summary>
        /// <returns></returns>
        public DruckVorgaben GibDruckVorgaben() {
            // Fields that the switches below do not reach keep the defaults of this new object.
            DruckVorgaben result = new DruckVorgaben();
            using (Transaction tr = CADengineService.GibSingleton().DataBase.TransactionManager.StartTransaction()) {
                using (BlockTableRecord oLayBlock = (BlockTableRecord) CADengineService.GibSingleton().DataBase.CurrentSpaceId.GetObject(OpenMode.ForRead)) {
                    // Opened for write because the validator calls below change the layout.
                    using (Layout oLayout = (Layout) oLayBlock.LayoutId.GetObject(OpenMode.ForWrite)) {
                        // Layout derives from PlotSettings, so ps is the layout object itself and
                        // every validator call below changes the layout directly.
                        PlotSettings ps = oLayout;
                        var psv = PlotSettingsValidator.Current;
                        // Refreshes the validator's device and media lists so the configuration
                        // set next is checked against the current devices.
                        psv.RefreshLists(ps);
                        // The printer comes from the program settings while the page name comes
                        // from the layout, so the layout keeps its paper but takes the stored
                        // printer.
                        var strCOnfigName = Einstellungen.Programm.EigenschaftenListe.EigenschaftenString[nameof(Einstellungen.Programm.EigenschaftenListe.DruckerName)];
                        var strPageName = ps.CanonicalMediaName;
                        // ConfigModify is left at false here, so the guard in the helper is always
                        // true and the configuration is set on every call, with the helper's
                        // fallbacks.
                        setPlotConfigurationNameAndPageSizeName(ref ps, ref psv, strCOnfigName, strPageName);
                        PlotRotation einstellungen = ps.PlotRotation;
                        result.Um180Drehen = Convert.ToBoolean(((int) einstellungen) & 1);
                        // Takes bit 2 of the rotation value and divides by 2 so the result is 0 or
                        // 1; a value of 2 gives 2 & 2 = 2, then 2 / 2 = 1, so true.
                        result.Um180Drehen = Convert.ToBoolean((((int) einstellungen) & 2) / 2);
                        // Both 0 and 180 degrees count as portrait; only 90 and 270 degrees make
                        // landscape.
                        result.HochFormat = einstellungen != PlotRotation.Degrees270 && einstellungen != PlotRotation.Degrees090;
                        // "ISO_A4_(210.00_x_297.00_MM)" becomes "DIN A4 (210.00 x 297.00 MM)", the
                        // same form PapierFormate produces, so the name can be matched against
                        // Formate.
                        result.PapierGröße = ps.CanonicalMediaName.Replace('_', ' ').Replace("ISO", "DIN");
                        // PapierFormate opens its own transaction while this one is still open.
                        result.Formate = PapierFormate();
                        // Only Display and Extents are mapped; any other plot type leaves
                        // ZeichnungsAusschnitt at its default.
                        switch (ps.PlotType) {
                            case PlotType.Display:
                                result.ZeichnungsAusschnitt = true;
                                break;
                            case PlotType.Extents:
                                result.ZeichnungsAusschnitt = false;
                                break;
                        }
                        result.AuflösungDpi = ps.ShadePlotCustomDpi.ToString();
                        switch (ps.ShadePlot) {
                            case PlotSettingsShadePlotType.AsDisplayed:
                                result.Darstellung = "Modellansicht";
                                break;
                            case PlotSettingsShadePlotType.Hidden:
                                result.Darstellung = "verdeckt";
                                break;
                            case PlotSettingsShadePlotType.Rendered:
                                result.Darstellung = "Darstellung";
                                break;
                            case PlotSettingsShadePlotType.Wireframe:
                                result.Darstellung = "2D-Drahtmodell";
                                break;
                            default:
                                result.Darstellung = "Modellansicht";
                                break;
                        }
                        // No default branch, so an unmatched level leaves DarstellungsQualität at
                        // its default.
                        switch (ps.ShadePlotResLevel) {
                            case ShadePlotResLevel.Draft:
                                result.DarstellungsQualität = "Entwurf";
                                break;
                            case ShadePlotResLevel.Maximum:
                                result.DarstellungsQualität = "hoch";
                                break;
                            case ShadePlotResLevel.Normal:
                                result.DarstellungsQualität = "normal";
                                break;
                            case ShadePlotResLevel.Presentation:
                                result.DarstellungsQualität = "Drucklayout";
                                break;
                            case ShadePlotResLevel.Custom:
                                result.DarstellungsQualität = "Voreinstellung";
                                break;
                        }
                        // True only when a standard scale is used and that scale is scale-to-fit;
                        // a custom scale gives false.
                        result.Einpassen = ps.UseStandardScale && (ps.StdScaleType == StdScaleType.ScaleToFit);
                        result.Zentrieren = ps.PlotCentered;
                        // Any unit other than inches is reported as mm.
                        result.AbstandIn = ps.PlotPaperUnits == PlotPaperUnit.Inches ? "Zoll" : "mm";
                        var tmp = ps.PlotOrigin;
                        // In landscape the origin's X and Y are swapped to follow the turned page;
                        // an origin of (10, 20) gives AbstandX 20 and AbstandY 10.
                        if (!result.HochFormat) {
                            result.AbstandX = tmp.Y;
                            result.AbstandY = tmp.X;
                        }
                        else {
                            result.AbstandY = tmp.Y;
                            result.AbstandX = tmp.X;
                        }

                        // Committing keeps the configuration set above in the layout; leaving the
                        // using block without it would abort the transaction and drop that change.
                        tr.Commit();
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// stellt Standardwerte ein wenn nötig, Papiergrößen allerdings nicht länger
        /// </summary>
        /// <param name="ps"></param>
        /// <param name="psv"></param>
        /// <param name="printerName"></param>
        /// <param name="pageName"></param>
        /// <param name="ConfigModify"></param>
        private static void setPlotConfigurationNameAndPageSizeName(ref PlotSettings ps, ref PlotSettingsValidator psv, string printerName, string pageName, bool ConfigModify = false) {
            // Read before any set, so the comparison below uses the values the layout had on
            // entry.
            string origPrinterConfig = ps.PlotConfigurationName;
            string origPageSize = ps.CanonicalMediaName;
            // if we don't have to modify anything, we can end here.
            if (!ConfigModify || origPrinterConfig != printerName || origPageSize != pageName) {
                // And modify properties to match devices settings.
                try {
                    // Skipped only when ConfigModify is true and both names already match;
                    // otherwise tries printer and page, then the printer without page, then a
                    // fixed PDF configuration with ISO A4.
                    psv.SetPlotConfigurationName(ps, printerName, pageName);
                }
                catch (Exception) {
                    // in case of a not working page set up we try to select the
                    // paper layout without Name.
                    try {
                        psv.SetPlotConfigurationName(ps, printerName, "");
                    }
                    catch (Exception) {
                        // and if that does not work the default printer with default settings.
                        try {
                            psv.SetPlotConfigurationName(ps, "DWG To PDF.pc3", "ISO_A4_(210.00_x_297.00_MM)");
                        }
                        catch (Exception exception) {
                            // Only the third failure is logged; the two earlier exceptions are
                            // swallowed and nothing is thrown to the caller.
                            Fehler.Info(exception);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// gibt alle verfügbaren Papierformate zurück
        /// </summary>
        /// <returns></returns>
        public static List<string> PapierFormate() {
            PlotSettingsValidator psv = PlotSettingsValidator.Current;
            List<string> liste = new List<string>();
            using (Transaction tr = CADengineService.GibSingleton().DataBase.TransactionManager.StartTransaction()) {
                try {
                    using (BlockTableRecord oLayBlock = (BlockTableRecord) CADengineService.GibSingleton().DataBase.CurrentSpaceId.GetObject(OpenMode.ForRead)) {
                        using (Layout oLayout = (Layout) oLayBlock.LayoutId.GetObject(OpenMode.ForWrite)) {
                            PlotSettings ps = oLayout;
                            psv.RefreshLists(ps);
                            var a3 = psv.GetCanonicalMediaNameList(ps);
                            // Converted the same way as PapierGröße in GibDruckVorgaben so both
                            // lists use one spelling.
                            liste.AddRange(from string strNames in a3.Cast<string>()
                                           select strNames.Replace('_', ' ').Replace("ISO", "DIN"));
                            // Inside the try, so on an exception the transaction is disposed
                            // without commit.
                            tr.Commit();
                        }
                    }
                }
                catch (Exception e) {
                    // The error is only logged; the list is returned as far as it was filled,
                    // possibly empty.
                    Fehler.Info(e);
                }
            }

            return liste;
        }

        /// <summary>
        /// druckt nach den angegebenen DruckVorgaben
        /// </summary>
        /// <param name="druckVorgaben"></param>
        public static void DruckenNeu(DruckVorgaben druckVorgaben) {
            if (!IstCADeditorInitialisiert()) {
                return;
            }
            Printing p = new Printing {
                DruckVorgaben = druckVorgaben
            };
            // PrintNeu gets the caller's DruckVorgaben together with the engine database and the
            // helper device's active view.
            p.PrintNeu(CADengineService.GibSingleton().DataBase, CADengineService.GibSingleton().HelperDevice.ActiveView);
        }

        public static void Drucke() {
            if (!IstCADeditorInitialisiert()) {
                return;
            }
            // With no stored printer, the Windows default is stored first, so later calls skip
            // this step.
            if (Einstellungen.Programm.EigenschaftenListe.EigenschaftenString[nameof(Einstellungen.Programm.EigenschaftenListe.DruckerName)]=="") {
                StandardDruckerEinstellen();
            }
            Printing p = new Printing();
            p.Print(CADengineService.GibSingleton().DataBase, CADengineService.GibSingleton().HelperDevice.ActiveView);
        }

        public static void DruckerEinstellungen() {
            if (!IstCADeditorInitialisiert()) {
                return;
            }
            // The dialog opens with the stored printer preselected.
            PrintDialog pd = new PrintDialog();
            PrinterSettings ps = new PrinterSettings() { PrinterName = Einstellungen.Programm.EigenschaftenListe.EigenschaftenString[nameof(Einstellungen.Programm.EigenschaftenListe.DruckerName)] };
            pd.PrinterSettings = ps;
            pd.ShowDialog();
        }

        private static void StandardDruckerEinstellen() {

            PrintDocument pd = new PrintDocument();
            // A new PrintDocument's PrinterSettings point at the Windows default printer; that
            // name is written into the program settings.
            Einstellungen.Programm.EigenschaftenListe.EigenschaftenString[nameof(Einstellungen.Programm.EigenschaftenListe.DruckerName)] = pd.PrinterSettings.PrinterName;
        }
        
        //when you want to use standard settings
        public static string NameStandardDrucker() {
            // Returns the default printer name without storing it, unlike
            // StandardDruckerEinstellen.
            PrintDocument pd = new PrintDocument();
            return pd.PrinterSettings.PrinterName;
        }

        private void PageSetupDialog() {
            if (!IstCADeditorInitialisiert()) {
                return;
            }
            using (Transaction tr = CADengineService.GibSingleton().DataBase.TransactionManager.StartTransaction()) {
                using (BlockTableRecord oLayBlock = (BlockTableRecord) CADengineService.GibSingleton().DataBase.CurrentSpaceId.GetObject(OpenMode.ForRead)) {
                    using (Layout oLayout = (Layout) oLayBlock.LayoutId.GetObject(OpenMode.ForWrite)) {
                        // PageSetup edits the layout opened for write in place.
                        PageSetup pageSetupDialog = new PageSetup(oLayout);
                        // OK commits the edits; any other result aborts so the layout stays
                        // unchanged.
                        if (pageSetupDialog.ShowDialog() == DialogResult.OK) {
                            tr.Commit();
                        }
                        else {
                            tr.Abort();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Druckvorschaudialog mit angegebenen DruckVorgaben
        /// </summary>
        /// <param name="dv"></param>
        public static void DruckVorschau(DruckVorgaben dv) {
            if (!IstCADeditorInitialisiert()) {
                return;
            }
            Printing p = new Printing {
                DruckVorgaben = dv
            };
            // Same call as DruckenNeu: PrintNeu with the given settings.
            p.PrintNeu(CADengineService.GibSingleton().DataBase, CADengineService.GibSingleton().HelperDevice.ActiveView);
        }
        public static void DruckVorschau() {
            if (!IstCADeditorInitialisiert()) {
                return;
            }
            // Uses Print without settings and, unlike Drucke, does not fill in a default printer.
            Printing p = new Printing();
            p.Print(CADengineService.GibSingleton().DataBase, CADengineService.GibSingleton().HelperDevice.ActiveView);
        }


    }
}
