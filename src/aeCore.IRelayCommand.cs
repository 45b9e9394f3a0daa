using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace PririTia
{
    /// <summary>
    /// An interface for an untyped relay command.
    /// </summary>
    public interface IRelayCommand : ICommand
    {
        /// <summary>
        /// Notifies that the <see cref="ICommand.CanExecuteChanged"/> property has changed.
        /// </summary>
        void NotifyCanExecuteChanged();
    }

    /// <summary>
    /// An interface for a generic relay command.
    /// </summary>
    /// <typeparam name="T">Specifies the type of argument passed to the executed action.</typeparam>
    public interface IRelayCommand<in T> : IRelayCommand
    {
        /// <inheritdoc cref="ICommand.CanExecute(object?)"/>
        bool CanExecute(T parameter);

        /// <inheritdoc cref="ICommand.Execute(object?)"/>
        void Execute(T parameter);
    }
}
