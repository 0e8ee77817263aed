using System;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using IsokorbKST.Models;
using IsokorbKST.Projekt;
using IsokorbKST.Properties;
using Xunit;

public class IsokorbKSTTests : IDisposable
{
	readonly string _ordner = Path.Combine(Path.GetTempPath(), "kst-" + Guid.NewGuid());

	public IsokorbKSTTests()
	{
		// The model's activity timer is a DispatcherTimer; Mono needs the thread's dispatcher first.
		var _ = Dispatcher.CurrentDispatcher;
		Directory.CreateDirectory(_ordner);
		// As the program's start and its settings give them: the template project and location.
		Settings.Default.ProjektVorlageDatei = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Vorlage", "Vorlage.sta");
		Settings.Default.ProjektOrt_Kultur = "de-DE";
	}

	public void Dispose() => Directory.Delete(_ordner, true);

	static Model NeuesProjekt()
	{
		var model = new Model();
		model.ErstelleNeuesProjekt();
		return model;
	}

	[Fact]
	public void ProjektMitZweiPositionenBehältNachSpeichernUndÖffnenSeinePositionen()
	{
		var model = NeuesProjekt();
		model.SetzeMomentYLastfall1(12);
		model.SetzeHöheTräger(240);
		model.SetzeNeuePosition("Loggia");
		model.SetzeNormalkraftLastfall2(-35);
		model.SetzeSpalten(3);
		var datei = Path.Combine(_ordner, "Projekt.sta");
		// Save, as the file menu's SpeichereUnter does it: the model into the project, then the file.
		model.SpeichereProjektInXML();
		Einstellungen.SpeichereUnter(datei);

		// Open, as the view model's LadeEigenesProjekt does it, into a model of a new start.
		Einstellungen.LadeEigenesProjekt(datei);
		var geöffnet = new Model();
		geöffnet.LadeProjektAusXML(datei);

		Assert.Equal(2, geöffnet.Projekt.Count);
		Assert.Equal("Pos. 1", geöffnet.Projekt[0].ItemPosName);
		Assert.Equal(12, geöffnet.Projekt[0].ItemLoadLf1My);
		Assert.Equal(240, geöffnet.Projekt[0].ItemTraegerHoehe);
		Assert.Equal("Loggia", geöffnet.Projekt[1].ItemPosName);
		Assert.Equal(-35, geöffnet.Projekt[1].ItemLoadLf2Nx);
		Assert.Equal(3, geöffnet.Projekt[1].ItemAnschlussSpalte);
		Assert.Same(geöffnet.Projekt[0], geöffnet.KSTObject);
	}

	[Fact]
	public void GeänderteLastenGebenDasErgebnisDerBerechnung()
	{
		var model = NeuesProjekt();
		// The loads input, as the main window joins it to the model.
		var einwirkungen = new IsokorbKST.ViewModels.EinwirkungenViewModel(model, new IsokorbKST.ViewModels.HauptfensterViewModel(model));
		// Two modules share the moment; the stand-in's capacity is 10 per module.
		einwirkungen.MomentYLastfall1 = 16;
		Assert.True(model.NachweisLf1Ok);
		Assert.Equal(0.8, model.KSTObject.GesamtAusnutzungLf1, 3);

		einwirkungen.MomentYLastfall1 = 24;
		Assert.False(model.NachweisLf1Ok);
		Assert.False(model.NachweisMPOk);
		Assert.Equal(1.2, model.KSTObject.GesamtAusnutzungLf1, 3);
	}

	[Fact]
	public void DateiOhneProjektWirdNichtGeöffnet()
	{
		var model = NeuesProjekt();
		model.SetzeMomentYLastfall1(12);
		var datei = Path.Combine(_ordner, "Notiz.sta");
		File.WriteAllText(datei, "kein Projekt");

		// Serialisierung gives no project for it, and neither does the reader of the earlier version.
		Assert.Null(new Serialisierung().Lade(datei));
		Assert.False(model.LadeProjektAusAlterDatei(datei));
		Assert.Equal(12, Assert.Single(model.Projekt).ItemLoadLf1My);
	}

	[Fact]
	public void NormSchlüsselWirdInDenNormtextenNachgeschlagen()
	{
		Assert.Equal(NormResources.Ed, KSTÜbersetzer.ÜbersetzeNormOderSprachKey("NORM.Ed"));
		Assert.Equal(NormResources.Rd, KSTÜbersetzer.FindeSprachOderNormÜbersetzung("norm.Rd"));
	}

	[Fact]
	public void StücklisteZähltNurTeileDiePositionenBrauchen()
	{
		// The program's texts come from its own resources, as its main window sets it.
		WPFLocalizeExtension.Providers.ResxLocalizationProvider.SetDefaultAssembly(WPFLocalizeExtension.Providers.ResxLocalizationProvider.Instance, "IsokorbKST");
		var model = NeuesProjekt();
		model.SetzeNeuePosition("Loggia");
		model.SetzeKstTyp("M22");
		model.SetzeSpalten(3);
		var projekt = new IsokorbKST.ViewModels.ProjektViewModel(model, new IsokorbKST.ViewModels.CADViewModel(model));
		var kultur = new System.Globalization.CultureInfo("de-DE");

		// Per position its heading, then its parts: Sn, Sv and the pressure plates of its bolt size only.
		var teile = projekt.StücklisteTabelle(kultur);
		Assert.Equal(8, teile.Rows.Count);
		Assert.Equal("Loggia", teile.Rows[4][0]);
		Assert.Equal(3, teile.Rows[7][3]);

		var summen = projekt.StücklisteSummenTabelle(kultur);
		Assert.Equal(6, summen.Rows.Count);
	}

	[Fact]
	public void ProjektortGiltFürAllePositionenUndZähltAlsÄnderung()
	{
		var model = NeuesProjekt();
		model.SetzeNeuePosition("Loggia");
		var projekt = new IsokorbKST.ViewModels.ProjektViewModel(model, new IsokorbKST.ViewModels.CADViewModel(model));
		projekt.ProjektWurdeGeaendert = false;

		projekt.ProjektOrt = "Österreich";

		Assert.All(model.Projekt, position => Assert.Equal("Österreich", position.Projektort));
		Assert.Equal("de-AT", Settings.Default.ProjektOrt_Kultur);
		Assert.True(projekt.ProjektWurdeGeaendert);
	}

	[Fact]
	public void NutzungsdatenEnthaltenJedePositionMitIhrenErgebnissen()
	{
		var model = NeuesProjekt();
		model.SetzeNeuePosition("Loggia");
		model.SetzeSpalten(3);
		model.SpeichereProjektInXML();

		Einstellungen.Blob(model.Projekt, true, "SpeichernAufruf");

		var ordner = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "blob-storage-sync.example", "blob", "KstCalculationProd", "Transaktionsdaten"));
		var datensatz = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(ordner.GetFiles().OrderBy(f => f.LastWriteTimeUtc).Last().FullName));
		Assert.Equal("SpeichernAufruf", (string)datensatz["Blob Event"]);
		Assert.Equal(2, datensatz["PositionsListe"].Count());
		// Each position carries the module results of its two load cases.
		var ergebnisse = datensatz["PositionsListe"][1]["Result Limit State"];
		Assert.Equal(2, ergebnisse.Count());
		Assert.Equal("M16", (string)ergebnisse[1][0]["ModName"]);
		Assert.Equal("de-DE", (string)datensatz["Daten Verbrauch"]["ProjektOrt_Kultur"]);

		// A project that holds no stored positions yet, as the template gives it, still sends both.
		Einstellungen.LadeEigenesProjekt(Settings.Default.ProjektVorlageDatei);
		Einstellungen.Blob(model.Projekt, false, "OhneGespeichertePositionen");
		datensatz = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(ordner.GetFiles().OrderBy(f => f.LastWriteTimeUtc).Last().FullName));
		Assert.Equal("OhneGespeichertePositionen", (string)datensatz["Blob Event"]);
		Assert.Equal(2, datensatz["PositionsListe"].Count());
	}

	[Fact]
	public void PositionsformularLegtAnWähltUndLöschtPositionen()
	{
		var model = NeuesProjekt();
		// The position form and the loads input, as the main window joins them to the model.
		var positionen = new IsokorbKST.ViewModels.PositionViewModel(model);
		var einwirkungen = new IsokorbKST.ViewModels.EinwirkungenViewModel(model, new IsokorbKST.ViewModels.HauptfensterViewModel(model));
		positionen.Positionsname = "Balkon";
		einwirkungen.MomentYLastfall1 = 12;

		positionen.NeuePositionKommando.Execute(null);
		Assert.Equal(2, model.Projekt.Count);
		Assert.Same(model.Projekt[1], model.KSTObject);
		Assert.Equal(1, positionen.IndexAktuellePosition);
		Assert.Equal("Pos. 1", positionen.Positionsname);
		Assert.Equal(0, einwirkungen.MomentYLastfall1);

		positionen.IndexAktuellePosition = 0;
		Assert.Equal("Balkon", model.KSTObject.ItemPosName);
		Assert.Equal("Balkon", positionen.Positionsname);
		Assert.Equal(12, einwirkungen.MomentYLastfall1);

		// Deleting the last position makes the one before it current.
		positionen.IndexAktuellePosition = 1;
		positionen.LöschePositionKommando.Execute(null);
		Assert.Same(Assert.Single(model.Projekt), model.KSTObject);
		Assert.Equal(0, positionen.IndexAktuellePosition);
		Assert.Equal("Balkon", positionen.Positionsname);
		Assert.Equal(12, einwirkungen.MomentYLastfall1);
	}

	[Fact]
	public void AnschlussUndStirnplatteÄndernDasErgebnis()
	{
		var model = NeuesProjekt();
		var anschluss = new IsokorbKST.ViewModels.AnschlussViewModel(model);
		var stirnplatte = new IsokorbKST.ViewModels.StirnplatteViewModel(model);
		// Two modules at a capacity of 10 each fail for 24; three carry it.
		model.SetzeMomentYLastfall1(24);
		Assert.False(model.NachweisLf1Ok);

		anschluss.Spalten = 3;
		Assert.Equal(3, model.KSTObject.ItemAnschlussSpalte);
		Assert.True(model.NachweisLf1Ok);

		// An end plate lower than the 200 high beam fails its check.
		stirnplatte.HöheStirnplatte = 180;
		Assert.Equal(180, model.KSTObject.ItemStPlHoehe);
		Assert.False(model.NachweisStirnplatteOk);
	}
}
