using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace Solmevex
{
    /// <summary>
    /// Lists the configured points of the configuration open in the main window, and follows the
    /// changes the main window reports.
    /// </summary>
    public partial class WindowPointsListSummary : Window
    {
        private WindowMain _mainWindow;

        public WindowPointsListSummary()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _mainWindow = Owner as WindowMain;
            _mainWindow.PropertyChanged += MainWindow_PropertyChanged;
            RefreshPoints();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            _mainWindow.PropertyChanged -= MainWindow_PropertyChanged;
        }

        private void MainWindow_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RefreshPoints();
        }

        /// <summary>
        /// The same points the tab sets show: those configured for use.
        /// </summary>
        private void RefreshPoints()
        {
            dataGridPoints.ItemsSource = _mainWindow.PointConfig.Points.Where(p => p.IsConfigured).ToList();
        }
    }
}
