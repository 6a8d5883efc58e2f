/*
 * Base user control for views built for a view model, plus the generic marker interface that ties
 * a view type to its view model type for ViewFactory registration. Each instance registers a
 * TextBox style that shows the first validation error as a tooltip. It makes itself the
 * DataContext, so XAML binds through its ViewModel property, which raises PropertyChanged on every
 * set.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GARRALIA.Wpf.ViewModel;

namespace GARRALIA.Wpf.View
{
    public interface IView<ViewModelType> where ViewModelType : IViewModel
    {
        ViewModelType ViewModel { get; set; }
    }

    public class View : UserControl, INotifyPropertyChanged
    {
        private IViewModel _viewModel;

        public View()
        {
            // The style and its error trigger are built and registered under this key.
            Style errorHandlerStyle = new Style(typeof(TextBox));
            
            var highlightError = new Trigger
            {
                Property = Validation.HasErrorProperty,
                Value = true
            };
            
            // The path reads Validation.Errors, takes item 0 and then its ErrorContent; the
            // trigger fires only while HasError is true, so the list has an item then.
            highlightError.Setters.Add(new Setter
            {
                Property = ToolTipProperty,
                Value = new Binding
                {
                    RelativeSource = RelativeSource.Self,
                    Path = new PropertyPath("(0)[0].ErrorContent", Validation.ErrorsProperty)
                }
            });

            errorHandlerStyle.Triggers.Add(highlightError);

            Resources.Add("ErrorNotificationStyle", errorHandlerStyle);
            
            // Bindings resolve against the view itself, so view-model members are reached as
            // ViewModel.Member.
            DataContext = this;
        }

        public IViewModel ViewModel
        {
            get
            {
                return _viewModel;
            }
            set
            {
                _viewModel = value;
                RaisePropertyChanged("ViewModel");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string name)
        {
            if (PropertyChanged == null) return;

            PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        public UserControl UserControl
        {
            get { return this; }
        }
    }
}
