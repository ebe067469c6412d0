using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Medina;
using Microsoft.Win32;
using PointCommon;
using Trend = Medina.Trend;

namespace Solmevex
{
    /// <summary>
    /// Reads the trends held on the connected RTU through the session's trend operations, shows
    /// them, uploads their data and saves it as a CSV file with TrendExport.
    /// </summary>
    public partial class WindowUploadTrends : Window
    {
        /// <summary>
        /// What the main window does with this window when trends are transferred.
        /// </summary>
        public enum RequestedOperationEnum
        {
            StackChange,
            Scale,
            UserSensorDef
        }

        public RequestedOperationEnum RequestedOperation { get; set; }

        /// <summary>
        /// The step of the trend walk waiting for the session: each trend operation completes as
        /// Trending, so the window keeps its own place in the walk.
        /// </summary>
        private enum Step
        {
            None,
            List,
            Info,
            Read
        }

        private Step _step = Step.None;
        private int _index;
        private Trend[] _trends = new Trend[0];
        private WindowMain _mainWindow;
        private PointConfiguration _uploadedPcc;
        private string _uploadedPccFileSpec;

        /// <summary>
        /// The configuration uploaded from the RTU; its analogue scaling is applied to the trend
        /// values.
        /// </summary>
        public string UploadedPccFileSpec
        {
            get { return _uploadedPccFileSpec; }
            set
            {
                _uploadedPccFileSpec = value;
                bool isAllData = false;
                bool isModbus = false;
                PointConfiguration pcc = null;
                if (value != null && PointConfigurationSerializer.ReadPccFile(ref pcc, value, ref isAllData, ref isModbus))
                {
                    _uploadedPcc = pcc;
                    ApplyScalingIfNecessary();
                }
            }
        }

        public WindowUploadTrends()
        {
            InitializeComponent();
        }

        private MedinaSession Session
        {
            get { return _mainWindow.Session; }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _mainWindow = Owner as WindowMain;
            Session.OperationCompleted += Session_OperationCompleted;
            UpdateTrendInfo();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            Session.OperationCompleted -= Session_OperationCompleted;
        }

        /// <summary>
        /// Reads the list of trends from the RTU, then the information of each trend.
        /// </summary>
        public void UpdateTrendInfo()
        {
            if (!Session.OperationInProgress && Session.OpTrendList())
            {
                _step = Step.List;
                textBlockStatus.Text = "Reading trend list...";
            }
        }

        /// <summary>
        /// Writes the scaled text of every analogue trend value whose point is scaled in the
        /// uploaded configuration. Without an uploaded configuration the values stay raw.
        /// </summary>
        public void ApplyScalingIfNecessary()
        {
            if (_uploadedPcc == null)
            {
                return;
            }
            foreach (Trend trend in _trends)
            {
                AnalogueInputPoint point = _uploadedPcc.Points.Find(p => p.Number == trend.Point.Number && p is AnalogueInputPoint) as AnalogueInputPoint;
                if (trend.PointType != TrendPointType.Analogue || point == null || !point.Scaled)
                {
                    continue;
                }
                if (trend.TrendDataAnalogue != null)
                {
                    foreach (TrendDataEntry<short> entry in trend.TrendDataAnalogue.TrendDataArray)
                    {
                        entry.ScaledValueString = point.ValueChangeScaling.ConvertRawToScaled(entry.Value).ToString();
                    }
                }
                if (trend.TrendBigData != null)
                {
                    foreach (TrendDataEntry<AnalogueValue> entry in trend.TrendBigData.TrendDataArray)
                    {
                        entry.ScaledValueString = point.ValueChangeScaling.ConvertRawToScaled(entry.Value.ValueI32).ToString();
                    }
                }
            }
            listViewTrends.Items.Refresh();
        }

        private void buttonRefresh_Click(object sender, RoutedEventArgs e)
        {
            UpdateTrendInfo();
        }

        private void buttonUpload_Click(object sender, RoutedEventArgs e)
        {
            if (_trends.Length > 0 && !Session.OperationInProgress)
            {
                _step = Step.Read;
                _index = 0;
                textBlockStatus.Text = "Uploading trends...";
                ReadTrend();
            }
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "CSV files (*.csv)|*.csv";
            dialog.FileName = "Trends.csv";
            if (dialog.ShowDialog() == true)
            {
                Rtu rtu = Session.ConnectedRtu;
                string serial = _uploadedPcc != null ? _uploadedPcc.DeviceId : rtu.OutstationNumber.ToString();
                if (new TrendExport().Export(dialog.FileName, rtu.TrendLists, serial, Solmevex.Properties.Settings.Default.UseLocalTimeInUi, rtu.FirmwareVersionShort))
                {
                    textBlockStatus.Text = "Trends saved";
                }
            }
        }

        private void ReadTrend()
        {
            // Big reads fill the store TrendExport writes for the same firmware.
            Session.OpTrendRead(_trends[_index], Session.ConnectedRtu.FirmwareVersionShort >= (int)FirmwareVersion.LOG_COMS_FIRMWARE_BIG_TREND_START_INDEX);
        }

        private void ReadInfo()
        {
            Trend trend = _trends[_index];
            Session.OpTrendInfo(trend.PointType, Convert.ToByte(trend.Point.Number), trend.Type, trend.Interval);
        }

        /// <summary>
        /// Moves the walk on when the session's trend operation ends. A trend read that pages
        /// starts its next page from inside the completion, so while the session is still busy
        /// the walk waits for that page.
        /// </summary>
        private void Session_OperationCompleted(object sender, OperationCompletedEventArgs e)
        {
            Dispatcher.BeginInvoke((Action)delegate
            {
                if (e.Operation != MedinaSession.Operations.Trending || _step == Step.None || Session.OperationInProgress)
                {
                    return;
                }
                if (e.CompletionState != MedinaSession.OperationCompletionState.OK)
                {
                    textBlockStatus.Text = "Trend transfer failed: " + e.CompletionState;
                    _step = Step.None;
                    return;
                }
                switch (_step)
                {
                    case Step.List:
                        _trends = Session.ConnectedRtu.TrendLists.TrendListArray;
                        listViewTrends.ItemsSource = _trends;
                        _index = 0;
                        _step = Step.Info;
                        if (_trends.Length > 0)
                        {
                            ReadInfo();
                            return;
                        }
                        break;
                    case Step.Info:
                        _index++;
                        if (_index < _trends.Length)
                        {
                            ReadInfo();
                            return;
                        }
                        break;
                    case Step.Read:
                        _index++;
                        if (_index < _trends.Length)
                        {
                            ReadTrend();
                            return;
                        }
                        ApplyScalingIfNecessary();
                        break;
                }
                if (_step == Step.Info)
                {
                    // Information for a trend the list did not hold is added as a new trend.
                    _trends = Session.ConnectedRtu.TrendLists.TrendListArray;
                    listViewTrends.ItemsSource = _trends;
                }
                textBlockStatus.Text = _step == Step.Read ? "Trends uploaded" : "Trend list read";
                _step = Step.None;
                listViewTrends.Items.Refresh();
            });
        }
    }
}
