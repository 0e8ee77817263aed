/*
 * Command that runs the action it is built with, handing on the command parameter; it can always
 * execute.
 */
using System;
using System.Windows.Input;

namespace IsokorbKST.ViewModels;

public class RelayKommando : ICommand
{
    private readonly Action<object> _aktion;

    public RelayKommando(Action<object> aktion)
    {
        _aktion = aktion;
    }

    public bool CanExecute(object parameter) => true;

    public void Execute(object parameter) => _aktion(parameter);

    public event EventHandler CanExecuteChanged { add { } remove { } }
}
