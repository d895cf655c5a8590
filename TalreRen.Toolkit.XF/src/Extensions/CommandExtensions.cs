/*
 * Turns a command's CanExecute state into a stream of booleans, asking CanExecute again with the
 * same parameter each time CanExecuteChanged fires.
 */
using System.Windows.Input;
using System.Reactive.Linq;

namespace TalreRen.Toolkit.XF.Extensions
{
    public static class CommandExtensions
    {
        public static System.IObservable<bool> CanExecuteObservable(
            this ICommand command,
            object parameter         = null,
            bool   startWithCurrentValue = true)
        {
            if (command == null)
                return Observable.Return(false);

            var observable =  Observable
                .FromEventPattern(
                    h => command.CanExecuteChanged += h,
                    h => command.CanExecuteChanged -= h)
                .Select(_ => command.CanExecute(parameter));

            if(startWithCurrentValue)
                observable = observable.StartWith(command.CanExecute(parameter));

            return observable;
        }
    }
}
