/*
 * SchaltflächeAuslösen is an exclusive mode with a hand cursor, active while the pointer is over
 * an element's internal button. A left press runs a console command for each selectable object at
 * the position whose button is on. Moving the pointer away from all such objects ends the mode,
 * and activation, deactivation and release do nothing.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Sollavex.CAD.EngineDWG.Auswahl;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.Gemeinsam.Allgemein.Dummy;

namespace Sollavex.CAD.EngineDWG.Modus
{
    /// <summary>
    ///  Modus der aktiviert wird , wenn eine interne Schaltfläche in einem Element gedrückt wird.
    /// </summary>
    class SchaltflächeAuslösen : ModusBasis
    {
        #region Eigenschaft Hervorgehobene

        /// <summary>
        /// Gibt den Zugriff auf die hervorgehobenen Objekte aus der Modus Selektieren wieder
        /// </summary>
        public List<ObjektID> Hervorgehobene
        {
            get { return Selektion.Hervorgehobene; }
        }

        #endregion

        #region Konstruktoren

        /// <summary>
        ///  Konstruktor für die Klasse SchaltflächeAuslösen
        /// </summary>
        public SchaltflächeAuslösen()
        {
            Cursor = Cursors.Hand;
            ModusArt = ModusArt.Exklusiv;
            ModusTyp = ModusTyp.SchaltflächeAuslösen;
        }

        #endregion

        #region Methoden 

        protected override void BeiAktivierung()
        {
        }

        protected override void BeiDeaktivierung()
        {
        }

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    // Every matching object at the press position is checked, so overlapping
                    // buttons each trigger their own command.
                    foreach (var objektId in Selektion.FindeSelektierbareObjekteAnPos(e.X, e.Y, true))
                    {
                        if (Auswahl.Selektion.IstSchaltflächeAn(objektId))
                        {
                            // The command is passed as an array with the object's ID, in text
                            // form, as its second element.
                            Konsole.FühreAus(new[] { "Element PRüfer", objektId.ToString() });
                        }
                    }
                    break;

            }
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            var hervorgehobenobjects = Selektion.FindeSelektierbareObjekteAnPos(e.X, e.Y, true);
            // Stays false for an empty hit list. The mode is kept only if at least one object
            // under the pointer has its button on.
            bool erfolgreich = false;
            foreach (var objektId in hervorgehobenobjects)
            {
                if (Selektion.IstSchaltflächeAn(objektId))
                {
                    erfolgreich = true;
                }
            }
            if (!erfolgreich)
            {
                BeendeModus();
            }
        }

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
        }

        #endregion
    }
}
