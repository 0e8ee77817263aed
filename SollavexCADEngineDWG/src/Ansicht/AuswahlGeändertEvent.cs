using System.Collections.Generic;
using static Sollavex.Gemeinsam.Basis.Einstellung.Befehl;

namespace Sollavex.CAD.EngineDWG.Ansicht
{
    /// <summary>
    /// Ereignis für eine geänderte Auswahl
    /// </summary>
    /// <param name="elementtyp">Liste mit Elementtyp</param>
    public delegate void AuswahlGeändertEvent(List<Elementtyp> elementtyp);
}
