/*
 * Mirrors the end-plate inputs of a shared Model for the end-plate form, in the way of
 * TrägerViewModel: each setter ignores unchanged values and writes a new value into the model
 * through its Setze method, and every value is copied in again whenever the model raises
 * EigenschaftenGeändert.
 */
using System;
using System.Collections.Generic;
using IsokorbKST.Models;

namespace IsokorbKST.ViewModels;

public class StirnplatteViewModel : ViewModelBasis
{
    /// <summary>
    /// The shared model. Every setter writes into it, and its EigenschaftenGeändert event triggers
    /// a full refresh of the fields below.
    /// </summary>
    private readonly Model _model;
    private double _höheStirnplatte;
    private double _breiteStirnplatte;
    private double _dickeStirnplatte;
    private double _htStirnplatte;
    private double _hbStirnplatte;
    private List<string> _materialListe;
    private string _material;

    public double HöheStirnplatte
    {
        get => _höheStirnplatte;
        set
        {
            // double.Equals treats two NaN values as equal, so repeating NaN is also skipped. The
            // guard also keeps a refresh from writing an unchanged value back into the model.
            if (!value.Equals(_höheStirnplatte))
            {
                _höheStirnplatte = value;
                _model.SetzeHöheStirnplatte(value);
                OnPropertyChanged(nameof(HöheStirnplatte));
            }
        }
    }

    public double BreiteStirnplatte
    {
        get => _breiteStirnplatte;
        set
        {
            if (!value.Equals(_breiteStirnplatte))
            {
                _breiteStirnplatte = value;
                _model.SetzeBreiteStirnplatte(value);
                OnPropertyChanged(nameof(BreiteStirnplatte));
            }
        }
    }

    public double DickeStirnplatte
    {
        get => _dickeStirnplatte;
        set
        {
            if (!value.Equals(_dickeStirnplatte))
            {
                _dickeStirnplatte = value;
                _model.SetzeDickeStirnplatte(value);
                OnPropertyChanged(nameof(DickeStirnplatte));
            }
        }
    }

    public double HtStirnplatte
    {
        get => _htStirnplatte;
        set
        {
            if (!value.Equals(_htStirnplatte))
            {
                _htStirnplatte = value;
                _model.SetzeHtStirnplatte(value);
                OnPropertyChanged(nameof(HtStirnplatte));
            }
        }
    }

    public double HbStirnplatte
    {
        get => _hbStirnplatte;
        set
        {
            if (!value.Equals(_hbStirnplatte))
            {
                _hbStirnplatte = value;
                _model.SetzeHbStirnplatte(value);
                OnPropertyChanged(nameof(HbStirnplatte));
            }
        }
    }

    public List<string> MaterialListe
    {
        get => _materialListe;
        set
        {
            // A null list is ignored, so this setter never makes the property null. List equality
            // is by reference: a new list with the same items counts as a change, while the same
            // instance changed in place does not.
            if (value is null == false && !value.Equals(_materialListe))
            {
                _materialListe = value;
                _model.SetzeMaterialListe(value);
                OnPropertyChanged(nameof(MaterialListe));
            }
        }
    }

    public string Material
    {
        get => _material;
        set
        {
            // Null is ignored. string.Equals compares the text, so assigning equal text again does
            // nothing.
            if (value is null == false && !value.Equals(_material))
            {
                _material = value;
                _model.SetzeMaterial(value);
                OnPropertyChanged(nameof(Material));
            }
        }
    }

    /// <summary>
    /// Values are copied before subscribing. The fields start at 0 and null, so this first copy
    /// runs every differing value through the setters and thus back through the model's Setze
    /// methods.
    /// </summary>
    public StirnplatteViewModel(Model model)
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
    /// Each assignment goes through its setter, so only changed values reach the model, and each
    /// changed property raises its own PropertyChanged.
    /// </summary>
    private void AktualisiereModelEigenschaften()
    {
        HöheStirnplatte = _model.HöheStirnplatte;
        BreiteStirnplatte = _model.BreiteStirnplatte;
        DickeStirnplatte = _model.DickeStirnplatte;
        HtStirnplatte = _model.HtStirnplatte;
        HbStirnplatte = _model.HbStirnplatte;
        MaterialListe = _model.MaterialListe;
        Material = _model.Material;
    }
}
