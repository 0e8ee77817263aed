/*
 * Routes editor commands such as cut, copy, paste, delete, selection, moving, polyline drawing and
 * zooming to the CAD editor form's editing mode or to the static Zoomen helper. Two ways of
 * reaching the form are used: some commands use the form passed to Assoziiere, and others look it
 * up on the CADengineService singleton each time. Most commands catch any exception and pass it to
 * Logbuch.Fehler.Info instead of throwing. The two properties are thin wrappers over static flags
 * on Zeichnung.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus;
using Sollavex.CAD.EngineDWG.Modus.Zeichnen;
using Logbuch = Sollavex.Gemeinsam.Logbuch;

namespace Sollavex.CAD.EngineDWG.WPF
{
    public class Befehle
    {
        /// <summary>
        /// Set only through Assoziiere and null until then; Auswählen_Normal, Auswählen_Keine,
        /// VerschiebenModus and ZoomFenster do nothing while it is null.
        /// </summary>
        private CADeditorForm CADeditorForm;

        /// <summary>
        /// Reads and writes a static flag on Zeichnung, so the value is shared by every Befehle
        /// instance and every other user of Zeichnung rather than held per instance.
        /// </summary>
        public bool IstZeichnenOrthogonal
        {
            get { return Sollavex.CAD.EngineDWG.Elemente.Zeichnung.IstOrthogonal; }
            set { Sollavex.CAD.EngineDWG.Elemente.Zeichnung.IstOrthogonal = value; }
        }

        /// <summary>
        /// Same static sharing as IstZeichnenOrthogonal, applied to the IstGitterFang flag.
        /// </summary>
        public bool IstZeichnenMitGitter
        {
            get { return Sollavex.CAD.EngineDWG.Elemente.Zeichnung.IstGitterFang; }
            set { Sollavex.CAD.EngineDWG.Elemente.Zeichnung.IstGitterFang = value; }
        }

        internal void Assoziiere(Sollavex.CAD.EngineDWG.CADeditorForm cadEditorForm)
        {
            CADeditorForm = cadEditorForm;
        }

        /// <summary>
        /// Uses the singleton's CADeditorForm, not the associated field, so it works without
        /// Assoziiere; if the service has no form, the resulting NullReferenceException is logged,
        /// not thrown.
        /// </summary>
        public void Ausschneiden()
        {
            try
            {
                var CADengineService = Sollavex.CAD.EngineDWG.CADengineService.GibSingleton();

                // Selektierten Bereich Ausschneiden und im Internen Schnippselspeicher ablegen                                        
                CADengineService.CADeditorForm.BearbeitungsModus.Selektieren.ElementeSchneideAus();            
            }
            catch (Exception ex)
            {
                Logbuch.Fehler.Info(ex, true);
            }
        }

        /// <summary>
        /// Clears the selection before activating ModusTyp.Selektieren, so the selection mode
        /// starts with nothing selected.
        /// </summary>
        public void Auswählen_Normal()
        {
            try
            {
                if (CADeditorForm != null)
                {
                    // Vermittelt die Selektselektion des aktuellen Modus
                    CADeditorForm.BearbeitungsModus.Selektieren.Lösche();

                    // Umsteigen in die Selection
                    CADeditorForm.BearbeitungsModus.AktiviereModus(ModusTyp.Selektieren);
                }
            }
            catch (Exception ex)
            {
                Logbuch.Fehler.Info(ex, true);
            }
        }

        /// <summary>
        /// Clears the selection but, unlike Auswählen_Normal, leaves the active mode unchanged.
        /// </summary>
        public void Auswählen_Keine()
        {
            try
            {
                if (CADeditorForm != null)
                {
                    // Vermittelt die Selektselektion des aktuellen Modus
                    CADeditorForm.BearbeitungsModus.Selektieren.Lösche();
                }
            }
            catch (Exception ex)
            {
                Logbuch.Fehler.Info(ex, true);
            }
        }

        /// <summary>
        /// Einfügen, Kopieren and Löschen follow the same pattern as Ausschneiden: the form comes
        /// from the singleton and any exception is logged.
        /// </summary>
        public void Einfügen()
        {
            try
            {
                var CADengineService = Sollavex.CAD.EngineDWG.CADengineService.GibSingleton();

                // Elemente aus dem Internen Schnippselspeicher einfügen
                CADengineService.CADeditorForm.BearbeitungsModus.Selektieren.ElementeFügeEin();
            }
            catch (Exception ex)
            {
                Logbuch.Fehler.Info(ex, true);
            }
        }

        public void Kopieren()
        {
            try
            {
                var CADengineService = Sollavex.CAD.EngineDWG.CADengineService.GibSingleton();

                // Selektierten Bereich Kopieren und im Internen Schnippselspeicher ablegen                        
                CADengineService.CADeditorForm.BearbeitungsModus.Selektieren.ElementeKopiere();
            }
            catch (Exception ex)
            {
                Logbuch.Fehler.Info(ex, true);
            }
        }
       
        public void Löschen()
        {
            try
            {
                var CADengineService = Sollavex.CAD.EngineDWG.CADengineService.GibSingleton();

                // Selektierten Bereich Löschen
                CADengineService.CADeditorForm.BearbeitungsModus.Selektieren.ElementeLösche();
            }
            catch (Exception ex)
            {
                Logbuch.Fehler.Info(ex, true);
            }
        }

        public void VerschiebenModus()
        {
            try
            {
                // Nur Vernünftig aufrufen wenn die Variable gültig ist
                if (CADeditorForm != null)
                {
                    // Umsteigen in den Verschiebenmodus
                    CADeditorForm.BearbeitungsModus.AktiviereModus(Sollavex.CAD.EngineDWG.Modus.ModusTyp.ElementVerschieben);
                }
            }
            catch (Exception ex)
            {
                Logbuch.Fehler.Info(ex, true);
            }
        }

        /// <summary>
        /// Creates a new Polylinie object on each call and passes that instance, not a ModusTyp
        /// value, to AktiviereModus; with no try/catch here, a missing singleton form throws to the
        /// caller.
        /// </summary>
        public void ZeichnenPolylinie()
        {
            Modus.Zeichnen.Polylinie polylinie = new Modus.Zeichnen.Polylinie();

            var CADengineService = Sollavex.CAD.EngineDWG.CADengineService.GibSingleton();

            // Umschalten in den Zeichenmodus
            CADengineService.CADeditorForm.BearbeitungsModus.AktiviereModus(polylinie);
        }
        
        /// <summary>
        /// ZoomAlles, ZoomVergrößern and ZoomVerkleinern call Zoomen directly, with no exception
        /// handling and no dependence on the associated form.
        /// </summary>
        public void ZoomAlles()
        {
            Zoomen.Alles();
        }

        /// <summary>
        /// Switches into the ModusTyp.Zoomen mode instead of zooming at once as ZoomAlles does.
        /// </summary>
        public void ZoomFenster()
        {
            try
            {
                // Nur Vernünftig aufrufen wenn die Variable gültig ist
                if (CADeditorForm != null)
                {
                    // Umsteigen in den Zoomfenstermodus
                    CADeditorForm.BearbeitungsModus.AktiviereModus(Sollavex.CAD.EngineDWG.Modus.ModusTyp.Zoomen);

                }
            }
            catch(Exception ex)
            {
                Logbuch.Fehler.Info(ex, true);
            }
        }

        public void ZoomVergrößern()
        {
            Zoomen.ZoomVergrößern();
        }

        public void ZoomVerkleinern()
        {
            Zoomen.ZoomVerkleinern();
        }
    }
}
