/*
 * OnPropertyChanged raises PropertyChanged, naming the calling member when no name is passed, and
 * does nothing without subscribers.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace IsokorbKST.ViewModels;

public class ViewModelBasis : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
