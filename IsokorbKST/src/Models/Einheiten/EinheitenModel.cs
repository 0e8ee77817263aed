/*
 * Keeps five unit labels, each holding a metric and an imperial text key. ChangeUnitSystem sets
 * the system on every label, and each label then raises a Content change so bound views re-read
 * the text. LanguageChanged raises that same notification without changing the system.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Sollavex.Gemeinsam.WPF.Sprache;
namespace IsokorbKST.Models.Einheiten;

public class EinheitenModel
{
	/// <summary>
	/// The values, metrisch 0 and imperial 1, index Einheit.unitKey, so their order must match the
	/// key order set in the Einheit constructor.
	/// </summary>
	public enum EinheitenSystem
	{
		metrisch,
		imperial
	}

	public enum EinheitGroesse
	{
		KEINE = -1,
		KeineMitBindestrich = 0,
		Laenge = 1,
		Kraft = 2,
		Moment = 3,
		Dehnfeder = 4
	}

	public List<Einheit> Liste;

	public EinheitenSystem System;

	public EinheitenModel()
	{
		Liste = new List<Einheit>();
		Einheit item = new Einheit("UlaengeMETRISCH", "UlaengeIMPERIAL");
		Liste.Add(item);
		item = new Einheit("UlaufMETRISCH", "UlaufIMPERIAL");
		Liste.Add(item);
		item = new Einheit("UKraftMETRISCH", "UKraftIMPERIAL");
		Liste.Add(item);
		item = new Einheit("UKraft100MMETRISCH", "UKraft100MIMPERIAL");
		Liste.Add(item);
		item = new Einheit("UDrucktragfaehigkeitMETRISCH", "UDrucktragfaehigkeitIMPERIAL");
		Liste.Add(item);
		// This matches each label's default _system, which is also metrisch, value 0.
		System = EinheitenSystem.metrisch;
	}

	public void ChangeUnitSystem(EinheitenSystem system)
	{
		foreach (Einheit liste in Liste)
		{
			liste.EinheitenSystem = system;
		}
		System = system;
	}

	public void LanguageChanged()
	{
		foreach (Einheit liste in Liste)
		{
			liste.LanguageChanged();
		}
	}
}
public class Einheit : INotifyPropertyChanged
{
	public EinheitenModel.EinheitenSystem EinheitenSystem
	{
		get
		{
			return _system;
		}
		set
		{
			_system = value;
			// Notifies Content rather than this property, since the displayed text is what depends
			// on the system.
			OnPropartyChanged("Content");
		}
	}

	public string Content => Lokalisation.GebeLaenderspezifischenText(unitKey[(int)_system]);

	public string[] unitKey;

	private EinheitenModel.EinheitenSystem _system;

	public event PropertyChangedEventHandler PropertyChanged;

	public Einheit(string uMetrischKey, string uImperialKey)
	{
		unitKey = new string[2];
		unitKey[0] = uMetrischKey;
		unitKey[1] = uImperialKey;
	}

	public void LanguageChanged()
	{
		OnPropartyChanged("Content");
	}

	/// <summary>
	/// A null culture falls back to the current language, as Content does.
	/// </summary>
	public string CulturContent(CultureInfo culture)
	{
		if (culture != null)
		{
			return Lokalisation.ÜbersetzeTextInGegebeneKultur(unitKey[(int)_system], culture);
		}
		return Lokalisation.GebeLaenderspezifischenText(unitKey[(int)_system]);
	}

	private void OnPropartyChanged(string propName)
	{
		try
		{
			// With no subscriber the event is null, so this call throws, and the empty catch
			// discards that along with any exception from a handler.
			this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
		}
		catch (Exception)
		{
		}
	}
}
