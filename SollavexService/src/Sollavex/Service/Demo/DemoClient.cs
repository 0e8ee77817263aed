/*
 * Demo client that sends one fixed drawing command to the service and answers incoming commands.
 * SendeZeichnungsBefehl fills a Befehl with the caller's name and CAD id plus constant descriptive
 * fields, logs it and hands it to the base class for sending. Incoming commands go through
 * VerarbeiteBefehl, and the base class sends its returned Befehl back; confirmations land in
 * VerarbeiteAntwort, which only logs them.
 */
using System.Runtime.CompilerServices;
using Sollavex.Service.Befehle;
using Sollavex.Service.Schnittstelle;

namespace Sollavex.Service.Demo
{
    class DemoClient : SollavexClient
    {
        public DemoClient(string clientName) : base(clientName)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SendeZeichnungsBefehl(string name, string cadId)
        {
            // ID starts at 0 and the target is the service; the number the service returns is only
            // visible in the log written by SendeBefehlAnService, since this method discards that
            // return value.
            var befehl = new Befehl()
            {
                ID = 0,
                Ziel = "Service"
            };
            befehl.Beschreibung = "qrdNxbHUQAL04J7Mfytb";
            befehl.Name = name;
            befehl.Quelle = "tMvdMa2xneJIvdfvsLgO";
            befehl.Zeit = "FYxqJfwTafgO4yvgVg8i";
            befehl.CADZeichnung = new CADZeichnung
            {
                Pfad = "",
                Objects = new System.Collections.Generic.List<CADObjekt>
                {
                    new CADObjekt
                    {
                        // The drawing carries exactly one CAD object, identified by the caller's
                        // cadId, while path, GUID and description stay empty.
                        ID = cadId,
                        GUID = "",
                        Beschreibung = ""
                    }
                }
            };
            befehl.Datenbank = new Datenbank
            {
                DBObjekt = new System.Collections.Generic.List<DbObject>
                {
                    new DbObject
                    {
                        Hierarchie = new System.Collections.Generic.List<string> { "HK01", "S01" },
                        Typ = "rnCE4y6mLBvsdzVa7Mgi",
                        TypID = "rVUnRLWDbl1VPgYVxx33",
                        ID = "fjIGGviG0NLqZ2XqTYkr",
                        GUID = "",
                        Beschreibung = "xAzpyU8ItIsCjFP0On4O"
                    }
                }
            };

            FügeLogEintragHinzu($"Aktion - Sende Befehl -> {befehl.Name}");

            SendeBefehlAnService(befehl);
        }

        protected override Befehl VerarbeiteBefehl(Befehl befehl)
        {
            // --> Beispielimplementierung

            FügeLogEintragHinzu($"Empfang - wird verarbeitet: {befehl.Quelle} -> {befehl.Name} mit der ID: {befehl.ID}");

            if (BefehlHandler != null)
            {
                return BefehlHandler.VerarbeiteBefehl(befehl);
            }
            // Without a handler every command is still answered, but negatively, so the sender
            // receives a reply instead of nothing.
            return befehl.GeneriereAntwort(false, "Client leitet Befehl garnicht weiter.");
        }

        protected override void VerarbeiteAntwort(Befehl befehl)
        {
            FügeLogEintragHinzu($"Antwort - Es gehört zu: {befehl.Quelle} mit der ID {befehl.AntwortID} und empfangen wurde: {befehl.Beschreibung}");
        }
    }
}
