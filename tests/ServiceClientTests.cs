using System;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using Sollavex.Service.Befehle;
using Sollavex.Service.Host;
using Sollavex.Service.Schnittstelle;
using Xunit;

// SollavexService's clients against the stand-in service (stubs/SollavexService), both at the address of the setting LokaleIPAdresse.
public class ServiceClientTests
{
	class Client : SollavexClient, IBefehlHandler
	{
		public Befehl Empfangen;

		public Client(string name) : base(name) { }

		public int Sende(string ziel) => SendeBefehlAnService(new Befehl { Name = "Zeichnung", Quelle = ClientName, Ziel = ziel });

		protected override Befehl VerarbeiteBefehl(Befehl befehl) => BefehlHandler.VerarbeiteBefehl(befehl);

		protected override void VerarbeiteAntwort(Befehl befehl) => FügeLogEintragHinzu("Antwort " + befehl.Beschreibung);

		Befehl IBefehlHandler.VerarbeiteBefehl(Befehl befehl)
		{
			Empfangen = befehl;
			return befehl.GeneriereAntwort(true, "gezeichnet");
		}

		void IBefehlHandler.VerarbeiteAntwort(Befehl antwort) { }
	}

	static ServiceClientTests() => SollavexDienst.Starte(ConfigurationManager.AppSettings["LokaleIPAdresse"]);

	// The test's thread gets its dispatcher, as a WPF host's has, before the clients are made on it.
	public ServiceClientTests() => Dispatcher.CurrentDispatcher.VerifyAccess();

	// Runs the dispatcher of this thread, on which the clients were made, until the condition holds.
	static void Warte(Func<bool> bedingung)
	{
		for (var ende = DateTime.Now.AddSeconds(10); !bedingung() && DateTime.Now < ende; Thread.Sleep(10))
		{
			var frame = new DispatcherFrame();
			Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
			Dispatcher.PushFrame(frame);
		}
	}

	[Fact]
	public void BefehlErreichtDenHandlerUndDieAntwortKommtZurück()
	{
		var cad = new Client("CAD");
		var kst = new Client("KST");
		cad.SetzeBefehlHandler(cad);
		Assert.True(cad.VerbindeService() && kst.VerbindeService());

		int id = kst.Sende("CAD");
		Warte(() => kst.LetzterLogEintrag.StartsWith("Antwort"));
		Assert.Equal("KST", cad.Empfangen.Quelle);
		Assert.Equal(id, cad.Empfangen.ID);
		Assert.Equal("Antwort gezeichnet", kst.LetzterLogEintrag);
		Assert.Contains("Sende - Empfangsbestätigung mit der ID " + id, cad.AlleLogEinträge);
		Assert.Contains("CAD", kst.AngemeldeteClients);
		// No TrenneService: under Mono, closing a net.tcp duplex channel waits out its close timeout.
	}

	[Fact]
	public void OhneVerbindungOderDoppeltVerbundenWirdAbgelehnt()
	{
		var client = new Client("Einzeln");
		Assert.Equal(0, client.Sende("CAD"));
		Assert.Equal("Fehler - Es wurde keine Verbindung hergestellt!", client.LetzterLogEintrag);

		Assert.True(client.VerbindeService());
		Assert.False(client.VerbindeService());
		Assert.Equal("Fehler - Schon verbunden! Diese muss erst getrennt werden!", client.LetzterLogEintrag);
	}
}
