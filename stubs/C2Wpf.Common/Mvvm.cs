// Stand-in for the C2Wpf.Common library: only the members this project calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

namespace C2Wpf.Common.Mvvm
{
    /// <summary>
    /// Base for view models: raises PropertyChanged when a property takes a new value.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetProperty<T>(ref T field, T value, string strPropertyName)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(strPropertyName));
        }
    }

    /// <summary>
    /// A command that runs an action and can always execute.
    /// </summary>
    public class RelayCommand : RelayCommand<object>
    {
        public RelayCommand(Action execute) : base(parameter => execute())
        {
            if (execute == null)
            {
                throw new ArgumentNullException(nameof(execute));
            }
        }
    }

    /// <summary>
    /// A command that runs an action on its parameter and can always execute.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> m_execute;

        public RelayCommand(Action<T> execute)
        {
            m_execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            m_execute((T)parameter);
        }
    }

    /// <summary>
    /// Shows messages to the user; the host supplies it.
    /// </summary>
    public interface IMessageBoxService
    {
        void ShowWarning(string strMessage);

        void Show(Exception exception, string strMessage);
    }
}
