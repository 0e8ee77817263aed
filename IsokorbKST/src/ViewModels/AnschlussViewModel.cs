/*
 * Mirrors the connection inputs of a shared Model for the connection form, in the way of
 * TrägerViewModel: each setter ignores unchanged values and writes a new value into the model
 * through its Setze method, and every value is copied in again whenever the model raises
 * EigenschaftenGeändert.
 */
using System;
using System.Collections.Generic;
using IsokorbKST.Models;

namespace IsokorbKST.ViewModels;

public class AnschlussViewModel : ViewModelBasis
{
    /// <summary>
    /// The shared model that every setter writes into and whose EigenschaftenGeändert event refills
    /// every field below.
    /// </summary>
    private readonly Model _model;
    private List<int> _spaltenListe;
    private int _spalten;
    private List<string> _kstTypenListe;
    private string _kstTyp;
    private bool _mitAbgeschnittenemDämmkörper;
    private double _bo1AchsabstandAußen;
    private double _bi1AchsabstandInnen;
    private double _bi2AchsabstandInnen;
    private double _ba1Achsabstand;
    private bool _istAnschlussManuell;

    public List<int> SpaltenListe
    {
        get => _spaltenListe;
        set
        {
            // List<int> does not override Equals, so this is a reference check: the same list
            // instance is skipped, while a new list with the same numbers counts as a change and
            // is handed to SetzeSpaltenListe. A null from the model is ignored, and the previous
            // list stays.
            if (value is null == false && !value.Equals(_spaltenListe))
            {
                _spaltenListe = value;
                _model.SetzeSpaltenListe(value);
                OnPropertyChanged(nameof(SpaltenListe));
            }
        }
    }

    public int Spalten
    {
        get => _spalten;
        set
        {
            // Only a different column count reaches the model. Assigning 2 while the field already
            // holds 2 neither calls SetzeSpalten nor raises PropertyChanged.
            if (!value.Equals(_spalten))
            {
                _spalten = value;
                _model.SetzeSpalten(value);
                OnPropertyChanged(nameof(Spalten));
            }
        }
    }

    public List<string> KstTypenListe
    {
        get => _kstTypenListe;
        set
        {
            if (value is null == false && !value.Equals(_kstTypenListe))
            {
                _kstTypenListe = value;
                _model.SetzeKstTypenListe(value);
                OnPropertyChanged(nameof(KstTypenListe));
            }
        }
    }

    public string KstTyp
    {
        get => _kstTyp;
        set
        {
            // String Equals compares the text, so an equal type name in a new string instance is
            // skipped. Null is ignored, and the previous type stays.
            if (value is null == false && !value.Equals(_kstTyp))
            {
                _kstTyp = value;
                _model.SetzeKstTyp(value);
                OnPropertyChanged(nameof(KstTyp));
            }
        }
    }

    public bool MitAbgeschnittenemDämmkörper
    {
        get => _mitAbgeschnittenemDämmkörper;
        set
        {
            if (!value.Equals(_mitAbgeschnittenemDämmkörper))
            {
                _mitAbgeschnittenemDämmkörper = value;
                _model.SetzeMitAbgeschnittenemDämmkörper(value);
                OnPropertyChanged(nameof(MitAbgeschnittenemDämmkörper));
            }
        }
    }

    public double Bo1AchsabstandAußen
    {
        get => _bo1AchsabstandAußen;
        set
        {
            // double.Equals treats NaN as equal to NaN, unlike ==, so a NaN that is already held
            // is not written again. Any other difference, however small, is written.
            if (!value.Equals(_bo1AchsabstandAußen))
            {
                _bo1AchsabstandAußen = value;
                _model.SetzeBo1AchsabstandAußen(value);
                OnPropertyChanged(nameof(Bo1AchsabstandAußen));
            }
        }
    }

    public double Bi1AchsabstandInnen
    {
        get => _bi1AchsabstandInnen;
        set
        {
            if (!value.Equals(_bi1AchsabstandInnen))
            {
                _bi1AchsabstandInnen = value;
                _model.SetzeBi1AchsabstandInnen(value);
                OnPropertyChanged(nameof(Bi1AchsabstandInnen));
            }
        }
    }

    public double Bi2AchsabstandInnen
    {
        get => _bi2AchsabstandInnen;
        set
        {
            if (!value.Equals(_bi2AchsabstandInnen))
            {
                _bi2AchsabstandInnen = value;
                _model.SetzeBi2AchsabstandInnen(value);
                OnPropertyChanged(nameof(Bi2AchsabstandInnen));
            }
        }
    }

    public double Ba1Achsabstand
    {
        get => _ba1Achsabstand;
        set
        {
            if (!value.Equals(_ba1Achsabstand))
            {
                _ba1Achsabstand = value;
                _model.SetzeBa1Achsabstand(value);
                OnPropertyChanged(nameof(Ba1Achsabstand));
            }
        }
    }

    public bool IstAnschlussManuell
    {
        get => _istAnschlussManuell;
        set
        {
            if (!value.Equals(_istAnschlussManuell))
            {
                _istAnschlussManuell = value;
                _model.SetzeIstAnschlussManuell(value);
                OnPropertyChanged(nameof(IstAnschlussManuell));
            }
        }
    }

    /// <summary>
    /// The first refresh runs before the subscription. Since the fields start at their defaults (0,
    /// false, null), every model value that differs from them passes through its setter and so is
    /// also handed back to the model's Setze method.
    /// </summary>
    public AnschlussViewModel(Model model)
    {
        _model = model;
        AktualisiereModelEigenschaften();
        _model.EigenschaftenGeändert += ModelEigenschaftenGeändert;
    }

    private void ModelEigenschaftenGeändert(object sender, EventArgs eventArgs)
    {
        AktualisiereModelEigenschaften();
    }

    /// <summary>
    /// The refresh goes through the setters, so only values that differ from the fields raise
    /// PropertyChanged and reach the model again. A second refresh with unchanged model values does
    /// nothing. Each list is assigned before the entry chosen from it, so its PropertyChanged comes
    /// first.
    /// </summary>
    private void AktualisiereModelEigenschaften()
    {
        SpaltenListe = _model.SpaltenListe;
        Spalten = _model.Spalten;
        KstTypenListe = _model.KstTypenListe;
        KstTyp = _model.KstTyp;
        MitAbgeschnittenemDämmkörper = _model.MitAbgeschnittenemDämmkörper;
        Bo1AchsabstandAußen = _model.Bo1AchsabstandAußen;
        Bi1AchsabstandInnen = _model.Bi1AchsabstandInnen;
        Bi2AchsabstandInnen = _model.Bi2AchsabstandInnen;
        Ba1Achsabstand = _model.Ba1Achsabstand;
        IstAnschlussManuell = _model.IstAnschlussManuell;
    }
}
