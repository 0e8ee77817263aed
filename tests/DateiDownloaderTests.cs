/*
 * Tests DateiDownloader against a local HttpListener that serves an XML template and a 200000-byte
 * file and answers every other path with 404. Each test waits for the completion event, then
 * checks the outcome, the saved file or the number of requests.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Sollavex.Programm.Aktualisierung;
using Sollavex.Programm.Aktualisierung.DateiDownloader;
using Xunit;

public class DateiDownloaderTests
{
	const string Vorlage = "<?xml version=\"1.0\"?><Aktualisierung><InstallationsDateiListe>"
		+ "<InstallationsDatei VersionJahr=\"2026\" VersionNummer=\"7\" /></InstallationsDateiListe></Aktualisierung>";

	// Ein lokaler Server, der /vorlage.xml und /setup.exe ausliefert und alles andere mit 404 beantwortet.
	static string Server(Action<string> anfrage)
	{
		// Port 0 lets the system pick a free port; the probe is stopped so the HttpListener can
		// take that port for its prefix.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		var präfix = $"http://localhost:{((IPEndPoint)probe.LocalEndpoint).Port}/";
		probe.Stop();
		var server = new HttpListener();
		server.Prefixes.Add(präfix);
		server.Start();
		// GetContext blocks forever in this loop; as a background thread it does not keep the
		// process alive after the tests end.
		new Thread(() =>
		{
			while (true)
			{
				var kontext = server.GetContext();
				var pfad = kontext.Request.Url.AbsolutePath;
				// Called before the reply is written, so a counter here also sees requests that
				// are answered with 404.
				anfrage(pfad);
				var inhalt = pfad == "/vorlage.xml" ? Encoding.UTF8.GetBytes(Vorlage) : pfad == "/setup.exe" ? new byte[200000] : null;
				if (inhalt == null)
					kontext.Response.StatusCode = 404;
				else
					kontext.Response.OutputStream.Write(inhalt, 0, inhalt.Length);
				kontext.Response.Close();
			}
		}) { IsBackground = true }.Start();
		return präfix;
	}

	static DateiLadenAbgeschlossenArgs Lade(DateiDownloader downloader, Action start)
	{
		DateiLadenAbgeschlossenArgs ende = null;
		var fertig = new ManualResetEventSlim();
		// The handler is attached before start runs, so a fast completion cannot raise the event
		// unobserved; the wait then fails the test after 30 seconds instead of hanging it.
		downloader.DateiLadenAbgeschlossen += (s, e) => { ende = e; fertig.Set(); };
		start();
		Assert.True(fertig.Wait(TimeSpan.FromSeconds(30)));
		return ende;
	}

	[Fact]
	public void VorlageUndInstallationsDateiWerdenGeladenUndGelesen()
	{
		var präfix = Server(_ => { });
		var ordner = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

		var downloader = new DateiDownloader();
		var ende = Lade(downloader, () => downloader.LadeDateiAsync(new Uri(präfix + "vorlage.xml"), Path.Combine(ordner, "aktualisierung.xml")));
		Assert.Equal(AbgeschlossenheitsZustand.Erfolgreich, ende.Zustand);
		Einstellungen.DateiName = ende.DateiPfad;
		Assert.Equal(7, Einstellungen.Aktualisierung.InstallationsDateiListe.InstallationsDatei[0].VersionNummer);

		var setup = new DateiDownloader();
		// Only the folder is given; the expected path shows that the file name comes from the URL,
		// setup.exe.
		ende = Lade(setup, () => setup.LadeDateiBewahreServerNameAsync(new Uri(präfix + "setup.exe"), ordner));
		Assert.Equal(AbgeschlossenheitsZustand.Erfolgreich, ende.Zustand);
		Assert.Equal(Path.Combine(ordner, "setup.exe"), ende.DateiPfad);
		Assert.Equal(200000, new FileInfo(ende.DateiPfad).Length);
	}

	[Fact]
	public void FehlendeDateiWirdWiederholtUndScheitert()
	{
		int anfragen = 0;
		var präfix = Server(_ => Interlocked.Increment(ref anfragen));
		// With zero delay the three attempts run at once, one request each, so the counter must
		// end at 3.
		var downloader = new DateiDownloader { MaximaleAnzahlVersuchen = 3, VerzögerungZwischenVersuchen = TimeSpan.Zero };
		var ende = Lade(downloader, () => downloader.LadeDateiAsync(new Uri(präfix + "fehlt.exe"), Path.GetTempFileName()));
		Assert.Equal(AbgeschlossenheitsZustand.Fehlgeschlagen, ende.Zustand);
		Assert.IsType<WebException>(ende.Fehler);
		Assert.Equal(3, anfragen);
	}
}
