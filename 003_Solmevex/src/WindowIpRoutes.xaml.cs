/*
 * Provides a dialog for editing a PointConfiguration's GPRS routes, APN credentials,
 * authentication and network operator. The constructor copies the configuration's routes into ten
 * fixed rows of IP, port and protocol controls, and loads the other settings into window
 * properties. Nothing is written back to the configuration until the OK command runs.
 * ExecutedOkCommand rebuilds the route list from the rows through SetRouteData, stopping at the
 * first row with an error. It then replaces the configuration's routes, copies the other settings,
 * and attaches handlers that set Dirty. A search box filters the operator list into a popup of
 * clickable entries built by SetNetworkOperator, and the port text boxes block typing or pasting
 * that would not form a port from 1 to 65535.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using PointCommon;

namespace Solmevex
{
    /// <summary>
    /// Interaction logic for WindowIpRoutes.xaml
    /// </summary>
    public partial class WindowIpRoutes : Window, INotifyPropertyChanged

    {
       /// <summary>
       /// Configuration being edited; it is read in the constructor and by the visibility property,
       /// and is changed only by ExecutedOkCommand.
       /// </summary>
       private PointConfiguration point;
       /// <summary>
       /// Backing field of Dirty; it is set to true by the change handlers that ExecutedOkCommand
       /// attaches to the configuration's route collection and to each saved route, and nothing in
       /// this class resets it.
       /// </summary>
       private bool dirty;
       /// <summary>
       /// Backing delegate for PropertyChanged; the event's add and remove accessors combine
       /// handlers into it, and NotifyPropertyChanged invokes it.
       /// </summary>
       private PropertyChangedEventHandler PropertyChangedEventHandler;
       /// <summary>
       /// Ten rows of IP control, port text box and protocol combo box, in display order; the
       /// constructor puts route n into row n, and ExecutedOkCommand walks the rows in this order
       /// to rebuild the routes.
       /// </summary>
       private List<Tuple<Control, Control, Control>> portControlCollection;
       public bool Dirty { get { return dirty; } set { dirty = value; } }
       public event PropertyChangedEventHandler PropertyChanged
               {
                   add { PropertyChangedEventHandler += value; }
                   remove { PropertyChangedEventHandler -= value; }
       }

        /// <summary>
        /// Shared by every instance; each window binds it in its constructor to ExecutedOkCommand,
        /// and the command is enabled only while Validator.IsValid accepts the window.
        /// </summary>
        public static RoutedCommand OkCommand = new RoutedCommand();



        /// <summary>
        /// The row list is filled after InitializeComponent because the named controls it stores
        /// are assigned only when the XAML is loaded.
        /// </summary>
        public WindowIpRoutes(PointConfiguration p)
        
        {
            portControlCollection = new List<Tuple<Control, Control, Control>>();
            InitializeComponent();

            // Bindings in the XAML resolve against this window's own properties.
            DataContext = this;
            point = p;

            // Fills NetworkOperatorProvider.NetworkOperators, which is indexed and searched below.
            NetworkOperatorProvider.PopulateNetworkProviders();

          



            portControlCollection.Add(new Tuple<Control, Control,Control>(IpControl1, PortControl1,CbControl1));
            portControlCollection.Add(new Tuple<Control, Control, Control>(IpControl2, PortControl2, CbControl2));
            portControlCollection.Add(new Tuple<Control, Control, Control>(IpControl3, PortControl3, CbControl3));
            portControlCollection.Add(new Tuple<Control, Control, Control>(IpControl4, PortControl4, CbControl4));
            portControlCollection.Add(new Tuple<Control, Control, Control>(IpControl5, PortControl5, CbControl5));
            portControlCollection.Add(new Tuple<Control, Control, Control>(IpControl6, PortControl6, CbControl6));
            portControlCollection.Add(new Tuple<Control, Control, Control>(IpControl7, PortControl7, CbControl7));
            portControlCollection.Add(new Tuple<Control, Control, Control>(IpControl8, PortControl8, CbControl8));
            portControlCollection.Add(new Tuple<Control, Control, Control>(IpControl9, PortControl9, CbControl9));
            portControlCollection.Add(new Tuple<Control, Control, Control>(IpControl10, PortControl10, CbControl10));



            routes = new ObservableCollection<RouteGprs>(p.GprsNumbers);

            for (int row = 0; row < Routes.Count; row++)
            {
                ((IPControl)portControlCollection[row].Item1).Text = Routes[row].GprsEndPointIP.Address.ToString();
                ((TextBox)portControlCollection[row].Item2).Text = Routes[row].GprsEndPointIP.Port.ToString();
                ((ComboBox)portControlCollection[row].Item3).SelectedItem = Routes[row].MediaProtocol;

            }

          
            // Settings are copied into window properties so that closing without OK leaves the
            // configuration unchanged.
            ApnName  = point.ApnName;
            ApnUserName  = point.ApnUserName;
            ApnPassword = point.ApnPassword;

            Authentication = point.Authentication;
            NetworkOperatorSelection = point.NetworkOperatorSelection;

            // Defaults are an empty custom operator and the first listed operator, which stay in
            // place when no list selection is stored.
            selectedNetworkOperatorCustom = "";
            SelectedNetworkOperatorFromList = NetworkOperatorProvider.NetworkOperators[0];

            networkOperatorSearchTextBox.Text = SelectedNetworkOperatorFromList.ToString();

            // In list mode the stored value is the operator's MCC followed by its MNC, so MCC 234
            // and MNC 15 match a stored "23415". The match is added to the popup and selected, and
            // the popup's border is hidden so the list does not appear open on load.
            if (NetworkOperatorSelection == NetworkOperatorSelectionType.List)
            {
                if (!string.IsNullOrEmpty(point.NetworkOperator))
                {

                    
                    var networkOperator = NetworkOperatorProvider.NetworkOperators.First(x => string.Concat(x.MCC, x.MNC) == point.NetworkOperator);
                    SetNetworkOperator(networkOperator);

                    SelectedNetworkOperatorFromList = networkOperator;
                    networkOperatorSearchTextBox.Text = networkOperator.ToString();

                    (((networkOperatorSearchPopup.Parent as ScrollViewer).Parent as Border).Visibility) = Visibility.Hidden;
                }


            }
            else
            {
                // In custom mode the stored string is kept as typed and written back unchanged on
                // OK.
                selectedNetworkOperatorCustom = point.NetworkOperator;
            }

            CommandBinding okCommandBinding = new CommandBinding(OkCommand,ExecutedOkCommand,CanExecuteNumberNoValidationErrors);
            CommandBindings.Add(okCommandBinding);




        }


        public string ApnName { get; set; }
        public string ApnUserName { get; set; }
        public string ApnPassword { get; set; }
        public AuthenticationType Authentication { get; set; }

        private NetworkOperatorSelectionType networkOperatorSelection;
        /// <summary>
        /// This is the only property here that raises PropertyChanged, and it does so only when the
        /// value actually changes.
        /// </summary>
        public NetworkOperatorSelectionType NetworkOperatorSelection
        {
            get
            {


                return networkOperatorSelection;
            }
            set

            {
                if (networkOperatorSelection != value)
                {
                    networkOperatorSelection = value;
                    NotifyPropertyChanged("NetworkOperatorSelection");
                }
            }

        }



        private string selectedNetworkOperatorCustom;
        
        /// <summary>
        /// Operator text saved when NetworkOperatorSelection is not List.
        /// </summary>
        public string SelectedNetworkOperatorCustom
        {
            get { return selectedNetworkOperatorCustom; }
            set { selectedNetworkOperatorCustom = value; }
        }


        private NetworkOperatorProvider.NetworkOperator selectedNetworkOperatorFromList;

        /// <summary>
        /// Operator saved as MCC plus MNC when NetworkOperatorSelection is List; it is set only by
        /// the constructor and by clicking a popup entry.
        /// </summary>
        public NetworkOperatorProvider.NetworkOperator SelectedNetworkOperatorFromList 
        {
            get { return selectedNetworkOperatorFromList; }
            set { selectedNetworkOperatorFromList = value; }
            
        }




        private ObservableCollection<RouteGprs> routes;
        /// <summary>
        /// The collection reference never changes; ExecutedOkCommand clears and refills it in
        /// place.
        /// </summary>
        public ObservableCollection<RouteGprs> Routes
        {
            get
            {
                return routes;
            }
        }

        public Visibility VisbilityMediaProtocolControls
        {
            // Hidden for every configuration.
            get { return Visibility.Hidden; }
        }

        public Visibility VisbilityNetworkOperatorControls
        {
            get
            {

                // The operator controls are shown for every modem type except Gsm.
                if (point.Modem != ModemType.Gsm)
                {
                    return Visibility.Visible;
                }

                return Visibility.Hidden;
            }
        }

  

       



        /// <summary>
        /// Clears and rebuilds Routes from all ten rows in order. If SetRouteData reports an error,
        /// the method returns before the configuration is touched and the dialog stays open. Rows
        /// with both fields empty add nothing, so saving can produce fewer routes than there are
        /// rows.
        /// </summary>
        private void ExecutedOkCommand(object sender, ExecutedRoutedEventArgs e)
        {
            Routes.Clear();

            foreach (var item in portControlCollection)
            {
                var ipControl = (IPControl)item.Item1;
                var portTextBox = (TextBox)item.Item2;
                var cbBoxProtocol = (ComboBox)item.Item3;
                if (!SetRouteData(ipControl, portTextBox, cbBoxProtocol))
                {
                    return;
                }
            }

            // point.GprsNumbers must be an ObservableCollection for the cast below. The handler is
            // added before Clear, so saving zero routes also sets Dirty.
            point.GprsNumbers.CollectionChanged += GprsNumbers_CollectionChanged;
            point.GprsNumbers.Clear();

            // Each non-null saved route gets a handler, so a later change to any of its properties
            // marks the configuration dirty.
            foreach (var item in Routes)
            {
                point.GprsNumbers.Add(item);
                if (item != null)
                {
                    item.PropertyChanged += observable_PropertyChanged;
                }

            }

            point.ApnName = ApnName;
            point.ApnUserName = ApnUserName;
            point.ApnPassword = ApnPassword;
            point.Authentication = Authentication;
            point.NetworkOperatorSelection = NetworkOperatorSelection;

            if (NetworkOperatorSelection == NetworkOperatorSelectionType.List)
            {
                // For example, a list operator with MCC 310 and MNC 260 is saved as "310260".
                point.NetworkOperator = string.Concat(SelectedNetworkOperatorFromList.MCC, SelectedNetworkOperatorFromList.MNC);
            }
            else
            {
                point.NetworkOperator = SelectedNetworkOperatorCustom;
            }

            // Setting DialogResult closes a window opened with ShowDialog and reports success to
            // the caller.
            DialogResult = true;
        }

        void observable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            Dirty = true;

        }
        void GprsNumbers_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            Dirty = true;
        }



        /// <summary>
        /// WPF queries this again as focus and input change, so OK is enabled only while
        /// Validator.IsValid accepts this window.
        /// </summary>
        private void CanExecuteNumberNoValidationErrors(object sender, CanExecuteRoutedEventArgs e)
        {
            if (Validator.IsValid(this))
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Returns true when the text should be rejected. The fragment is appended to the end of
        /// the current text, and the result must parse as an integer from 1 to 65535. For example,
        /// "6553" plus "6" gives 65536 and returns true, "80" plus "8" gives 808 and returns false,
        /// and "0" alone returns true.
        /// </summary>
        private static bool IsValidPort(string textBoxText, string newTextFragment)
        {
            int result;
            if (!int.TryParse(textBoxText + newTextFragment, out result) || result < 1 || result > 65535)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Setting Handled to true discards the typed text. Any typing while text is selected is
        /// discarded. Otherwise the new character is checked as if appended at the end, whatever
        /// the caret position.
        /// </summary>
        private void PortTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            //we dont allow replacing the whole second text
            if (((TextBox)sender).SelectionLength > 0)
            {

                e.Handled = true;
                return;

            }

            e.Handled = IsValidPort(((TextBox)sender).Text, e.Text);
        }

        private void PortTextBox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                var paste = (String)e.DataObject.GetData(typeof(String));
                // A paste is checked on its own, because the null fragment adds nothing, and is
                // not combined with the existing text; pastes that are not text are cancelled.
                if (IsValidPort(paste, null))
                {
                    e.CancelCommand();
                }
            }
            else
            {
                e.CancelCommand();
            }

        }



        /// <summary>
        /// Rebuilds the popup on every text change. Empty text leaves the popup empty and hides its
        /// border. Otherwise the border is shown and one entry is added for each operator whose
        /// display text contains the typed text, ignoring case. If nothing matches, a single
        /// message line appears instead. Typing never changes the selected operator; only clicking
        /// an entry does.
        /// </summary>
        private void NetworkOperatorTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var newOperatorEntered = false;
            var border = (((networkOperatorSearchPopup.Parent as ScrollViewer).Parent as Border));
            var tbText = (sender as TextBox).Text;
            var clearOnly = false;
            if (tbText.Length == 0)
            {
                networkOperatorSearchPopup.Children.Clear();
                border.Visibility = Visibility.Hidden;
                clearOnly = true;
            }
            else
            {
                border.Visibility = Visibility.Visible;
            }
            networkOperatorSearchPopup.Children.Clear();
            if (!clearOnly)
            {
                for (int i = 0; i < NetworkOperatorProvider.NetworkOperators.Count; i++)
                {
                    if (NetworkOperatorProvider.NetworkOperators[i].ToString().ToLower().Contains(tbText.ToLower()))
                    {
                        SetNetworkOperator(NetworkOperatorProvider.NetworkOperators[i]);
                        newOperatorEntered = true;

                    }

                }

                if (!newOperatorEntered)
                {
                    networkOperatorSearchPopup.Children.Add(new TextBlock() { Text = "No network operators found matching your search string." });
                }
            }

        }

        /// <summary>
        /// Adds one clickable entry for the operator to the popup, highlighted while the mouse is
        /// over it. Clicking copies the entry's text into the search box, selects the first
        /// operator whose display text equals it, and hides the popup's border. If two operators
        /// share the same display text, the first one in the list is selected.
        /// </summary>
        private void SetNetworkOperator(NetworkOperatorProvider.NetworkOperator networkOperator)
        {
            var textBlock = new TextBlock();
            textBlock.Text = networkOperator.ToString();
            textBlock.Margin = new Thickness(5, 5, 5, 5);
            textBlock.Cursor = Cursors.Hand;

            textBlock.MouseLeftButtonUp += (isender, temp) =>
            {

                networkOperatorSearchTextBox.Text = ((TextBlock)isender).Text;

                SelectedNetworkOperatorFromList = NetworkOperatorProvider.NetworkOperators.First(p => p.ToString() == networkOperatorSearchTextBox.Text);
                (((networkOperatorSearchPopup.Parent as ScrollViewer).Parent as Border).Visibility) = Visibility.Hidden;

            };

            textBlock.MouseEnter += (isender, temp) =>
            {
                (isender as TextBlock).Background = Brushes.PeachPuff;

            };

            textBlock.MouseLeave += (isender, temp) =>
            {
                (isender as TextBlock).Background = Brushes.Transparent;


            };


            networkOperatorSearchPopup.Children.Add(textBlock);


        }



        private bool SetRouteData(IPControl ipControl, TextBox endpointPortTextBox, ComboBox mediaProtocolType)
        {

            if (ipControl.Text.Length > 0)
            {

                if (endpointPortTextBox.Text.Length > 0)
                {
                    var gprsRoute = new RouteGprs(ipControl.Text + ":" + endpointPortTextBox.Text, RouteGprs.EndPointType.Gprs, (MediaProtocolType)mediaProtocolType.SelectedItem, 0);
                    Routes.Add(gprsRoute);

                    return true;
                }
                else
                {
                    MessageBoxResult resau = MessageBox.Show("Please type in a connection port for " + ipControl.Name, AppHelper.GetAppHelper().Product + " Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
            }
            else
            {

                if (endpointPortTextBox.Text.Length > 0)
                {
                    MessageBox.Show("Please type in a IP address or delete port number for " + ipControl.Name, AppHelper.GetAppHelper().Product + " Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Raises PropertyChanged through the backing delegate and does nothing when no handler is
        /// attached.
        /// </summary>
        protected void NotifyPropertyChanged(String propertyName = "")
        {
            if (PropertyChangedEventHandler != null)
            {
                this.PropertyChangedEventHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
