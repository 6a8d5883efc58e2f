/*
 * Implements a COM-visible full-screen WPF window that searches the project for text, optionally
 * within a distance of the current position, and lists the matches sorted by distance. Init must
 * run before Show or any search: it wraps the project pointer, keeps the map handles and the
 * originating table and record, and restores the last search settings from the current user's
 * registry. DoFind writes those settings back and runs getResults on a background task under a
 * cancellation token, and its continuation updates the controls on the UI thread. Choosing a
 * result raises CloseForm with GOTO, centers the map on that feature, and closes unless a handler
 * cancelled; any other close raises CloseForm with CANCEL.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using GARRALIA.GeoDb;
using GARRALIA.GeoDb.Search;

namespace MidaLia.UniversalDataForms
{
    /// <summary>
    /// WPF search dialog that finds features in the project and centers the map on the selected one.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfaces(typeof(_IWPFSummaryFormEvents))]
    [System.Runtime.InteropServices.Guid("07A09432-72A9-4F91-8AF1-6776CE333A5D")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public partial class WPFSummaryFormDlg : Window, IWPFSummaryForm
    {
        #region Interop Events
        /// <summary>
        /// ComVisible(false) keeps this delegate type out of the type library; COM clients get the
        /// events through the source interface named on the class, which is matched by event name.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public delegate void RecordSelectionChangedEventHandler(IntPtr ipTable, int iRecord);
        public event RecordSelectionChangedEventHandler RecordSelectionChanged;

        /// <summary>
        /// Handlers may set bCancelClose to true to keep the window open; Window_Closing and
        /// GotoFeature read it back.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public delegate void CloseFormEventHandler(ref bool bCancelClose, IntPtr ipTable, int iRecord,SUMMARY_DIALOG_EXIT summary_dialog_exit);
        /// <summary>
        /// Raised by Window_Closing with CANCEL and by GotoFeature with GOTO; whatever a handler
        /// leaves in bCancelClose decides whether the window stays open.
        /// </summary>
        public event CloseFormEventHandler CloseForm;

        #endregion

        #region Member Variables
        /// <summary>
        /// Built in Init from the global data's project pointer and handed to SearchHelper on every
        /// search, so Init must come before DoFind.
        /// </summary>
        private GARRALIA.GeoDb.Project           m_project = null;
        private LorreDex.GlobalData m_globaldata = null;
        /// <summary>
        /// Created in Init and used only by GotoFeature to select the chosen feature and center the
        /// map on it.
        /// </summary>
        private GalsaTor.FormsUtil   m_formutil;


        System.Windows.Threading.DispatcherTimer m_dispatcherTimer = new DispatcherTimer();

        /// <summary>
        /// The record that was current when the dialog opened; GotoFeature passes it to the map
        /// together with the chosen result.
        /// </summary>
        private IntPtr _originalTable;
        private int    _originalRecord;

        private IntPtr _hwndMapPtr;
        private IntPtr _hMapPtr;
        /// <summary>
        /// Init copies the ref argument once, so later changes to the caller's variable are not
        /// seen here.
        /// </summary>
        private float  _zoom;
        private IntPtr _llTopLeftPtr;

        /// <summary>
        /// The Init flag only opens the keyboard when the registry text-pad setting is also on; see
        /// the focus handlers.
        /// </summary>
        private bool m_bUseOnScreenKeyboard;

        /// <summary>
        /// Replaced on every find; DoCancel cancels whichever source was made last.
        /// </summary>
        CancellationTokenSource tokenSource;
        CancellationToken cancellationToken;

        /// <summary>
        /// Set only by GotoFeature, just before it closes, so Window_Closing does not report CANCEL
        /// after GOTO.
        /// </summary>
        private bool m_bClosingAfterGoto = false;
        #endregion Member Variables

        #region Constructors and Destructors
        public WPFSummaryFormDlg()
        {
            InitializeComponent();
            ResizeDialog();
            // Keeps the window sized to the primary screen after a resolution or orientation
            // change.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(DisplaySettingsChangedHandler);
        }

        /// <summary>
        /// Resize the dialog the size of the display
        /// </summary>
        private void ResizeDialog()
        {
            //Get Screen Height & Width
            var h = SystemParameters.PrimaryScreenHeight;
            // SystemParameters reports device-independent units, matching the Width and Height the
            // window uses.
            var w = SystemParameters.PrimaryScreenWidth;

            //Resize Dialog
            this.Height = h;
            this.Width = w;
            // Capping MaxHeight and MaxWidth stops the window from growing past the primary
            // screen.
            this.MaxHeight = h;
            this.MaxWidth = w;

            //Position Dialog at the top left
            Top  = 0;
            Left = 0;
        }

        /// <summary>
        /// Display settings have been changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DisplaySettingsChangedHandler(object sender, EventArgs e)
        {
            // re-measure and setup
            this.ResizeDialog();
        }

        #endregion Constructors and Destructors

        #region Public Methods
        public void Init(
            bool                bUseOnScreenKeyboard,
            IntPtr              ipTable,
            int                 iRecord,
            LorreDex.GlobalData iglobaldata,
            IntPtr              hwndMapPtr,
            IntPtr              hMapPtr,
            IntPtr              llTopLeftPtr,
            ref float           zoom)
        {
            m_bUseOnScreenKeyboard = bUseOnScreenKeyboard;
            m_globaldata = iglobaldata;
            // Needs m_globaldata to be non-null; a null argument fails here before any state after
            // this line is set.
            m_project = new GARRALIA.GeoDb.Project((IntPtr)m_globaldata.ProjectPtr);
            m_formutil = new GalsaTor.FormsUtil();

            _originalRecord = iRecord;
            _originalTable  = ipTable;

            _hwndMapPtr     = hwndMapPtr;
            _hMapPtr        = hMapPtr;
            _zoom           = zoom;
            _llTopLeftPtr   = llTopLeftPtr;

            try
            {
                // Registry.GetValue returns null when the key does not exist, so on first use
                // ToString throws and the catch writes 5000, which also creates the key the later
                // reads need.
                string lastSearchDistance = LastSearchDistance;
            }
            catch
            {
                LastSearchDistance = "5000";
            }
            // A stored -1 shows 5000; an empty value keeps the default text from the markup.
            if (LastSearchDistance == "-1") searchDistance.Text = "5000";
            else if (LastSearchDistance != "") searchDistance.Text = LastSearchDistance;
            // Safe to read here because the distance step above has made sure the registry key
            // exists.
            if (LastSearchString != "") inputText.Text = LastSearchString;

            //update strings
            noResultsLabel.Content = Properties.Resources.ClickFindToContinue;
            noResultsLabel.Visibility = Visibility.Visible;
            resultItems.Visibility = Visibility.Hidden;
            cancelButton.IsEnabled = false;
           
            // Reads the stored choice; an unparsable stored value yields false.
            spatialFilterCheckbox.IsChecked = SearchByDistance;

            if (Keyboard != null)
            {
                // Set alignment
                Keyboard.VerticalAlignment = VerticalAlignment.Bottom;
                Keyboard.HorizontalAlignment = HorizontalAlignment.Left;

                // Change size of keyboard
                Keyboard.Width = 1080;
                Keyboard.Height = 480;

                #region Get Dimention of device
                //==========================================
                var h = SystemParameters.PrimaryScreenHeight;
                var w = SystemParameters.PrimaryScreenWidth;
                // On a portrait screen the height shrinks by the same ratio. For example, on an
                // 800 wide portrait screen the ratio is 1080 / 800 = 1.35, so the width becomes 800
                // and the height about 356.
                if (w < h)
                {
                    //portrait
                    if (Keyboard.Width > w)
                    {
                        var ratio = Keyboard.Width / w;
                        Keyboard.Width = w;
                        Keyboard.Height = Keyboard.Height / ratio;
                    }
                }
                else
                {
                    //landscape
                    if (Keyboard.Height > h)
                    {
                        var ratio = Keyboard.Height / h;
                        Keyboard.Height = h;
                        Keyboard.Width = Keyboard.Width * ratio;
                    }
                }
                // Final clamp so that, whichever branch ran, neither dimension exceeds the screen.
                if (Keyboard.Height > h)
                    Keyboard.Height = h;
                if (Keyboard.Width > w)
                    Keyboard.Width = w;
                //==========================================
                #endregion

                // Set position
                Keyboard.VerticalOffset = -0.75 * h;
                Keyboard.HorizontalOffset = 50;

                // Set where the keyboard should be scoped to,
                // in this case it would be the Window (itself) but it could be a
                // container if you dont want the keyboard to show over the top of the
                // window its self, also that container needs to have a higher z-order than
                // the highest element on the page
                Keyboard.PlacementTarget = this;

                // Close the keyboard to start with
                Keyboard.IsOpen = false;
            }
        }

        /// <summary>
        /// this.Show() here is the parameterless Window overload, not a recursive call; Hide keeps
        /// the window and its results for a later Show.
        /// </summary>
        public void Show(bool bShow)
        {
            if (bShow)
                this.Show();
            else
                this.Hide();
        }
        #endregion

        #region WPF UI Implementation

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // With no subscriber, closing always goes ahead. With one, the closing event reports
            // CANCEL unless GotoFeature began the close, which has already reported GOTO.
            if (this.CloseForm != null && !m_bClosingAfterGoto)
            {
                bool bCancelClose = false;
                CloseForm(ref bCancelClose, IntPtr.Zero, -1, SUMMARY_DIALOG_EXIT.CANCEL);
                // A handler that sets bCancelClose keeps the window open.
                e.Cancel = bCancelClose;
            }
        }

        /// <summary>
        /// The keyboard is shut first, since Close can still be cancelled by a CloseForm handler in
        /// Window_Closing.
        /// </summary>
        private void DoCloseForm(object sender, RoutedEventArgs e)
        {
            //Hide the keyboard
            Keyboard.IsOpen = false;

            Close();
        }

        /// <summary>
        /// The keyboard opens only when the registry text-pad setting is on and Init allowed the
        /// on-screen keyboard; the registry is read on every focus change.
        /// </summary>
        private void queryOnFocus(object sender, RoutedEventArgs e)
        {
            if (UseTextInputPad)
            {
                Keyboard.IsOpen = m_bUseOnScreenKeyboard;
            }
        }

        /// <summary>
        /// With the text pad off, the keyboard is left as it is.
        /// </summary>
        private void queryLostFocus(object sender, RoutedEventArgs e)
        {
            if (UseTextInputPad)
            {
                Keyboard.IsOpen = false;
            }
        }

        private void distanceGotFocus(object sender, EventArgs e)
        {
            if (UseTextInputPad)
            {
                Keyboard.IsOpen = m_bUseOnScreenKeyboard;
            }
        }

        private void distanceLostFocus(object sender, EventArgs e)
        {
            if (UseTextInputPad)
            {
                Keyboard.IsOpen = false;
            }
        }

        private void SpatialFilterOptionChanged(object sender, RoutedEventArgs e)
        {
            // The null checks below cover the handler running while the window's elements are
            // still being built.
            bool spatialFilterChecked = (bool)(sender as CheckBox).IsChecked;
            if (searchDistance != null)
                searchDistance.IsEnabled = spatialFilterChecked;
            if (Keyboard != null)
                Keyboard.IsOpen = false;
        }

        /// <summary>
        /// Cancelling only signals the token; the search stops early only if FindString observes
        /// it, and the continuation in DoFind still runs and marks the count as cancelled.
        /// </summary>
        private void DoCancel(object sender, RoutedEventArgs e)
        {
            try
            {
                if (tokenSource != null)
                {
                    tokenSource.Cancel();
                }
            }
            catch(Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Clears old results, puts the UI in a busy state, saves the search settings, then
        /// searches in the background; the find, close and cancel buttons swap enabled states until
        /// the continuation restores them.
        /// </summary>
        private void DoFind(object sender, RoutedEventArgs e)
        {
            resultItems.ItemsSource = new List<Result>();
            noResultsLabel.Visibility = Visibility.Hidden;

            //prep UI for search
            FindProgressIndicator.Visibility = Visibility.Visible;
            findButton.IsEnabled = false;
            closeFindButton.IsEnabled = false;
            cancelButton.IsEnabled = true;
            resultCountLabel.Visibility = Visibility.Hidden;
            resultsFoundText.Visibility = Visibility.Hidden;

            string distanceStr = "";
            double distance = -1;
            // An unparsable distance such as "abc" is replaced by 5000 in the box, and that text
            // is what gets saved and searched.
            if(!Double.TryParse(searchDistance.Text, out distance))
            {
                searchDistance.Text = "5000";
            }
            distanceStr = searchDistance.Text;

            if (spatialFilterCheckbox.IsChecked == true)
            {
                SearchByDistance = true;
            }
            else
            {
                SearchByDistance = false;
            }

            // Settings are persisted before the search starts, so the next Init restores them even
            // if this search is cancelled.
            LastSearchDistance = distanceStr;
            LastSearchString = inputText.Text;

            //start search
            tokenSource = new CancellationTokenSource();
            cancellationToken = tokenSource.Token;

            Task<List<Result>> t = getResultsAsync(inputText.Text, distanceStr, (bool)spatialFilterCheckbox.IsChecked, cancellationToken);

            // The continuation runs whether the task succeeded, failed or was cancelled early, so
            // the UI always leaves its busy state.
            t.ContinueWith((_t) =>
            {
                // An exception from getResults is observed here and treated as an empty result
                // list, so the UI leaves its busy state.
                List<Result> results = _t.Exception == null ? _t.Result : new List<Result>();

                // Controls belong to the UI thread, so every update from the continuation goes
                // through Dispatcher.Invoke.
                this.Dispatcher.Invoke((Action)(() =>
                {
                    FindProgressIndicator.Visibility = Visibility.Hidden;
                    findButton.IsEnabled = true;
                    closeFindButton.IsEnabled = true;
                    cancelButton.IsEnabled = false;
                    resultCountLabel.Visibility = Visibility.Visible;
                    resultsFoundText.Visibility = Visibility.Visible;


                    resultItems.ItemsSource = results;
                    resultCountLabel.Content = results.Count();

                    // Whatever was found before cancellation is still listed; only the count is
                    // prefixed, for example "[Canceled] 3".
                    if (cancellationToken.IsCancellationRequested)
                    {
                        resultCountLabel.Content = "[Canceled] " + resultCountLabel.Content;
                    }

                    //transition stuff
                    resultsFoundText.Visibility = Visibility.Visible;
                    // An empty list shows the no-results message instead of the list.
                    if (results.Count() == 0)
                    {
                        //show empty message
                        noResultsLabel.Content = Properties.Resources.NoResultsFound;
                        noResultsLabel.Visibility = Visibility.Visible;
                        resultItems.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        //transition to results view
                        noResultsLabel.Visibility = Visibility.Hidden;
                        resultItems.Visibility = Visibility.Visible;
                    }

                    // The fade plays after every completed search, empty or not.
                    fadeResultsPanelIn();
                }));
            });
        }

        private void fadeResultsPanelIn()
        {
            Storyboard storyboard = new Storyboard();
            TimeSpan duration = TimeSpan.FromMilliseconds(1000);

            // Creates a DoubleAnimation to animate the Opacity property from 
            // 0 to 1 over one second.
            DoubleAnimation outerCircleAnimation = new DoubleAnimation()
            {
                From = 0,
                To = 1,
                Duration = new Duration(duration)
            };
            Storyboard.SetTargetName(outerCircleAnimation, resultItems.Name);
            // Image.OpacityProperty is the inherited UIElement.OpacityProperty, so it animates the
            // results list.
            Storyboard.SetTargetProperty(outerCircleAnimation, new PropertyPath(System.Windows.Controls.Image.OpacityProperty));
            storyboard.Children.Add(outerCircleAnimation);

            // Begin the animation.
            storyboard.Begin(resultItems);
        }

        /// <summary>
        /// The token is not given to StartNew, so the work always starts; only getResults receives
        /// it.
        /// </summary>
        private Task<List<Result>> getResultsAsync(string input, string distance, bool filterByDistance, CancellationToken token)
        {
            return Task.Factory.StartNew(() =>
            {
                return getResults(input, distance, filterByDistance, token);
            });
        }

        /// <summary>
        /// Runs off the UI thread, using only its arguments and m_project; it must not touch
        /// controls.
        /// </summary>
        private List<Result> getResults(string inputString, string searchDistance, bool filterByDistance, CancellationToken token)
        {
            SearchHelper sh = new SearchHelper(m_project);
            double distance = 0.0;
            // A distance that does not parse stays 0.
            Double.TryParse(searchDistance, out distance);

            double lat=0, lon=0;
            // The current position is tried first; if that call fails, the screen center is used
            // as the reference for distances.
            bool result = GARRALIA.Maplib.Navigation.NavigationGetCurrentPositionInLatLong(out lat, out lon);
            if(!result)
                result = GARRALIA.Maplib.Navigation.NavigationGetCenterOfScreenPositionInLatLong(ref lat, ref lon);
            sh.CurrentLat = lat;
            sh.CurrentLong = lon;

            // The distance string is passed to SetSearchDistanceInFeet; with the filter off, the
            // whole project is searched.
            if (filterByDistance)
                sh.SetSearchDistanceInFeet(distance);
            else
                sh.ClearSpatialFilter();
            sh.FindString(inputString, token);

            List<Result> results = new List<Result>();
            foreach (Result r in sh.Results)
            {
                // Each search result is copied into a new Result object with the same fields
                // before sorting.
                results.Add(
                    new Result
                    {
                        FeatureName = r.FeatureName,
                        MatchDescription = r.MatchDescription,
                        FeatureFriendlyName = r.FeatureFriendlyName,
                        RecordId = r.RecordId,
                        TablePointer = r.TablePointer,
                        Distance = r.Distance,
                        DistanceLabel = r.DistanceLabel
                    }
                );
            }

            // Sorted nearest first; OrderBy is stable, so distances 300, 120, 120 come out as 120,
            // 120, 300 with the two 120s in search order.
            return results.OrderBy(it=> it.Distance).ToList();
        }

        private void GotoFeature(object sender, RoutedEventArgs e)
        {
            // Each result row's button has its Result as DataContext, which supplies the table
            // pointer and record to go to.
            Result item = (Result)(sender as Button).DataContext;
            bool bCancelClose = false;
            if (this.CloseForm != null)
            {
                // CloseForm is raised before the map moves, and the map is centered whether or not
                // a handler cancels the close.
                CloseForm(ref bCancelClose, item.TablePointer, item.RecordId, SUMMARY_DIALOG_EXIT.GOTO);
            }

            m_formutil.SelectAndCenterFeature(
                (int)this._hwndMapPtr,
                (int)this._hMapPtr,
                (int)this._llTopLeftPtr,
                this._zoom,
                (int)this._originalTable,
                this._originalRecord,
                (int)item.TablePointer,
                item.RecordId);
            // The window stays open if a handler asked to cancel; otherwise Window_Closing does
            // not raise CloseForm a second time.
            if (!bCancelClose)
            {
                m_bClosingAfterGoto = true;
                Close();
            }
        }
        #endregion WPF UI Implementation

        #region Properties
        /// <summary>
        /// Property our text search string
        /// </summary>
        private string LastSearchString
        {
            // The getter throws if the registry key is missing, since GetValue then returns null;
            // Init creates the key before reading this.
            get
            {
                return Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\GARRALIA\Summary Dlg", @"LastTouchSearch", @"").ToString();
            }
            set
            {
                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\GARRALIA\Summary Dlg", @"LastTouchSearch", value);
            }
        }

        /// <summary>
        /// Property our distance string
        /// </summary>
        private string LastSearchDistance
        {
            // Stored as text in the same registry key as the search string; Init maps a stored -1
            // to 5000.
            get
            {
                return Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\GARRALIA\Summary Dlg", @"LastTouchSearchDistance", @"").ToString();
            }
            set
            {
                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\GARRALIA\Summary Dlg", @"LastTouchSearchDistance", value);
            }
        }
        /// <summary>
        /// Determines whether the search will be within a certain distance of the current position or the entire project DB
        /// </summary>
        private bool SearchByDistance
        {
            get
            {
                // A bool passed to Registry.SetValue is stored as the string True or False, which
                // bool.TryParse reads back; when the value is absent, the false default reads as
                // False.
                string resultString = Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\GARRALIA\Summary Dlg", @"SearchByDistance", false).ToString();
                bool result = true;
                // On failure TryParse sets result to false, so an unparsable value means no
                // distance filter despite the true initializer.
                bool.TryParse(resultString, out result);
                return result;
            }
            set
            {
                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\GARRALIA\Summary Dlg", @"SearchByDistance", value);
            }
        }

        /// <summary>
        /// Determines whether the soft keyboard will be used to request input
        /// </summary>
        private bool UseTextInputPad
        {
            get
            {
                // Anything other than 0 turns the pad on, including an unset or unparsable value,
                // which counts as -1.
                string resultString = (Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\GARRALIA\Text Pad", @"Use Pad", @"") ?? @"").ToString();
                int resultInt = -1;
                if (!int.TryParse(resultString, out resultInt)) resultInt = -1;

                if (resultInt == 0) // 0=virtual keyboards DISABLED
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Property our use keyboard registry value
        /// </summary>
        private bool UseNumberInputPad
        {
            get
            {
                string resultString = (Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\GARRALIA\Number Pad", @"Use Pad", @"") ?? @"").ToString();
                int resultInt = -1;
                // Unlike UseTextInputPad, a failed parse leaves resultInt at 0, so an unset or
                // unparsable value turns this pad off.
                int.TryParse(resultString, out resultInt);

                if (resultInt == 0) // 0=virtual keyboards DISABLED
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        #endregion Properties
    }
}
