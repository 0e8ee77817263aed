/*
 * Mirrors the positions of a shared Model for the position form: the project's positions, the
 * index of the current one and its name, remark and count. Each setter ignores unchanged values
 * and writes a new value into the model through its Setze method. New, copy and delete make the
 * model change its current position; the model is then refreshed, so every input shows the values
 * of the position that is now current. The values are copied in again whenever the model raises
 * EigenschaftenGeändert.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Ixlavio.Calculation.Isokorb.KST.Main;
using IsokorbKST.Models;
using IsokorbKST.Projekt;

namespace IsokorbKST.ViewModels;

public class PositionViewModel : ViewModelBasis
{
    private readonly Model _model;
    private int _indexAktuellePosition;
    private string _positionsname;
    private string _positionsBemerkung;
    private int _positionsAnzahl;

    public ObservableCollection<KstMain> Positionen => _model.Projekt;

    public ICommand NeuePositionKommando { get; }
    public ICommand KopierePositionKommando { get; }
    public ICommand LöschePositionKommando { get; }

    public int IndexAktuellePosition
    {
        get => _indexAktuellePosition;
        set
        {
            if (!value.Equals(_indexAktuellePosition))
            {
                _indexAktuellePosition = value;
                _model.SetzeIndexAktuellePosition(value);
                OnPropertyChanged(nameof(IndexAktuellePosition));
            }
        }
    }

    public string Positionsname
    {
        get => _positionsname;
        set
        {
            if (value is null == false && !value.Equals(_positionsname))
            {
                _positionsname = value;
                _model.SetzePositionsname(value);
                OnPropertyChanged(nameof(Positionsname));
            }
        }
    }

    public string PositionsBemerkung
    {
        get => _positionsBemerkung;
        set
        {
            if (value is null == false && !value.Equals(_positionsBemerkung))
            {
                _positionsBemerkung = value;
                _model.SetzePositionsBemerkung(value);
                OnPropertyChanged(nameof(PositionsBemerkung));
            }
        }
    }

    public int PositionsAnzahl
    {
        get => _positionsAnzahl;
        set
        {
            if (!value.Equals(_positionsAnzahl))
            {
                _positionsAnzahl = value;
                _model.SetzePositionsAnzahl(value);
                OnPropertyChanged(nameof(PositionsAnzahl));
            }
        }
    }

    public PositionViewModel(Model model)
    {
        _model = model;
        AktualisiereModelEigenschaften();
        _model.EigenschaftenGeändert += ModelEigenschaftenGeändert;
        NeuePositionKommando = new NeuePositionKommando(this);
        KopierePositionKommando = new RelayKommando(_ => KopierePosition());
        LöschePositionKommando = new RelayKommando(_ => LöschePosition());
    }

    /// <summary>
    /// The new position takes the name the model holds for the next position.
    /// </summary>
    public void NeuePosition()
    {
        _model.SetzeNeuePosition(_model.NeuePositionName);
        ZeigePosition(_model.Projekt.Count - 1);
    }

    public void KopierePosition()
    {
        if (_model.SetzePositionKopieren(true))
        {
            ZeigePosition(_model.Projekt.Count - 1);
        }
    }

    /// <summary>
    /// The position at the same place becomes current, or the one before it when the last was
    /// deleted.
    /// </summary>
    public void LöschePosition()
    {
        _model.SetzePositionLöschen(true);
        ZeigePosition(Math.Min(_model.IndexAktuellePosition, _model.Projekt.Count - 1));
    }

    private void ZeigePosition(int index)
    {
        // New and copy append a position and make it current without moving the model's index;
        // the refresh then copies its values, and this view model takes the index even when no
        // value differs.
        _model.SetzeIndexAktuellePosition(index);
        _model.AktualisiereEigenschaftenUndErgebnis();
        AktualisiereModelEigenschaften();
    }

    private void ModelEigenschaftenGeändert(object sender, EventArgs eventArgs)
    {
        AktualisiereModelEigenschaften();
    }

    private void AktualisiereModelEigenschaften()
    {
        IndexAktuellePosition = _model.IndexAktuellePosition;
        Positionsname = _model.Positionsname;
        PositionsBemerkung = _model.PositionsBemerkung;
        PositionsAnzahl = _model.PositionsAnzahl;
    }
}
