/*
 * Base view model with one-time disposal through an OnDispose hook, and with change notification
 * sent on the dispatcher. The generic subclass holds a typed model that can also be reached
 * through the untyped IViewModelModel, which is how ViewModelFactory assigns it.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace GARRALIA.Wpf.ViewModel
{
    public abstract class ViewModel : IViewModel, INotifyPropertyChanged
    {
        protected bool _isDisposed { get; private set; }

        protected ViewModel()
        {
            _isDisposed = false;
        }

        public void Dispose()
        {
            try
            {
                if (!_isDisposed)
                {
                    OnDispose();
                    // The flag is set only after OnDispose returns, so if OnDispose throws the
                    // flag stays false and a later Dispose runs the hook again.
                    _isDisposed = true;
                }
            }
            catch (Exception)
            {

            }
        }

        protected virtual void OnDispose()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string name)
        {
            if (PropertyChanged == null) return;

            // Invoke is synchronous: RaisePropertyChanged returns only after the handlers have run
            // on the dispatcher thread.
            DispatcherHunter.Dispatcher.Invoke((RaisePropertyChangedDelegate)(() =>
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(name));
                }));
        }

        /// <summary>Raises PropertyChanged for the property the lambda names, e.g. () => Name.</summary>
        protected void RaisePropertyChanged<T>(System.Linq.Expressions.Expression<Func<T>> property)
        {
            // This works only when the lambda body is a plain member access, such as () => Name;
            // any other body fails the cast with InvalidCastException.
            RaisePropertyChanged(((System.Linq.Expressions.MemberExpression)property.Body).Member.Name);
        }

        private delegate void RaisePropertyChangedDelegate();
    }

    public class ViewModel<ModelType> : ViewModel, IViewModel<ModelType>, IViewModelModel
    {
        private ModelType _model;

        public ModelType Model
        {
            get { return _model; }
            set
            {
                _model = value;
                RaisePropertyChanged("Model");
            }
        }

        object IViewModelModel.Model
        {
            get { return _model; }
            set
            {
                _model = (ModelType)value;
                RaisePropertyChanged("Model");
            }
        }
    }
}
