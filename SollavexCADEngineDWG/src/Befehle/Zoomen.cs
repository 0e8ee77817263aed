/*
 * Three commands that each wrap one Zoomen call between FühreAusBeginn(false) and FühreAusFertig:
 * zoom to everything, zoom in and zoom out. Any exception from Zoomen is not caught here, so
 * FühreAusFertig is then skipped.
 */
using Sollavex.CAD.EngineDWG.Modus;


namespace Sollavex.CAD.EngineDWG.Befehle
{
    class ZoomAlles : BefehlCAD
    {
        public override void FühreAus()
        {
            FühreAusBeginn(false);
            Zoomen.Alles();
            FühreAusFertig();
        }
    }

    class ZoomVergrößern : BefehlCAD
    {
        public override void FühreAus()
        {
            FühreAusBeginn(false);
            Zoomen.ZoomVergrößern();
            FühreAusFertig();
        }
    }

    class ZoomVerkleinern : BefehlCAD
    {
        public override void FühreAus()
        {
            FühreAusBeginn(false);
            Zoomen.ZoomVerkleinern();
            FühreAusFertig();
        }
    }
}
