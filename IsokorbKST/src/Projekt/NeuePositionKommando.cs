/*
 * Command that makes a new position through the PositionViewModel it is built with. CanExecute
 * always returns true, and nothing in the shown code raises CanExecuteChanged.
 */
using IsokorbKST.ViewModels;
using System;
using System.Windows.Input;

namespace IsokorbKST.Projekt
{
    public class NeuePositionKommando : ICommand
    {
        private PositionViewModel _viewModel;
        public NeuePositionKommando(PositionViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _viewModel.NeuePosition();
        }

        public event EventHandler CanExecuteChanged;
    }
}
