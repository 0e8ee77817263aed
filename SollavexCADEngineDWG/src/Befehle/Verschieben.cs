/*
 * Defines view-panning commands: a parent command that registers two subcommands, each of which
 * pans the editor view in a named direction ("LinksOben" or "RechtsUnten") between FühreAusBeginn
 * and FühreAusFertig. Only Verschieben_Linksoben marks itself as not a main command.
 */
using Sollavex.CAD.EngineDWG.Modus;


namespace Sollavex.CAD.EngineDWG.Befehle
{
    class Verschieben_ : BefehlCAD
    {
        public Verschieben_()
        {
            // Registration order here is the order in which the two subcommands are added to the
            // parent.
            RegistriereUnterbefehl(new Verschieben_Linksoben());
            RegistriereUnterbefehl(new Verschieben_Rechtsunten());
        }
    }

    class Verschieben_Linksoben : BefehlCAD
    {
        public Verschieben_Linksoben()
        {
            IstHauptbefehl = false;
        }

        public override void FühreAus()
        {
            FühreAusBeginn(false);
            CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.
                AnsichtVerschieben.Verschiebe("LinksOben");
            FühreAusFertig();
        }

    }

    class Verschieben_Rechtsunten : BefehlCAD
    {
        public override void FühreAus()
        {
            FühreAusBeginn(false);

            CADengineService.GibSingleton().CADeditorForm.BearbeitungsModus.
                AnsichtVerschieben.Verschiebe("RechtsUnten");

            FühreAusFertig();
        }
    }
}
