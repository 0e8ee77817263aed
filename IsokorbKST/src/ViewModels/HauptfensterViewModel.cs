/*
 * Creates one help command and turns its execution into the ZeigeHilfeKommandoAusgelöst event,
 * which sub view models share by reusing the same command object.
 */
using System;
using Sollavex.Gemeinsam.Allgemein;
using IsokorbKST.Models;
using System.Windows.Input;


namespace IsokorbKST.ViewModels
{
    /// <summary>
    /// Das HauptfensterViewModel hält die generischen Elemente, die für mehrere UnterViewModels verwendet werden
    /// </summary>
    public class HauptfensterViewModel : ViewModelBasis
    {
        #region Felder

        private Model _model;
        private bool _nachweisLf1Ok;
        /// <summary>
        /// Raised with EventArgs.Empty; with no handler attached, executing the help command does
        /// nothing.
        /// </summary>
        public event EventHandler ZeigeHilfeKommandoAusgelöst;

        #endregion

        #region Eigenschaften

        public ICommand ZeigeHilfeKommando { get; private set; }

        #endregion

        #region Konstruktor

        public HauptfensterViewModel(Model model) : base()
        {
            _model = model;
            // ZeigeHilfeFenster ignores the command parameter, so any parameter bound to the
            // command has no effect.
            ZeigeHilfeKommando = new RelayKommando(ZeigeHilfeFenster);
        }

        #endregion

        #region Methoden

        private void AktualisiereModelEigenschaften()
        {

        }

        #endregion

        #region Kommando zeigt Hilfe
        private void ZeigeHilfeFenster(object obj)
        {
            SendeZeigeHilfeKommandoAusgelöst();
        }

        #endregion

        #region Ereigniss Zeigt Hilfe 

        private void SendeZeigeHilfeKommandoAusgelöst()
        {
            ZeigeHilfeKommandoAusgelöst?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
