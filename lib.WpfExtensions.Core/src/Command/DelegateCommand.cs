/*
 * Wraps delegates as a WPF ICommand: each New overload adapts a parameterless, object-typed or
 * typed delegate into one object-taking execute delegate plus an optional predicate, which
 * CanExecute and Execute then call. CanExecuteChanged is raised only by RaiseCanExecuteChanged,
 * which goes through the dispatcher from SetDispatcher when one has been set.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;
using System.Windows.Threading;

namespace lib.WpfExtensions.Core.Command
{
    public class DelegateCommand : ICommand
    {
        private readonly Predicate<object> _canExecute;
        private readonly Action<object> _execute;
        /// <summary>
        /// Null until SetDispatcher is called; after that, CanExecuteChanged handlers run through
        /// it.
        /// </summary>
        private Dispatcher _dispatcher;

        private DelegateCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // Only execute is required; a null canExecute makes the command executable for any
            // parameter.
            if (execute == null) throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        public static DelegateCommand New(Action execute)
        {
            // The command parameter is ignored, and the wrapper calls the parameterless delegate.
            return new DelegateCommand(obj => execute(), null);
        }

        public static DelegateCommand New(Action execute, Func<bool> canExecute)
        {
            return new DelegateCommand(obj => execute(), obj => canExecute());
        }

        public static DelegateCommand New(Action<object> execute)
        {
            return new DelegateCommand(execute, null);
        }

        public static DelegateCommand New(Action<object> execute, Predicate<object> canExecute)
        {
            return new DelegateCommand(execute, canExecute);
        }

        public static DelegateCommand New<T>(Action<T> execute)
        {
            return new DelegateCommand(
                obj =>
                    {
                        // A parameter that cannot be cast to T fails here, when the command runs,
                        // not when it is created.
                        T param = CastParam<T>(obj);
                        execute(param);
                    },
                null);
        }
        public static DelegateCommand New<T>(Action<T> execute, Predicate<T> canExecute)
        {
            return new DelegateCommand(
                obj =>
                    {
                        T param = CastParam<T>(obj);
                        execute(param);
                    },
                obj =>
                {
                    T param = CastParam<T>(obj);
                    return canExecute(param);
                }
                );
        }

        /// <summary>
        /// Casts the raw parameter; on a mismatch it reports in debug builds and then rethrows the
        /// same InvalidCastException.
        /// </summary>
        private static T CastParam<T>(object obj)
        {
            try
            {
                return (T)obj;
            }
            catch (InvalidCastException)
            {
                Debug.WriteLine("The argument passed to the command is of the wrong type. Check your code.");
                Debug.Fail("The argument passed to the command is of the wrong type. Check your code.");
                throw;
            }
        }

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return this._canExecute == null || this._canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            this._execute(parameter);
        }

        public event EventHandler CanExecuteChanged;

        #endregion

        public void RaiseCanExecuteChanged()
        {
            // Copied to a local so that a handler removed after the null check does not leave a
            // null delegate to call.
            EventHandler handler = CanExecuteChanged;
            if (handler == null) return;

            if (_dispatcher != null)
                _dispatcher.Invoke(() => handler(this, EventArgs.Empty));
            else
                handler(this, EventArgs.Empty);
        }

        public void SetDispatcher(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }
    }
}
