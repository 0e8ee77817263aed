/*
 * Cycles the selection mode stored under VorgabeAuswahl from object grips to frame grips to hatch
 * and back to object grips, then rebuilds the editor's grip manager to match. FühreAus first
 * advances the setting, then clears the selection and deactivates the editing mode, releases the
 * old grip manager, creates and initializes the one for the new value, reactivates the mode,
 * re-associates the editor and redraws. Status reports only whether frame grips are set. If the
 * stored value is none of the three, the setting stays as it is, no grip manager is created and
 * Meldung is not changed.
 */
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Griffe;
using Schranke = Sollavex.Einstellung.Programm.Einstellungen;
using System.Runtime.CompilerServices;

namespace Sollavex.CAD.EngineDWG.Befehle
{
    /// <summary>  
    ///  Klasse definiert den Befehl "Auswahl Modus".  
    /// </summary>  
    internal class Auswahl_Modus : BefehlCAD
    {
        #region Konstruktoren (1 von 1)

        /// <summary>  
        ///  Initialisiert eine neue Instanz der Klasse <see cref="Auswahl_Modus"/>.  
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Auswahl_Modus()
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
            // Aktuellen Modus im Config abfragen und festlegen
            if (Schranke.Programm.EigenschaftenListe.EigenschaftenString[WertTexte.VorgabeAuswahl] == WertTexte.Auswahl_Objektgriffe) //Wenn Standard Objektauswahl
            {
                // The else-if chain makes one call advance exactly one step; with separate ifs, a
                // value of Objektgriffe would be passed through all three branches in a row and
                // end up back at Objektgriffe.
                Schranke.Programm.EigenschaftenListe.EigenschaftenString[WertTexte.VorgabeAuswahl] = WertTexte.Auswahl_Rahmengriffe; // wird Rahmenauswahl eingeschalten
            }
            else if (Schranke.Programm.EigenschaftenListe.EigenschaftenString[WertTexte.VorgabeAuswahl] == WertTexte.Auswahl_Rahmengriffe) //Wenn Rahmenauswahl
            {
                Schranke.Programm.EigenschaftenListe.EigenschaftenString[WertTexte.VorgabeAuswahl] = WertTexte.Auswahl_Schraffur; // wird Schraffur eingeschalten
            }
            else if (Schranke.Programm.EigenschaftenListe.EigenschaftenString[WertTexte.VorgabeAuswahl] == WertTexte.Auswahl_Schraffur) // Wenn Schraffur Auswahl
            {
                Schranke.Programm.EigenschaftenListe.EigenschaftenString[WertTexte.VorgabeAuswahl] = WertTexte.Auswahl_Objektgriffe; // wird Objektauswahl eingeschalten
            }
            CADeditorForm editor = CADengineService.GibSingleton().CADeditorForm;

            // The old grip manager is released with Uninit and set to null before a new one is
            // assigned, so exactly one manager or none is attached afterwards.
            editor.Selektion.Lösche();
            editor.BearbeitungsModus.Deaktiviere();
            editor.GripManager?.Uninit();
            editor.GripManager = null;
            if (Schranke.Programm.EigenschaftenListe.EigenschaftenString[WertTexte.VorgabeAuswahl] == WertTexte.Auswahl_Objektgriffe)
            {
                editor.GripManager = new GripManagerObjektgriffe();
                Meldung = "Auswahl auf Objekt eingestellt";
            }
            else if (Schranke.Programm.EigenschaftenListe.EigenschaftenString[WertTexte.VorgabeAuswahl] == WertTexte.Auswahl_Rahmengriffe)
            {
                editor.GripManager = new GripManagerRahmengriffe();
                Meldung = "Auswahl auf Rahmen eingestellt";
            }
            else if (Schranke.Programm.EigenschaftenListe.EigenschaftenString[WertTexte.VorgabeAuswahl] == WertTexte.Auswahl_Schraffur)
            {
                editor.GripManager = new GripManagerSchraffur();
                Meldung = "Auswahl auf Schraffur eingestellt";
            }
            // The null-conditional call skips Init when the setting matched none of the three
            // values; otherwise the new manager gets the helper device, its model and the
            // database.
            editor.GripManager?.Init(CADengineService.GibSingleton().HelperDevice, CADengineService.GibSingleton().HelperDevice.Model, CADengineService.GibSingleton().DataBase);
            editor.BearbeitungsModus.Aktiviere();
            // The editor is passed by ref after the grip manager swap, so the service is given the
            // editor with its new manager.
            CADengineService.GibSingleton().Assoziiere(ref editor);
            Zeichnung.Aktualisiere(true);
            GibAus(Meldung);
            FühreAusFertig();
        }

        /// <summary>  
        /// Gibt den Status des Befehls aus.  
        /// </summary>  
        /// <returns>>Status</returns>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Status()
        {
            // Only frame grips yield true; object grips and hatch both give false.
            return Schranke.Programm.EigenschaftenListe.EigenschaftenString[WertTexte.VorgabeAuswahl] == WertTexte.Auswahl_Rahmengriffe;
        }

        #endregion Öffentliche Methoden
    }
}
