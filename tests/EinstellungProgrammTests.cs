/*
 * Saves a sample program setting with plain and with encrypted serialisation, reads each back and
 * compares values. It also checks that the licence check refuses when the settings file name
 * points at a temp path that was never created.
 */
using System.IO;
using Sollavex.Einstellung.Programm;
using Sollavex.Einstellung.Programm.Allgemein;
using Xunit;
using LizenzDaten = Sollavex.Einstellung.Programm.Allgemein.Lizenz;
using LizenzPrüfung = Sollavex.Einstellung.Programm.Lizenz.Lizenz;
using ProgrammEinstellung = Sollavex.Einstellung.Programm.GUI.Programm;

public class EinstellungProgrammTests
{
	/// <summary>
	/// A random name in the temp folder that is never created here, so each call gives a distinct
	/// path.
	/// </summary>
	static string TempDatei() => Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");

	static ProgrammEinstellung Beispiel() => new ProgrammEinstellung
	{
		Icon = "icon.ico",
		Version = "2.1",
		Lizenz = new LizenzDaten { IstProgramm = true, ProgrammName = "AnderesProgramm" },
	};

	[Fact]
	public void EinstellungenGespeichertUndGeladenBehaltenIhreWerte()
	{
		var pfad = TempDatei();
		new Serialisierung().Speichere(pfad, Beispiel());
		var geladen = new Serialisierung().Lade(pfad);
		Assert.Equal("icon.ico", geladen.Icon);
		Assert.Equal("2.1", geladen.Version);
		Assert.Equal("AnderesProgramm", geladen.Lizenz.ProgrammName);

		var verschlüsselt = TempDatei();
		var sv = new SerialisierungVerschlüsselt();
		// A fresh instance reads the file back with the same key the saving instance used.
		sv.SpeichereVerschlüsselt(verschlüsselt, "schlüssel", Beispiel());
		Assert.True(sv.IstVerschlüsselt(verschlüsselt));
		Assert.Equal("2.1", new SerialisierungVerschlüsselt().LadeVerschlüsselt(verschlüsselt, "schlüssel").Version);
	}

	[Fact]
	public void OhneGültigeLizenzWirdAbgelehnt()
	{
		// Einstellungen shows a WPF MessageBox on its error paths, which Mono cannot load: the check refuses.
		Einstellungen.DateiName = TempDatei();
		Assert.False(LizenzPrüfung.IstProgrammOderControl());
	}
}
