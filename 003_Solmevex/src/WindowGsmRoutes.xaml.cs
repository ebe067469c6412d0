/*
 * Lets the user edit a point configuration's list of GSM routes in a dialog DataGrid and write it
 * back on OK. The constructor copies the configuration's routes into an observable list bound to
 * the grid and registers five routed commands, each paired with a CanExecute handler that WPF
 * polls to enable its button. Add, delete and move act only on that copy. The OK handler clears
 * the configuration's list, refills it in grid order and hooks change events that set Dirty. Add,
 * delete and OK are disabled while Validator.IsValid reports the window invalid.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using PointCommon;

namespace Solmevex
{

    /// <summary>
    /// Interaction logic for WindowGsmRoutes.xaml
    /// </summary>
    public partial class WindowGsmRoutes : Window
    {

        /// <summary>
        /// Kept so the OK handler can write the edited routes back into the configuration passed to
        /// the constructor.
        /// </summary>
        PointConfiguration _pointConfiguration;
        /// <summary>
        /// Indicator that the DataContext has been modified.
        /// </summary>
        bool _dirty; 
        /// <summary>
        /// Set only by the handlers hooked up in the OK handler, so it stays false if the dialog is
        /// closed without OK.
        /// </summary>
        public bool Dirty { get { return _dirty; } set { _dirty = value; } }

        GprsNumberCollection _gsmNumbers;
        public GprsNumberCollection GsmNumbers
        {
            get { return this._gsmNumbers; }
            set { this._gsmNumbers = value; }
        }


        /// <summary>
        /// Holds the working copy the grid shows and edits. Only the list is new: its RouteGsm
        /// items are the same objects the configuration holds, so editing a row's fields changes
        /// them directly, while adds, deletes and reordering stay here until OK.
        /// </summary>
        ObservableCollection<RouteGsm> _routes;
        public ObservableCollection<RouteGsm> Routes
        {
            get { return this._routes; }
        }

        /// <summary>
        /// Commands.
        /// </summary>
        public static RoutedCommand AddContactNumberCommand = new RoutedCommand();
        public static RoutedCommand DeleteContactNumberCommand = new RoutedCommand();
        public static RoutedCommand MoveNumberUpCommand = new RoutedCommand();
        public static RoutedCommand MoveNumberDownCommand = new RoutedCommand();
        public static RoutedCommand OkCommand = new RoutedCommand();


        public WindowGsmRoutes(PointConfiguration p)
        {
            InitializeComponent();
            // XAML bindings resolve against this window's own properties, such as Routes.
            this.DataContext = this;

            _pointConfiguration = p;
            _routes = new ObservableCollection<RouteGsm>(p.GsmNumbers);
            dataGridContactNumbers.ItemsSource = Routes;

            // Add commands. The 'Button' were added in the XAML for clarity. These could be easily data bound if required.
            CommandBinding cbRouteAdd = new CommandBinding(AddContactNumberCommand, ExecutedAddContactNumberCommand, CanExecuteCommandAddNumber);
            CommandBinding cbRouteDelete = new CommandBinding(DeleteContactNumberCommand, ExecutedDeleteContactNumberCommand, CanExecuteDelete);
            CommandBinding cbRouteMoveUp = new CommandBinding(MoveNumberUpCommand, ExecutedMoveNumberUpCommand, CanExecuteMoveUp);
            CommandBinding cbRouteMoveDown = new CommandBinding(MoveNumberDownCommand, ExecutedMoveNumberDownCommand, CanExecuteMoveDown);
            CommandBinding cbRouteOk = new CommandBinding(OkCommand, ExecutedOkCommand, CanExecuteNumberNoValidationErrors);
            // Bound on the window so commands raised by buttons inside it route here.
            this.CommandBindings.Add(cbRouteAdd);
            this.CommandBindings.Add(cbRouteDelete);
            this.CommandBindings.Add(cbRouteMoveUp);
            this.CommandBindings.Add(cbRouteMoveDown);
            this.CommandBindings.Add(cbRouteOk);
        }

        private void ExecutedAddContactNumberCommand( object sender, ExecutedRoutedEventArgs e)
        {
            RouteGsm routeNumber = new RouteGsm();
            // New rows start with this prefix already filled in.
            routeNumber.GsmNumber = "+44";
            _routes.Add(routeNumber);
            dataGridContactNumbers.Items.Refresh();
        }

        /// <summary>
        /// Deletes the currently selected row in the DataGrid.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutedDeleteContactNumberCommand( object sender, ExecutedRoutedEventArgs e)
        {
            int i = dataGridContactNumbers.SelectedIndex;
            if( _routes == null )
            {
                throw new InvalidOperationException( "ExecutedDeleteContactNumberCommand() _gsmNumbers == null");
            }

            // A negative index is not caught here; CanExecuteDelete and the Delete-key handler
            // only call this with a selection of 0 or more.
            if( i >= _routes.Count)
            {
                throw new ArgumentOutOfRangeException("ExecutedDeleteContactNumberCommand()  selected index = "+i+
                                                               ", Count = "+_routes.Count+". Out of range." );
            }

            RouteGsm Route = _routes[i];
            bool b = _routes.Remove( Route);
            dataGridContactNumbers.Items.Refresh();
        }

        /// <summary>
        /// Moves the currently selected row in the DataGrid up.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutedMoveNumberUpCommand( object sender, ExecutedRoutedEventArgs e)
        {
            // The postfix decrement passes the old index as the source, then sets SelectedIndex
            // one lower before the target is read, so selected row 3 moves to 2.
            _routes.Move( dataGridContactNumbers.SelectedIndex--, dataGridContactNumbers.SelectedIndex);
            // The first decrement selected the neighbouring row, which the move then shifted down.
            // Decrementing again puts the selection back on the moved row.
            dataGridContactNumbers.SelectedIndex--;
        }

        /// <summary>
        /// Moved the currently selected row in the DataGrid down.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutedMoveNumberDownCommand( object sender, ExecutedRoutedEventArgs e)
        {
            // Mirror of move up: with row 2 selected, this calls Move(2, 3).
            _routes.Move( dataGridContactNumbers.SelectedIndex++, dataGridContactNumbers.SelectedIndex);
            dataGridContactNumbers.SelectedIndex++;
        }

        private void ExecutedOkCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // The handler is attached before the configuration list is cleared, so the clear
            // itself sets Dirty and saving zero routes is not lost.
            _pointConfiguration.GsmNumbers.CollectionChanged+= new NotifyCollectionChangedEventHandler(GsmNumbers_CollectionChanged);
            // Rebuilds the configuration's list from scratch so its order matches the grid.
            _pointConfiguration.GsmNumbers.Clear();
            foreach( RouteGsm r in Routes)
            {
                RouteGsm Route = r;
                
                _pointConfiguration.GsmNumbers.Add(Route);
                // Hooked so that later edits to a saved route's fields also set Dirty.
                if (Route != null)
                    Route.PropertyChanged += new PropertyChangedEventHandler(observable_PropertyChanged);
            }

            // Setting DialogResult closes a window shown with ShowDialog and reports true to the
            // caller.
            this.DialogResult = true;
        }

        void observable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _dirty = true;
        }

        void GsmNumbers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _dirty = true;
        }
        private void CanExecuteMoveUp( object sender, CanExecuteRoutedEventArgs e)
        {
            // Row 0 cannot move up, and an empty selection (-1) fails this test too.
            if( dataGridContactNumbers.SelectedIndex > 0)
                e.CanExecute = true;
            else
                e.CanExecute = false;
        }

        private void CanExecuteMoveDown( object sender, CanExecuteRoutedEventArgs e)
        {
            if( dataGridContactNumbers.SelectedIndex >= 0)
            {
                // When the last row is selected, CanExecute is left at its default of false.
                if( dataGridContactNumbers.SelectedIndex < _routes.Count - 1)
                    e.CanExecute = true;
            }
            else
                e.CanExecute = false;
        }

        private void CanExecuteDelete( object sender, CanExecuteRoutedEventArgs e)
        {
            // Needs both a selected row and a window that Validator.IsValid accepts.
            if( dataGridContactNumbers.SelectedIndex >= 0)
                if (Validator.IsValid(this))
                    e.CanExecute = true;
                else
                    e.CanExecute = false;
            else
                e.CanExecute = false;
        }

        private void CanExecuteNumberNoValidationErrors(object sender, CanExecuteRoutedEventArgs e)
        {
            if(Validator.IsValid(this))
                e.CanExecute = true;
            else
                e.CanExecute = false;
        }

        private void CanExecuteCommandAddNumber(object sender, CanExecuteRoutedEventArgs e)
        {
            if (Validator.IsValid(this))
                if( _routes.Count < 12)
                    e.CanExecute = true;
                else
                    e.CanExecute = false;
            else
                e.CanExecute = false;
        }

        /// <summary>
        /// Enables the user to delete a row from the DataGrid by typing in DEL.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridContactNumbers_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The preview event reaches this window before the grid itself reacts to the key.
            if (Key.Delete == e.Key)
            {
                if (dataGridContactNumbers.SelectedIndex >= 0)
                    if (Validator.IsValid(this))
                    {
                        // This calls the handler directly and skips the command's CanExecute,
                        // which is why the same selection and validity checks are repeated just
                        // above. The handler does not read its event arguments, so null is passed.
                        ExecutedDeleteContactNumberCommand(sender, null);
                    }
            }
        }
    }
}
