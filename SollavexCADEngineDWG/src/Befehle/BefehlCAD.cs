using Sollavex.CAD.EngineDWG.Ansicht;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus;
using Sollavex.Gemeinsam.Allgemein;
using static Sollavex.Gemeinsam.Basis.Einstellung.Befehl;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Sollavex.CAD.EngineDWG.Befehle
{
    /// <summary>  
    ///  Verwaltet mehrere aufrufbare Befehle.  
    /// </summary>  
    internal class BefehlCAD : Sollavex.Gemeinsam.Basis.Konsole.Befehl
    {
        #region Private Felder (2 von 2)

        /// <summary>
        /// Read only by the begin call. When false, the current selection is cleared before the
        /// command works.
        /// </summary>
        private bool istSelektionBehalten;
        /// <summary>
        /// When true, the begin call subscribes to selection changes and key presses, and the end
        /// call unsubscribes them again.
        /// </summary>
        private bool istAuswahlGeändertEreignis;

        #endregion Private Felder

        #region Konstruktoren (1 von 1)

        /// <summary>  
        ///  Initialisiert eine neue Instanz der Klasse <see cref="BefehlCAD"/>
        ///  Standardmäßig bleibt die Auswahl nach dem Abschluss erhalten.  
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BefehlCAD()
        {
            // Commands that draw new geometry set this to false before calling the begin step.
            IstSelektionBehalten = true;
        }

        #endregion Konstruktoren

        #region Eigenschaften (2 von 2)

        /// <summary>  
        ///  Ruft ab oder legt fest, ob die Auswahl nach Abschluss der Ausführung eines Befehls behalten oder freigegeben werden soll.  
        ///  Standardmäßig bleibt die Auswahl erhalten.  
        /// </summary>  
        protected bool IstSelektionBehalten
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => istSelektionBehalten;

            [MethodImpl(MethodImplOptions.NoInlining)]
            set => istSelektionBehalten = value;
        }

        /// <summary>  
        ///  Ruft ab oder legt fest, ob das Ereignis <see cref="AuswahlGeändertEreignis"/> von dem Befehl verwendet werden soll.  
        ///  Standardmäßig wird dieses Ereignis nicht abgerufen.  
        /// </summary>  
        protected bool IstAuswahlGeändertEreignis
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => istAuswahlGeändertEreignis;

            [MethodImpl(MethodImplOptions.NoInlining)]
            set => istAuswahlGeändertEreignis = value;
        }

        #endregion Eigenschaften

        #region Öffentliche Methoden (9 von 9)

        /// <summary>  
        /// Verarbeitet die Befehlsanfrage des Benutzers  
        /// zum Aufrufen eines zuvor registrierten Befehls.  
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FühreAusBeginn(bool istWarteAufWerteingabe)
        {
            // Set before the subcommand check, so it is stored even for commands that only hold
            // subcommands.
            IstWarteAufWerteingabe = istWarteAufWerteingabe;
            // Commands with subcommands skip clearing, subscribing, the message and the undo mark.
            // Those steps are left to the chosen subcommand.
            if (!IstUnterbefehlVorhanden)
            {
                // The flag is read here, so subclasses must set it before calling this method.
                if (!IstSelektionBehalten)
                {
                    Gemeinsam.Allgemein.Dummy.Konsole.FühreAus("Befehl.KeineSelektion");
                }

                // Registers before the undo mark. The end call or Escape must unregister it, or
                // the handler stays attached.
                AktiviereAuswahlGeändertEeignis();

                GibAus(Meldung);
                // One undo mark per command start, so the command's changes can be undone as one
                // step.
                Zeichnung.MarkiereUndoSchritt();
            }
        }

        /// <summary>
        /// Grundm Befehlsende wird diese Funktion aufgerufen.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void FühreAusFertig()
        {
            // The base end runs first, then the handlers added by the begin call are removed.
            base.FühreAusFertig();
            DeaktiviereAuswahlGeändertEreignis();
        }

        /// <summary>
        /// Grundm Befehlsende wird diese Funktion aufgerufen. Im Gegensatz zu <see cref="FühreAusFertig"/> wird der Status <see cref="Sollavex.Gemeinsam.Basis.Konsole.Befehlsliste.IstBefehlAktiv"/> auf false gesetzt, dadurch können weiter CAD-Eingaben erfolgen.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void FühreAusFertigWarteAufCADeingabe()
        {
            // Unlike the normal end, this does not unregister the selection-changed handler. That
            // handler stays until Escape or a later normal end.
            IstWarteAufBefehlseingabe = false;
            Befehlsliste.IstBefehlAktiv = false;
            // Makes the console rebuild its command list, since no command is active any more.
            Befehlsliste.IstRegistriereListeNeu = true;

            GibAusBereit();
            // Resets the progress display to zero and records the end time, the same as a finished
            // command.
            SetzeFortschrittsanzeige(0);
            AusführEnde = DateTime.Now;
        }

        /// <summary>
        /// Zu Befehlsbeginn wird diese Funktion aufgerufen, ohne einen Undo-Schritt zu markieren.
        /// </summary>
        /// <param name="istWarteAufWerteingabe">Wartet auf werteingabe</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FühreAusBeginnOhneUndoMarkierung(bool istWarteAufWerteingabe)
        {
            // Does not clear the selection, subscribe handlers or mark an undo step. Only the
            // message is printed.
            IstWarteAufWerteingabe = istWarteAufWerteingabe;
            if (!IstUnterbefehlVorhanden)
            {
                GibAus(Meldung);
            }
        }

        /// <summary>  
        ///  Aktiviere, falls nötig, das Ereignis <see cref="BefehlCAD.AuswahlGeändertEreignis(List{Elementtyp})"/>.  
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AktiviereAuswahlGeändertEeignis()
        {
            // Does nothing unless the subclass opted in, so most commands never touch the editor
            // mode here.
            if (IstAuswahlGeändertEreignis)
            {
                CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AuswahlGeändertEreignis += AuswahlGeändertEreignis;

                BefehlCAD befehl = this;
                // Registers this command for key presses in continuous-input mode, so Escape
                // reaches TasteGedrücktEreignis.
                CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.TasteGedrücktMeldeAn(Modus.ModusTyp.CADBefehlDauereingabe, ref befehl);
            }
        }

        /// <summary>  
        ///  Deaktiviere, falls nötig, das Ereignis <see cref="BefehlCAD.AuswahlGeändertEreignis(List{Elementtyp})"/>.  
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DeaktiviereAuswahlGeändertEreignis()
        {
            // Checks the same flag as the activation, so it undoes only what was added. A flag
            // changed in between would leave a handler behind.
            if (IstAuswahlGeändertEreignis)
            {
                CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.AuswahlGeändertEreignis -= AuswahlGeändertEreignis;

                BefehlCAD befehl = this;
                CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.TasteGedrücktMeldeAb(Modus.ModusTyp.CADBefehlDauereingabe, ref befehl);
            }
        }

        /// <summary>  
        ///  Wird eine Selektion verändert, wird diese Methode aufgerufen.
        /// </summary>  
        ///<param name="elementtypListe">Liste der neuen Elementtypselektion</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void AuswahlGeändertEreignis(List<Elementtyp> elementtypListe)
        {
        }
        #endregion Öffentliche Methoden

        #region Interne Methoden (1 von 1)

        /// <summary>
        /// Wird eine Taste gedrückt, wird diese Methode aufgerufen.
        /// Standardmäßig schließt ESC die Initialisierung des Befehls. Bspw. beim Punktefang wird der Befehl damit abgebrochen.
        /// </summary>
        /// <param name="taste">Entsprechende Taste, die gedrückt wurde</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void TasteGedrücktEreignis(Key taste)
        {
            // Every key other than Escape is ignored.
            if (taste == Key.Escape)
            {
                DeaktiviereAuswahlGeändertEreignis();
                // Turns off continuous-input mode before the base end, so no further input reaches
                // the command.
                CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.DeaktiviereModus(ModusTyp.CADBefehlDauereingabe);

                // Calls the base end directly, because DeaktiviereAuswahlGeändertEreignis has
                // already run.
                base.FühreAusFertig();
            }
        }
        #endregion Interne Methoden
    }
}
