/*
 * Mirrors the beam inputs of a shared Model for a WPF screen and keeps both sides in step. Each
 * setter ignores unchanged values, writes a new value into the model through its matching Setze
 * method, then raises change notifications. The constructor copies every model value in once, and
 * the same copy reruns whenever the model raises EigenschaftenGeändert. The equality guards stop
 * values arriving from the model from being written straight back. Computed flags tell the screen
 * which dimension fields apply for the current form and list-beam choice.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using IsokorbKST;
using IsokorbKST.Models;

namespace IsokorbKST.ViewModels;

[SuppressMessage("ReSharper", "StringLiteralTypo")]
public class TrägerViewModel : ViewModelBasis
{
    private readonly Model _model;
    private List<string> _trägerFormListe;
    private string _trägerForm;
    private List<string> _trägerTypListe;
    private string _trägerTyp;
    private List<string> _trägerNameListe;
    private string _trägerName;
    private double _hnTräger;
    private double _höheTräger;
    private double _breiteTräger;
    private double _flangeTräger;
    private double _stegTräger;
    private double _rTräger;
    private double _uTräger;
    private bool _listenTräeger;
    /// <summary>
    /// Set only in the constructor, from the model's EinheitenModel.
    /// </summary>
    public EinheitenViewModel EinheitenViewModel { get; private set; }

    /// <summary>
    /// All three relevance flags read _listenTräeger, so changing it raises their notifications
    /// here too.
    /// </summary>
    public bool ListenTräeger
    {
        get => _listenTräeger;
        set
        {
            if (value.Equals(_listenTräeger)) return;
            _listenTräeger = value;
            _model.SetzeIstListenTräger(value);
            OnPropertyChanged(nameof(ListenTräeger));
            OnPropertyChanged(nameof(U_Relevant));
            OnPropertyChanged(nameof(TW_Relevant));
            OnPropertyChanged(nameof(RundB_Relevant));
        }
    }

    /// <summary>
    /// True only for a hand-entered beam whose form is not "Stababschnitt": a non-list "TW" beam
    /// gives true, the same beam as "Stababschnitt" gives false.
    /// </summary>
    public bool RundB_Relevant
    {
        get => !_listenTräeger && !(_trägerForm == "Stababschnitt");
    }

    /// <summary>
    /// Only hand-entered beams of form "TW" or "TW mit Zement"; a list beam always gives false.
    /// </summary>
    public bool TW_Relevant
    {
        get => !_listenTräeger && (_trägerForm == "TW" || _trägerForm == "TW mit Zement");
    }

    public bool U_Relevant
    {
        // Narrower than TW_Relevant: only the "TW mit Zement" form of a hand-entered beam.
        get => !_listenTräeger && _trägerForm == "TW mit Zement";
    }

    /// <summary>
    /// Depends on the form alone, so it does not change with ListenTräeger.
    /// </summary>
    public bool U_Sichtbar
    {
        get => _trägerForm == "U";
    }

    public List<string> TrägerformListe
    {
        get => _trägerFormListe;
        set
        {
            // List<string>.Equals compares references, so a new list with the same entries still
            // counts as a change and is passed on. A null list is ignored and the old one kept.
            if (value is null == false && !value.Equals(_trägerFormListe))
            {
                _trägerFormListe = value;
                _model.SetzeTrägerFormListe(value);
                OnPropertyChanged(nameof(TrägerformListe));
            }
        }
    }

    public string Trägerform
    {
        get => _trägerForm;
        set
        {
            // A null form is ignored and the previous form kept. U_Sichtbar, TW_Relevant,
            // RundB_Relevant and U_Relevant read the form, so they are notified along with it.
            if (value is null == false && !value.Equals(_trägerForm))
            {
                _trägerForm = value;
                _model.SetzeTrägerForm(value);
                OnPropertyChanged(nameof(Trägerform));
                OnPropertyChanged(nameof(U_Sichtbar));
                OnPropertyChanged(nameof(ListenTräeger));
                OnPropertyChanged(nameof(TW_Relevant));
                OnPropertyChanged(nameof(RundB_Relevant));
                OnPropertyChanged(nameof(U_Relevant));
            }
        }
    }

    public List<string> TrägerTypListe
    {
        get => _trägerTypListe;
        set
        {
            if (value is null == false && !value.Equals(_trägerTypListe))
            {
                _trägerTypListe = value;
                _model.SetzeTrägerTypListe(value);
                OnPropertyChanged(nameof(TrägerTypListe));
            }
        }
    }

    public string TrägerTyp
    {
        get => _trägerTyp;
        set
        {
            if (value is null == false && !value.Equals(_trägerTyp))
            {
                _trägerTyp = value;
                _model.SetzeTrägerTyp(value);
                OnPropertyChanged(nameof(TrägerTyp));
            }
        }
    }

    public List<string> TrägerNameListe
    {
        get => _trägerNameListe;
        set
        {
            if (value is null == false && !value.Equals(_trägerNameListe))
            {
                _trägerNameListe = value;
                _model.SetzeTrägerNameListe(value);
                OnPropertyChanged(nameof(TrägerNameListe));
            }
        }
    }

    public string TrägerName
    {
        get => _trägerName;
        set
        {
            if (value is null == false && !value.Equals(_trägerName))
            {
                _trägerName = value;
                _model.SetzeTrägerName(value);
                OnPropertyChanged(nameof(TrägerName));
            }
        }
    }

    public double HnTräger
    {
        get => _hnTräger;
        set
        {
            // double.Equals is exact, so even a tiny difference counts as a new value and is
            // written to the model.
            if (!value.Equals(_hnTräger))
            {
                _hnTräger = value;
                _model.SetzeHnTräger(value);
                OnPropertyChanged(nameof(HnTräger));
            }
        }
    }

    public double HöheTräger
    {
        get => _höheTräger;
        set
        {
            if (!value.Equals(_höheTräger))
            {
                _höheTräger = value;
                _model.SetzeHöheTräger(value);
                OnPropertyChanged(nameof(HöheTräger));
            }
        }
    }

    public double BreiteTräger
    {
        get => _breiteTräger;
        set
        {
            if (!value.Equals(_breiteTräger))
            {
                _breiteTräger = value;
                _model.SetzeBreiteTräger(value);
                OnPropertyChanged(nameof(BreiteTräger));
            }
        }
    }

    public double FlangeTräger
    {
        get => _flangeTräger;
        set
        {
            if (!value.Equals(_flangeTräger))
            {
                _flangeTräger = value;
                _model.SetzeFlangeTräger(value);
                OnPropertyChanged(nameof(FlangeTräger));
            }
        }
    }

    public double StegTräger
    {
        get => _stegTräger;
        set
        {
            if (!value.Equals(_stegTräger))
            {
                _stegTräger = value;
                _model.SetzeStegTräger(value);
                OnPropertyChanged(nameof(StegTräger));
            }
        }
    }

    public double RTräger
    {
        get => _rTräger;
        set
        {
            if (!value.Equals(_rTräger))
            {
                _rTräger = value;
                _model.SetzeRTräger(value);
                OnPropertyChanged(nameof(RTräger));
            }
        }
    }

    public double UTräger
    {
        get => _uTräger;
        set
        {
            if (!value.Equals(_uTräger))
            {
                _uTräger = value;
                _model.SetzeUTräger(value);
                OnPropertyChanged(nameof(UTräger));
            }
        }
    }

    public TrägerViewModel(Model model)
    {
        // Starting at true means the first copy calls SetzeIstListenTräger only when the model
        // reports false. Until then all relevance flags read false.
        _listenTräeger = true;
        _model = model;
        // Must follow the _model assignment, because every setter it calls writes to _model. The
        // event is subscribed afterwards, so this first copy runs without the handler attached.
        AktualisiereModelEigenschaften();
        _model.EigenschaftenGeändert += ModelEigenschaftenGeändert;
        EinheitenViewModel = new EinheitenViewModel(model.EinheitenModel);
    }

    private void ModelEigenschaftenGeändert(object sender, EventArgs eventArgs)
    {
        AktualisiereModelEigenschaften();
    }

    private void AktualisiereModelEigenschaften()
    {
        // The form goes first, so the relevance flags that ListenTräeger notifies next are
        // computed with the new form already in place.
        Trägerform = _model.Trägerform;
        ListenTräeger = _model.IstListenTraeger;
        TrägerformListe = _model.TrägerFormListe;
        TrägerTypListe = _model.TrägerTypListe;
        TrägerTyp = _model.TrägerTyp;
        TrägerNameListe = _model.TrägerNameListe;
        TrägerName = _model.TrägerName;
        HnTräger = _model.HnTräger;
        HöheTräger = _model.HöheTräger;
        BreiteTräger = _model.BreiteTräger;
        FlangeTräger = _model.FlangeTräger;
        StegTräger = _model.StegTräger;
        RTräger = _model.RTräger;
        UTräger = _model.UTräger;
    }
}
