/*
 * SelektierenPrüfen runs alongside other modes and, on hover, decides which exclusive mode to
 * switch into. It only acts while Selektieren is the active mode and no rubber band is being
 * drawn. The checks run in a fixed order: grips of the selection lead to ElementBearbeiten.
 * Otherwise, objects under the pointer that are all already selected lead to ElementVerschieben.
 * Otherwise, the first of them with its button on leads to SchaltflächeAuslösen; if none applies,
 * nothing changes.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Sollavex.CAD.EngineDWG.Auswahl;
using Sollavex.CAD.EngineDWG.Elemente;
using Sollavex.CAD.EngineDWG.Modus.Griffe;

namespace Sollavex.CAD.EngineDWG.Modus
{
    /// <summary>
    ///  Prüft im Modus Selektieren, was unter der Maus liegt,
    ///  und wechselt in den passenden Bearbeitungsmodus
    /// </summary>
    class SelektierenPrüfen : ModusBasis
    {
        public List<ObjektID> Selektierte => Selektion.Selektierte;
        protected GripManagerBasis GripManager => CADengineService.GibSingleton().GripManager;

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
        /// Konstruktor für die Klasse SelektierenPrüfen
        /// </summary>
        public SelektierenPrüfen()
        {
            ModusTyp = ModusTyp.SelektierenPrüfen;
            // Non-exclusive, so Selektieren stays active and this check can run on each mouse
            // move.
            ModusArt = ModusArt.Nichtexklusiv;
        }

        #endregion

        #region Methoden
        protected override void BeiAktivierung()
        {
        }

        protected override void BeiDeaktivierung()
        {
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.None:
                    if (BearbeitungsModus.ModusAktiv == ModusTyp.Selektieren && !BearbeitungsModus.Selektieren.GummibandAktiv)
                    {
                        // Grip hits win over object hits, so a grip lying on an element opens grip
                        // editing, not moving.
                        if (Selektierte.Count > 0 && GripManager.HebeGriffeHervorAnPosition(e.X, e.Y))
                        {
                            BearbeitungsModus.AktiviereModus(ModusTyp.ElementBearbeiten);
                        }
                        else
                        {
                            List<ObjektID> hervorgehobenobjects = Selektion.FindeSelektierbareObjekteAnPos(e.X, e.Y, true);
                            // Starts true only for a non-empty list, so an empty spot never counts
                            // as already selected. With two objects under the pointer and one of
                            // them unselected, the flag drops to false and the button check runs.
                            bool alleSchonSelektiert = hervorgehobenobjects.Count > 0;
                            foreach (var obj in hervorgehobenobjects)
                            {
                                if (!Selektierte.Contains(obj))
                                {
                                    alleSchonSelektiert = false;
                                }
                            }
                            if (alleSchonSelektiert)
                            {
                                BearbeitungsModus.AktiviereModus(ModusTyp.ElementVerschieben);
                            }
                            else
                            {
                                // Reached only when some object under the pointer is unselected,
                                // so a selected object with its button on still leads to move
                                // mode. The first object with its button on switches the mode and
                                // returns.
                                foreach (var objektId in hervorgehobenobjects)
                                {
                                    if (Selektion.IstSchaltflächeAn(objektId))
                                    {
                                        BearbeitungsModus.AktiviereModus(ModusTyp.SchaltflächeAuslösen);
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    break;

            }
        }

        #endregion
    }
}
