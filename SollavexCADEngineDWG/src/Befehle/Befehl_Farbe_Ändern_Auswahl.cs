using System;
using System.Runtime.CompilerServices;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Elemente.Eigenschaften;
using Sollavex.Gemeinsam.WPF.Sprache;

namespace Sollavex.CAD.EngineDWG.Befehle
{
    /// <summary>  
    /// Klasse für das Ändern der Farbe von ausgewählten Elementen
    /// </summary>  
    internal class Farbe_Ändern_Auswahl : BefehlCAD
    {
        #region Konstruktoren (1 von 1)

        /// <summary>  
        ///  Initialisiert eine neue Instanz der Klasse <see cref="Farbe_Ändern_Auswahl"/>.  
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Farbe_Ändern_Auswahl()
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
            // Only asks for a value. The colour is applied later by FühreAus(string), so no undo
            // mark or end step happens here.
            IstWarteAufWerteingabe = true;
            GibAus(Meldung);
        }

        /// <summary>  
        /// Führt den Befehl unmittelbar (ohne Eingabe) aus. 
        /// </summary>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void FühreAus(string wert)
        {
            // The undo mark comes before the colour changes, so they can be undone as one step.
            FühreAusBeginn(false);
            try
            {
                // Parsed before the loop, so a value that cannot be read changes no element.
                Farbe farbe = Farbe.GibFarbe(wert);
                // With an empty selection nothing is recoloured, but the drawing is still
                // refreshed.
                foreach (var id in CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.Selektieren.Selektion.Selektierte)
                {
                    Elemente.Objekt.SetzeFarbe(id, farbe);
                }
                // Refreshes once after all elements instead of once per element.
                Zeichnung.AktualisiereMinimal();
            }
            catch (Exception ex)
            {
                GibAus(Lokalisierer.GibSingleton().LokalisiereText("Befehl.FarbeŽnderungFehlgeschlagen"));
                Sollavex.Gemeinsam.Logbuch.Fehler.Info(ex, true);
            }
            // Always ends the command, even after a failed colour change.
            FühreAusFertig();
        }

        #endregion Öffentliche Methoden
    }
}
