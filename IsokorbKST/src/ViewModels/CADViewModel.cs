/*
 * Sends redraw requests for the program's CAD windows to the drawing methods of the KstMain
 * objects. A request names a window and optionally a side view and a position name: with no name,
 * the model's current object draws; with a name, every position whose ItemPosName matches draws.
 * The window name is stored in the model on every request, and the model's
 * AktuellePositionGeändert event causes a redraw of the last window with the active view. Nothing
 * is drawn until IstCADInitialisiert is true.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Sollavex.CAD.EngineDWG.WPF;
using Sollavex.Gemeinsam.Logbuch;
using IsokorbKST.Models;
using Ixlavio.Calculation.Isokorb.KST.GirderData;
using Ixlavio.Calculation.Isokorb.KST.Main;

namespace IsokorbKST.ViewModels
{
  public class CADViewModel : INotifyPropertyChanged
  {
    /// <summary>
    /// Window names compared as plain strings; only the first eight lead to a drawing in the
    /// four-argument ZeichneNeu.
    /// </summary>
    public const string FensternameTräger = "Träger";
    public const string FensternameEinwirkungen = "Einwirkungen";
    public const string FensternameStirnplatte = "Stirnplatte";
    public const string FensternameAnschluss = "Anschluss";
    public const string FensternameErgebnisLF1 = "ErgebnisLF1";
    public const string FensternameErgebnisLF2 = "ErgebnisLF2";
    public const string FensternameErgebnisMp = "ErgebnisMp";
    public const string FensternameErgebnisStirnplatte = "ErgebnisStirnplatte";
    public const string FensternameAusdruck = "Ausdruck";

    private string _fensterName;
    private SeitenAnsicht _aktiveAnsicht;
    private readonly Model _model;

    /// <summary>
    /// Gate for all drawing; while false, requests only update the window name.
    /// </summary>
    public bool IstCADInitialisiert { get; set; }

    /// <summary>
    /// Every assignment is passed on to the model, including the ones the ZeichneNeu methods make
    /// on each request.
    /// </summary>
    public string Fenstername
    {
      get { return _fensterName; }
      set
      {
        _fensterName = value;
        _model.SetzeFenstername(value);
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Set by ZeichneNeu(string) after the request, whether or not anything was drawn.
    /// </summary>
    public string FensternameAktiv { get; private set; }

    public SeitenAnsicht AktiveAnsicht
    {
      get { return _aktiveAnsicht; }
      set
      {
        // Notifies only when the value really changes, so setting the same view again raises no
        // events.
        if (!(_aktiveAnsicht == value))
        {
          _aktiveAnsicht = value;
          OnPropertyChanged();
          OnPropertyChanged(nameof(AnsichtVornAktive));
          OnPropertyChanged(nameof(AnsichtSeitlichAktive));
          OnPropertyChanged(nameof(AnsichtObenAktive));
          OnPropertyChanged(nameof(Fenstername));
        }
      }
    }

    public bool AnsichtVornAktive
    {
      get { return (AktiveAnsicht == SeitenAnsicht.Vorn); }
    }

    public bool AnsichtSeitlichAktive
    {
      get { return (AktiveAnsicht == SeitenAnsicht.Seitlich); }
    }

    public bool AnsichtObenAktive
    {
      get { return (AktiveAnsicht == SeitenAnsicht.Oben); }
    }

    /// <summary>
    /// True for every window except the print window, which is requested without a side view.
    /// </summary>
    public bool Is3SichtenZeichnung
    {
      get { return _fensterName != FensternameAusdruck; }
    }



    public KstMain KSTObject => _model.KSTObject;


    public enum SeitenAnsicht
    {
      KEINE,
      Vorn,
      Seitlich,
      Oben
    }


    #region Konstruktor

    /// <summary>
    /// Subscribes to the model first, then takes the window name from the model; AktiveAnsicht
    /// starts as KEINE, so setting Vorn counts as a change and notifies.
    /// </summary>
    public CADViewModel(Model model)
    {
      _model = model;

      _model.AktuellePositionGeändert += AktuellePositionGeändert;
      Fenstername = _model.Fenstername;
      FensternameAktiv = "";
      AktiveAnsicht = SeitenAnsicht.Vorn;
    }

    #endregion //Konstruktor

    #region Methoden

    /// <summary>
    /// Redraws the window currently stored in Fenstername.
    /// </summary>
    public void ZeichneNeu()
    {
      ZeichneNeu(Fenstername);
    }

    /// <summary>
    /// For three-view windows, draws with the active side view; for the print window, asks for no
    /// view and no position.
    /// </summary>
    public void ZeichneNeu(string fensterName)
    {
      Fenstername = fensterName;
      if (Is3SichtenZeichnung)
      {
        ZeichneNeu(fensterName, _aktiveAnsicht, null);
      }
      else
      {
        ZeichneNeu(fensterName, null);
      }

      FensternameAktiv = fensterName;
    }

    /// <summary>
    /// Draws a named position without a side view.
    /// </summary>
    public void ZeichneNeu(string fensterName, string positionName)
    {
      ZeichneNeu(fensterName, SeitenAnsicht.KEINE, positionName);
    }

    /// <summary>
    /// Does nothing unless the window name is one of the eight listed and CAD is initialised; for
    /// example, "Träger" with Seitlich and no position calls KSTObject.ZeichneCAD("Träger",
    /// Ansicht.Seitlich).
    /// </summary>
    public void ZeichneNeu(string fensterName, SeitenAnsicht ansicht, string positionName)
    {
      Fenstername = fensterName;
      if ((fensterName == FensternameTräger) ||
          (fensterName == FensternameEinwirkungen) ||
          (fensterName == FensternameStirnplatte) ||
          (fensterName == FensternameAnschluss) ||
          (fensterName == FensternameErgebnisLF1) ||
          (fensterName == FensternameErgebnisLF2) ||
          (fensterName == FensternameErgebnisMp) ||
          (fensterName == FensternameErgebnisStirnplatte))
      {
        if (IstCADInitialisiert)
        {
          if (positionName == null)
          {
            // Errors while drawing the current object are logged through Fehler.Info together with
            // the window name and are not passed on.
            try
            {
              if (ansicht == SeitenAnsicht.KEINE)
              {
                KSTObject.ZeichneCAD(fensterName);
              }
              else
              {
                KSTObject.ZeichneCAD(fensterName, IxlavioAnsicht(ansicht));
              }
            }
            catch (Exception e)
            {
              Fehler.Info("Fehler bei der Zeichnung " + fensterName, e);
            }
          }
          else
          {
            // Every position with a matching name is drawn, so duplicate names draw more than
            // once; an unknown name draws nothing.
            foreach (var pos in _model.Projekt)
            {
              if (pos.ItemPosName == positionName)
              {
                if (ansicht == SeitenAnsicht.KEINE)
                {
                  pos.ZeichneCAD(fensterName);
                }
                else
                {
                  pos.ZeichneCAD(fensterName, IxlavioAnsicht(ansicht));
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Maps the view enum to the drawing library's Ansicht; KEINE and Vorn both give Ansicht.Vorn.
    /// </summary>
    private Ansicht IxlavioAnsicht(SeitenAnsicht CADansicht)
    {
      if (CADansicht == SeitenAnsicht.Oben) return (Ansicht.Oben);
      else if (CADansicht == SeitenAnsicht.Seitlich) return (Ansicht.Seitlich);
      else return (Ansicht.Vorn);
    }



    #endregion //Methoden

    #region Eventhandling

    /// <summary>
    /// Keeps the shown drawing in step with the model's current position.
    /// </summary>
    private void AktuellePositionGeändert(object sender, EventArgs e)
    {
      ZeichneNeu();
    }
    #endregion //Eventhandling

    #region INotifyPropertyChanged

#pragma warning disable 67
    public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore 67
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }


    #endregion //INotifyPropertyChanged
  }
}
