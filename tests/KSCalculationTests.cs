/*
 * Exercises the product selection. A small catalogue of products that differ in type, height and
 * moment capacity is offered for a cantilever. Each test checks which product
 * BemesseUndWähleProdukt picks for a given cantilever length, load or preset of type and height,
 * or that it falls back to an empty product when none fits.
 */
using System.Collections.Generic;
using Girder_Data;
using KS_Calculation;
using Xunit;

public class KSCalculationTests
{
	/// <summary>
	/// Only type, height, extra height and the capacity AmRdy2C20 vary between products; the
	/// rotational stiffness is 5000 for all.
	/// </summary>
	static Produkt P(Ksqs typ, int hoehe, double mRd, int überhöhung = 0) => new Produkt
	{
		ProdukttypEnum = typ, NationaleTragstufenBezeichnung = typ.ToString(), Hoehe = hoehe, Ueberhoehung = überhöhung,
		AmRdy2C20 = mRd, Drehfedersteifigkeit = 5000,
	};

	static ProduktAuswahl Auswahl(double auskragung, params Produkt[] produkte)
	{
		// Required utilisation is 1 and the beam profile is the same for every test; heights start
		// on Auto, and tests that preset a height call SetProdukthoehen again.
		var auswahl = new ProduktAuswahl
		{
			KsProdukte = new List<Produkt>(produkte), AusnutzungVorgabe = 1,
			Traeger = new Profil { G = 0.2, Iy = 1000 }, Adapter = new Profil(),
		};
		auswahl.SetProdukthoehen(ProduktHoehe.Auto);
		auswahl.Auskragung = auskragung;
		return auswahl;
	}

	static readonly Produkt[] Katalog = { P(Ksqs.KS1, 200, 8), P(Ksqs.KS2, 180, 12), P(Ksqs.KS2, 200, 15), P(Ksqs.QS1, 200, 20) };

	[Fact]
	public void LängereAuskragungWähltStärkeresProdukt()
	{
		var kurz = Auswahl(1.0, Katalog);
		kurz.BemesseUndWähleProdukt();
		Assert.Same(Katalog[0], kurz.BemessenesProdukt);
		// The list is Auto followed by each type once, in catalogue order, even though KS2 has two
		// products.
		Assert.Equal(new[] { "Auto", "KS1", "KS2", "QS1" }, kurz.ProduktnameVorgabeList);

		var lang = Auswahl(1.75, Katalog);
		lang.BemesseUndWähleProdukt();
		// A moment of magnitude 10.60 is above the capacity of 8 for KS1, so the longer cantilever
		// has to move to a KS2.
		Assert.Equal(-10.60, lang.MEdy, 2);
		Assert.Same(Katalog[2], lang.BemessenesProdukt); // KS2, the taller one
		Assert.True(lang.Wue > lang.Wständig && lang.Wständig > 0);
	}

	[Fact]
	public void KeinPassendesProduktGibtLeeresProdukt()
	{
		var auswahl = Auswahl(1.75, Katalog);
		// A live load of 20 on the 1.75 cantilever leaves no product in the results.
		auswahl.Verkehrslast = 20;
		auswahl.BemesseUndWähleProdukt();
		Assert.Empty(auswahl.Ergebnisse);
		Assert.Equal(0, auswahl.BemessenesProdukt.Hoehe);
		Assert.Equal(Ksqs.Auto, auswahl.BemessenesProdukt.ProdukttypEnum);
	}

	[Fact]
	public void VorgabenGrenzenDieWahlEin()
	{
		var auswahl = Auswahl(1.0, Katalog);
		auswahl.ProduktnameVorgabe = Ksqs.QS1;
		auswahl.BemesseUndWähleProdukt();
		Assert.Same(Katalog[3], auswahl.BemessenesProdukt);

		// A height preset "200+25": the first group has only 200 + 0, so the first result with 225 in all is taken.
		var mitZusatz = P(Ksqs.KS2, 200, 15, 25);
		auswahl = Auswahl(1.0, P(Ksqs.KS1, 200, 8), mitZusatz);
		auswahl.Deckendicke = 250;
		auswahl.SetProdukthoehen(ProduktHoehe.H200Plus25);
		auswahl.BemesseUndWähleProdukt();
		Assert.Same(mitZusatz, auswahl.BemessenesProdukt);

		// No result has 225 in all: the first result is taken.
		auswahl = Auswahl(1.0, Katalog[0]);
		auswahl.Deckendicke = 250;
		auswahl.SetProdukthoehen(ProduktHoehe.H200Plus25);
		auswahl.BemesseUndWähleProdukt();
		Assert.Same(Katalog[0], auswahl.BemessenesProdukt);

		// The preset type QS1 fails, with and without a height preset: the placeholder product.
		foreach (var höhe in new[] { ProduktHoehe.Auto, ProduktHoehe.H200 })
		{
			auswahl = Auswahl(1.75, P(Ksqs.KS2, 200, 15), P(Ksqs.QS1, 200, 8));
			auswahl.ProduktnameVorgabe = Ksqs.QS1;
			auswahl.SetProdukthoehen(höhe);
			auswahl.BemesseUndWähleProdukt();
			Assert.Equal(Ksqs.Auto, auswahl.BemessenesProdukt.ProdukttypEnum);
		}
	}
}
