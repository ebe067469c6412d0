using log4net;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Reflection;

namespace Solmevex
{
    /// <summary>
    /// Interaction logic for WindowSetRtuTime.xaml
    /// </summary>
    public partial class WindowSetRtuTime : Window
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        DispatcherTimer _SystemTimeTimer;
        public static RoutedCommand SetTimeCommand = new RoutedCommand();
        WindowMain _Parent;


        public WindowSetRtuTime(WindowMain parent)
        {
            InitializeComponent();

            //live current system time update
            DoSystemTimerUpdates();

            _Parent = parent;

            // initialise the specified time to the current system time.
            if (Properties.Settings.Default.UseLocalTimeInUi)
            {
                dateTimePickerSetTimeSpecified.Value = DateTime.Now;
            }
            else
            {
                dateTimePickerSetTimeSpecified.Value = DateTime.Now.ToUniversalTime();
            }
            

            if (Properties.Settings.Default.UseLocalTimeInUi)
            {
                labelDateTimeHeader.Content = Properties.Resources.LocalTime;
            }
            else
            {
                labelDateTimeHeader.Content = Properties.Resources.UtcTime;
            }

            // The text box was filled above, so it is not blank during the first tick interval.
            _SystemTimeTimer = new DispatcherTimer();
            _SystemTimeTimer.Tick += new EventHandler(systemTimeTimer_Tick);
            // 100 ms, so the whole-second text lags the clock by at most about one tick.
            _SystemTimeTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            _SystemTimeTimer.Start();
            this.Closed += (s, args) => _SystemTimeTimer.Stop();

            CommandBinding setTimeCommand = new CommandBinding(SetTimeCommand, ExecutedSetTimeCommand, CanExecuteRadioButtonSelected);
            this.CommandBindings.Add(setTimeCommand);//note: add the command bindings BEFORE calling acivate as this is where focus is set, and can result in un-updated button state.

            this.Activate();

        }

        /// <summary>
        /// This is executed every amount of time, and sets the system time read-only text field.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void systemTimeTimer_Tick(object sender, EventArgs e)
        {
            DoSystemTimerUpdates();
        }

        /// <summary>
        /// The text written here is parsed again by DateTime.Parse when the system time is sent, so
        /// it must stay in a format the current culture can read back.
        /// </summary>
        private void DoSystemTimerUpdates()
        {
            if (Properties.Settings.Default.UseLocalTimeInUi)
            {
                textBoxSetTimeSystem.Text = DateTime.Now.ToString();
            }
            else
            {
                textBoxSetTimeSystem.Text = DateTime.Now.ToUniversalTime().ToString();
            }
        }

        /// <summary>
        /// This is the actual set time command, which when invoked sends either the system time or the specified time
        /// to the connected PRTU (located in the Session member). Either time is sent as UTC.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutedSetTimeCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (radioButtonSetSytem.IsChecked == true)
            {
                // The time sent is the last displayed text, not the clock at the click.
                // Milliseconds are dropped and it may be one tick stale, e.g. a click at
                // 12:00:05.950 can send 12:00:05.
                DateTime systemTime = DateTime.Parse(textBoxSetTimeSystem.Text);
                // The parsed value has Kind Unspecified, which ToUniversalTime treats as local,
                // e.g. 12:00:00 at UTC+10 becomes 02:00:00. In UTC mode the text is already UTC
                // and is left alone.
                if (Properties.Settings.Default.UseLocalTimeInUi)
                {
                    systemTime = systemTime.ToUniversalTime();
                }

                // A false return is logged and reported, and the window stays open so the user can
                // retry.
                if (_Parent.Session.OpSetTimeLong(systemTime) == false)
                {
                    log.Error(Properties.Resources.ClockNotSet);
                    MessageBoxResult res = MessageBox.Show(Properties.Resources.SetPointClockFailed, AppHelper.GetAppHelper().Product + " " + Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    log.Debug(Properties.Resources.ClockSet + systemTime.ToString());
                }
            }
            else if (radioButtonSetTimeSpecified.IsChecked == true)
            {
                DateTime specTime = DateTime.Parse(dateTimePickerSetTimeSpecified.Text);
                // The picker shows local time in local mode, so it is converted like the system time.
                if (Properties.Settings.Default.UseLocalTimeInUi)
                    specTime = specTime.ToUniversalTime();

                if (_Parent.Session.OpSetTimeLong(specTime) == false)
                {
                    log.Error(Properties.Resources.ClockNotSet);
                    MessageBoxResult res = MessageBox.Show(Properties.Resources.SetPointClockFailed, AppHelper.GetAppHelper().Product + " " + Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    log.Debug(Properties.Resources.ClockSet + specTime.ToString());
                }
            }
        }

        /// <summary>
        /// Can execute if a radio button is checked, there is a PRTU connected and its in a connected (command) state.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CanExecuteRadioButtonSelected(object sender, CanExecuteRoutedEventArgs e)
        {
            if (radioButtonSetSytem.IsChecked == true || radioButtonSetTimeSpecified.IsChecked == true)
            {
                // Disabled while another session operation runs or the logger is not connected and
                // ready.
                if (_Parent.TalnoVelConnectedAndReady == true && _Parent.Session.OperationInProgress == false)
                {
                    // Setting the time is allowed only in the Command stack state.
                    if (_Parent.ConnectedRtuStack == StackValue.Command)
                    {
                        e.CanExecute = true;
                    }
                    else
                    {
                        e.CanExecute = false;
                    }
                }
                else
                {
                    e.CanExecute = false;
                }
            }
            else
            {
                e.CanExecute = false;
            }
        }
    }
}
