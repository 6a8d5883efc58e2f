/*
 * Base for view models driven by an IViewManager, holding the breadcrumb text, the enabled state
 * of next and previous, and the commands bound to those actions. Each command is created on first
 * access and asks the matching Enabled flag. Setting a flag raises PropertyChanged and then
 * CanExecuteChanged, so bound controls query the command again. By default Previous asks the view
 * manager to close this view model if it is on top, while Next is left to subclasses. OnShown and
 * OnClosed fire the Shown and Closed events.
 */
using System;
using System.Windows.Input;
using System.Windows.Threading;
using GARRALIA.Wpf.View;

namespace GARRALIA.Wpf.ViewModel
{
    public abstract class ViewManagerViewModel : ViewModel, IViewManagerViewModel
    {
        protected readonly IViewManager _viewManager;
        private string _breadCrumbSummary;
        private bool _previousEnabled;
        private bool _nextEnabled;
        private DelegateCommand _nextCommandDelegate;
        private DelegateCommand _previousCommandDelegate;
     
        public event EventHandler Shown;

        public abstract string BreadCrumbTitle { get; }

        protected ViewManagerViewModel(IViewManager viewManager)
        {
            _viewManager = viewManager;
            // Going back is enabled by default; no command exists yet at this point, so only
            // PropertyChanged is raised.
            PreviousEnabled = true;
        }

        public string BreadCrumbSummary
        {
            get
            {
                return _breadCrumbSummary;
            }
            set 
            {
                if (_breadCrumbSummary != value)
                {
                    _breadCrumbSummary = value;
                    RaisePropertyChanged("BreadCrumbSummary");
                }
            }
        }

        public bool PreviousEnabled
        {
            get { return _previousEnabled; }
            // Unlike NextEnabled, this raises on every set and refreshes PreviousCommand once created.
            set
            {
                _previousEnabled = value;
                RaisePropertyChanged("PreviousEnabled");
                if (_previousCommandDelegate != null)
                    _previousCommandDelegate.RaiseCanExecuteChanged();
            }
        }

        public bool NextEnabled
        {
            get { return _nextEnabled; }
            set
            {
                // The equality guard means setting the same value again raises nothing, so
                // NextCommand is queried again only on a real change.
                if (_nextEnabled != value)
                {
                    _nextEnabled = value;
                    RaisePropertyChanged("NextEnabled");
                    if (_nextCommandDelegate != null)
                        _nextCommandDelegate.RaiseCanExecuteChanged();
                }
            }
        }

        public bool NextIsFinish { get; set; }

        #region Commands
        
        public ICommand NextCommand
        {
            // Created lazily and cached, so every binding shares one command and
            // RaiseCanExecuteChanged reaches all of its subscribers; the command parameter is
            // ignored.
            get { return _nextCommandDelegate ?? (_nextCommandDelegate = new DelegateCommand(param => Next(), 
                param => NextEnabled)); }
        }

        public ICommand PreviousCommand
        {
            get
            {
                return _previousCommandDelegate ?? (_previousCommandDelegate = new DelegateCommand(param => Previous(), 
                    param => PreviousEnabled));
            }
        }

        #endregion
        
        #region Actions

        public virtual void Previous()
        {
            // The bool result of CloseIfOnTop is not checked here.
            _viewManager.CloseIfOnTop(this);
        }
        
        public abstract void Next();   
        #endregion

        #region Event Propogaters

        public event EventHandler Closed;

        public virtual void OnClosed()
        {
            if (Closed != null)
                Closed(this, new EventArgs());
        }

        public virtual void OnShown()
        {
            if (Shown != null)
                Shown(this, new EventArgs());
        }

        #endregion
    }
}
