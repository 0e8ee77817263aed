using System.Windows.Controls;
using Teigha.DatabaseServices;

namespace Sollavex.CAD.EngineDWG
{
    /// <summary> Die Dienste der Anwendung für die CAD-Bibliothek, mit der Fortschrittsanzeige der Befehlsliste. </summary>
    internal class HostAppServ : HostApplicationServices
    {
        public HostAppServ(ProgressBar fortschrittsanzeige)
        {
            Fortschrittsanzeige = fortschrittsanzeige;
        }

        public ProgressBar Fortschrittsanzeige { get; }
    }
}
