/*
 * Shows a grid of selected analogue, digital, pulse-counter and string points from the RTU
 * connected through the owner WindowMain, and refreshes it every second. Points can be filtered
 * and reformatted against a point configuration read from a file. Window_Loaded attaches to the
 * owner and runs the first RefreshData, and the DispatcherTimer then calls RefreshData on each
 * tick. When connected, RefreshData rebuilds MonitorPoints from the session's RTU and rebinds the
 * DataGrid; when not connected, it disables the grid and records the user's sort so it can be put
 * back later. Setting UploadedPccFileSpec loads the configuration through DataContextChanged
 * before refreshing, while the window's placement is kept in application settings as XML, restored
 * in OnSourceInitialized and saved on closing.
 */
using Medina;
using PointCommon;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Serialization;
// The configuration points are PointCommon points; the connected RTU's points carry Medina natures.
using PointNature = PointCommon.Point.PointNature;
using StringPoint = PointCommon.StringPoint;

namespace Solmevex
{
    public partial class WindowMonitor : Window
    {
        /// <summary>
        /// Mirrors the Win32 RECT; IsOnScreen takes width as Right minus Left and height as Bottom
        /// minus Top, so Left 100 and Right 900 give a width of 800.
        /// </summary>
        public struct RECT
        {
            public int Left;          // x position of upper-left corner
            public int Top;           // y position of upper-left corner
            public int Right;         // x position of lower-right corner
            public int Bottom;        // y position of lower-right corner

            public RECT(int left, int top, int right, int bottom)
            {
                this.Left = left;
                this.Top = top;
                this.Right = right;
                this.Bottom = bottom;
            }
        }

        /// <summary>
        /// Field order and sequential layout follow the native WINDOWPLACEMENT so the struct can be
        /// passed to user32 by reference. NonSerialized only affects runtime binary serialization,
        /// so XmlSerializer still writes normalPosition, which IsOnScreen reads back.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        [System.Serializable]
        public struct WINDOWPLACEMENT
        {
            /// <summary>
            /// The native call needs the struct's size here; SetPlacement overwrites whatever the
            /// saved XML held before calling SetWindowPlacement.
            /// </summary>
            public int length;
            public int flags;
            /// <summary>
            /// Win32 show state; SetPlacement turns the minimized value 2 into the normal value 1
            /// before applying it.
            /// </summary>
            public int showCmd;
            public POINT minPosition;
            public POINT maxPosition;
            [System.NonSerialized()]
            public RECT normalPosition;
        }

        /// <summary>
        /// Win32 POINT, used for the minimized and maximized positions inside WINDOWPLACEMENT.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        [System.Serializable]
        public struct POINT
        {
            public int X;
            public int Y;

            public POINT(int x, int y)
            {
                this.X = x;
                this.Y = y;
            }
        }

        /// <summary>
        /// Converts a window's native placement to and from the XML string that is stored in
        /// application settings.
        /// </summary>
        public static class WindowPlacement
        {
            // P/Invoke constants
            private const int SW_SHOWNORMAL = 1;
            private const int SW_SHOWMINIMIZED = 2;

            // P/Invoke declarations
            [DllImport("user32.dll")]
            private static extern bool SetWindowPlacement(IntPtr hWnd, [In] ref WINDOWPLACEMENT lpwndpl);
            [DllImport("user32.dll")]
            private static extern bool GetWindowPlacement(IntPtr hWnd, out WINDOWPLACEMENT lpwndpl);

            /// <summary>
            /// Shared by both directions; one XmlSerializer for WINDOWPLACEMENT is built once and
            /// reused, since building one is costly.
            /// </summary>
            private static Encoding encoding = new UTF8Encoding();
            private static XmlSerializer xmlSerializer = new XmlSerializer(typeof(WINDOWPLACEMENT));

            /// <summary>
            /// Restores a placement from XML written by GetPlacement; null or empty text returns at
            /// once and leaves the window as it is.
            /// </summary>
            public static void SetPlacement(IntPtr windowHandle, string placementXml)
            {
                if (string.IsNullOrEmpty(placementXml))
                {
                    return;
                }

                byte[] xmlBytes = encoding.GetBytes(placementXml);

                try
                {
                    WINDOWPLACEMENT placement;
                    using (MemoryStream memoryStream = new MemoryStream(xmlBytes))
                    {
                        // Malformed XML makes Deserialize throw InvalidOperationException, caught
                        // below, so the window keeps its default placement.
                        placement = (WINDOWPLACEMENT)xmlSerializer.Deserialize(memoryStream);
                    }

                    // Recomputed from the managed layout instead of trusting the saved value,
                    // because the native call relies on it.
                    placement.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
                    // Cleared so no saved flag values are applied along with the position.
                    placement.flags = 0;
                    // A window closed while minimized reopens in its normal state; any other show
                    // state, such as maximized, is applied as saved.
                    placement.showCmd = (placement.showCmd == SW_SHOWMINIMIZED ? SW_SHOWNORMAL : placement.showCmd);
                    SetWindowPlacement(windowHandle, ref placement);
                }
                catch (InvalidOperationException)
                {
                    // Parsing placement XML failed.  Fail silently.
                }
            }

            /// <summary>
            /// Reads the native placement and serializes it to UTF-8 XML in memory, returning the
            /// text that Window_Closing stores in settings.
            /// </summary>
            public static string GetPlacement(IntPtr windowHandle)
            {
                WINDOWPLACEMENT placement;
                GetWindowPlacement(windowHandle, out placement);

                MemoryStream memoryStream = new MemoryStream();
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                using (XmlTextWriter xmlTextWriterA = xmlTextWriter)
                {
                    xmlSerializer.Serialize(xmlTextWriter, placement);
                    // The bytes written so far are copied out and decoded with the same UTF-8
                    // encoder that SetPlacement uses to encode the text again.
                    byte[] xmlBytes = memoryStream.ToArray();
                    string placementXml = encoding.GetString(xmlBytes);
                    return placementXml;
                }
            }

            /// <summary>
            /// Convenience overloads that resolve a WindowMain's handle through
            /// WindowInteropHelper; the handle is IntPtr.Zero until the window's source exists.
            /// </summary>
            public static void SetPlacement(WindowMain window, string placementXml)
            {
                SetPlacement(new WindowInteropHelper(window).Handle, placementXml);
            }

            public static string GetPlacement(WindowMain window)
            {
                return GetPlacement(new WindowInteropHelper(window).Handle);
            }
        }

        /// <summary>
        /// DispatcherTimer ticks run on the UI thread, so RefreshData can change the DataGrid and
        /// its ItemsSource directly.
        /// </summary>
        private DispatcherTimer dispatcherTimer = new DispatcherTimer();
        /// <summary>
        /// Owner cast to WindowMain in Window_Loaded; RefreshData reads the connection state and
        /// the session's RTU through it.
        /// </summary>
        private WindowMain _parentWindow;
        /// <summary>
        /// Set when the user sorts the grid or a saved sort is restored; it tells the disconnected
        /// branch of RefreshData to record the current sort.
        /// </summary>
        private bool _sorting = false;
        /// <summary>
        /// Sort column's SortMemberPath recorded on disconnect; it must equal the header text of
        /// the column at _displayIndex for the sort to be restored.
        /// </summary>
        private string _sortMemberPath;
        /// <summary>
        /// Direction recorded on disconnect; set back to null after one restore so later refreshes
        /// don't add the same sort again.
        /// </summary>
        private ListSortDirection? _sortDirection;
        /// <summary>
        /// DisplayIndex of the sorted column when the sort was recorded, used to find that column
        /// again on reconnect.
        /// </summary>
        private int _displayIndex;

        /// <summary>
        /// Null means no configuration is loaded; RefreshData then shows every point on the Id list
        /// exactly as the RTU reports it.
        /// </summary>
        private PointConfiguration _uploadedPcc = null;
        private string _uploadedPccFileSpec;

        /// <summary>
        /// Raises DataContextChanged only when the reference changes; assigning the instance
        /// already held does nothing.
        /// </summary>
        public PointConfiguration UploadedPcc
        {
            get { return _uploadedPcc; }
            set
            {
                if (value != _uploadedPcc)
                {
                    _uploadedPcc = value;
                    DataContextChanged("UploadedPcc");
                }
            }
        }

        /// <summary>
        /// A new path first loads that file through DataContextChanged and then calls RefreshData,
        /// so the grid is rebuilt against the new configuration in the same call.
        /// </summary>
        public string UploadedPccFileSpec
        {
            get { return _uploadedPccFileSpec; }
            set
            {
                if (value != _uploadedPccFileSpec)
                {
                    _uploadedPccFileSpec = value;
                    DataContextChanged("UploadedPccFileSpec");
                    RefreshData();
                }
            }
        }

        /// <summary>
        /// Cleared and refilled on each connected refresh; the same list instance is handed to the
        /// grid again as its ItemsSource.
        /// </summary>
        private List<Medina.Point> MonitorPoints = new List<Medina.Point>();

        /// <summary>
        /// Only RTU points whose Id appears here are shown: AI01 to AI48, DI01 to DI40, PC01 to
        /// PC16 and SP01 to SP20, each ending in R001. Contains runs a linear search for each point
        /// on each refresh.
        /// </summary>
        string[] pointIdsShowingChange = {
            "AI01R001", "AI02R001", "AI03R001", "AI04R001", "AI05R001", "AI06R001", "AI07R001", "AI08R001", "AI09R001", "AI10R001",
            "AI11R001", "AI12R001", "AI13R001", "AI14R001", "AI15R001", "AI16R001", "AI17R001", "AI18R001", "AI19R001", "AI20R001",
            "AI21R001", "AI22R001", "AI23R001", "AI24R001", "AI25R001", "AI26R001", "AI27R001", "AI28R001", "AI29R001", "AI30R001",
            "AI31R001", "AI32R001", "AI33R001", "AI34R001", "AI35R001", "AI36R001", "AI37R001", "AI38R001", "AI39R001", "AI40R001",
            "AI41R001", "AI42R001", "AI43R001", "AI44R001", "AI45R001", "AI46R001", "AI47R001", "AI48R001", "DI01R001", "DI02R001",
            "DI03R001", "DI04R001", "DI05R001", "DI06R001", "DI07R001", "DI08R001", "DI09R001", "DI10R001", "DI11R001", "DI12R001",
            "DI13R001", "DI14R001", "DI15R001", "DI16R001", "DI17R001", "DI18R001", "DI19R001", "DI20R001", "DI21R001", "DI22R001",
            "DI23R001", "DI24R001", "DI25R001", "DI26R001", "DI27R001", "DI28R001", "DI29R001", "DI30R001", "DI31R001", "DI32R001",
            "DI33R001", "DI34R001", "DI35R001", "DI36R001", "DI37R001", "DI38R001", "DI39R001", "DI40R001", "PC01R001", "PC02R001",
            "PC03R001", "PC04R001", "PC05R001", "PC06R001", "PC07R001", "PC08R001", "PC09R001", "PC10R001", "PC11R001", "PC12R001",
            "PC13R001", "PC14R001", "PC15R001", "PC16R001", "SP01R001", "SP02R001", "SP03R001", "SP04R001", "SP05R001", "SP06R001",
            "SP07R001", "SP08R001", "SP09R001", "SP10R001", "SP11R001", "SP12R001", "SP13R001", "SP14R001", "SP15R001", "SP16R001",
            "SP17R001", "SP18R001", "SP19R001", "SP20R001"
        };

        /// <summary>
        /// The timer starts here and keeps calling RefreshData until Window_Closing stops it;
        /// RefreshData reads _parentWindow, which Window_Loaded sets.
        /// </summary>
        public WindowMonitor()
        {
            InitializeComponent();
            // Refresh the point data periodically
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            // One-second refresh period.
            dispatcherTimer.Interval = new TimeSpan(0, 0, 1); // hr,min,sec
            dispatcherTimer.Start();
        }

        /// <summary>
        /// The window handle exists by the time this runs, so a saved placement can be applied
        /// before the window is first shown. A saved rectangle that fits on no screen's working
        /// area is ignored, and the window centres on its owner instead.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            if (IsOnScreen(Solmevex.Properties.Settings.Default.MonitorWindowPlacement))
            {
                WindowPlacement.SetPlacement(new WindowInteropHelper(this).Handle, Solmevex.Properties.Settings.Default.MonitorWindowPlacement);
            }
            else
            {
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            }
        }

        /// <summary>
        /// Stops the refresh timer, then saves the current placement so the next monitor window
        /// opens in the same place.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            dispatcherTimer.Stop();
            IntPtr winHan = new WindowInteropHelper(this).Handle;
            Solmevex.Properties.Settings.Default.MonitorWindowPlacement = WindowPlacement.GetPlacement(winHan);
            // Save writes the user settings; without it the new placement would only last until
            // the application exits.
            Solmevex.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Removing the handler before adding it keeps WindowMainChanged from being attached twice
        /// if Loaded is raised more than once.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _parentWindow = Owner as WindowMain;

            if (_parentWindow != null)
            {
                _parentWindow.PropertyChanged -= WindowMainChanged;
            }

            _parentWindow.PropertyChanged += WindowMainChanged;

            // Fills the grid at once instead of waiting for the first one-second tick.
            RefreshData();
            CurrentValueGetter.Instance.GetCurrentValues(this._parentWindow, this, CurrentValueGetter.CvType.Current);
        }

        /// <summary>
        /// True only when the saved normal rectangle lies wholly inside one screen's working area,
        /// so a window spanning two monitors counts as not on screen.
        /// </summary>
        public bool IsOnScreen(string xmlString)
        {
            long left = 0;
            long top = 0;
            long width = 0;
            long height = 0;

            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            XmlSerializer xs = new XmlSerializer(typeof(WINDOWPLACEMENT));

            byte[] xmlBytes = encoding.GetBytes(xmlString);
            // If the XML cannot be parsed, all four values stay at zero and the test below runs on
            // an empty rectangle at the origin.
            try
            {
                using (MemoryStream ms = new MemoryStream(xmlBytes))
                {
                    WINDOWPLACEMENT placement = (WINDOWPLACEMENT)xs.Deserialize(ms);
                    left = placement.normalPosition.Left;
                    top = placement.normalPosition.Top;
                    width = placement.normalPosition.Right - left;
                    height = placement.normalPosition.Bottom - top;
                }
            }
            catch (InvalidOperationException) { }

            System.Windows.Forms.Screen[] screens = System.Windows.Forms.Screen.AllScreens;
            foreach (System.Windows.Forms.Screen screen in screens)
            {
                // Example: a saved position of (100,50)-(900,650) gives an 800 by 600 rectangle at
                // 100,50, which fits a 1920 by 1040 working area at the origin. Convert.ToInt16
                // throws OverflowException for any value outside -32768 to 32767.
                System.Drawing.Rectangle formRectangle = new System.Drawing.Rectangle(Convert.ToInt16(left), Convert.ToInt16(top), Convert.ToInt16(width), Convert.ToInt16(height));
                if (screen.WorkingArea.Contains(formRectangle))
                {
                    return true;
                }
            }

            return false;
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// Each tick rebuilds the list when the owner reports a ready connection and no session
        /// operation is running, and disables the grid otherwise. It uses UploadedPcc, when
        /// present, to decide which points to show and how to format their display values.
        /// </summary>
        private void RefreshData()
        {
            // Asks WPF to query commands' CanExecute again, so controls bound to commands follow
            // the connection state on every tick.
            CommandManager.InvalidateRequerySuggested();

            if (_parentWindow.TalnoVelConnectedAndReady)
            {
                dataGridMonitorPoints.IsEnabled = true;

                TalnoVelRtu connectedRtu;
                Rtu rtu = _parentWindow.Session.ConnectedRtu;

                // We can't assign a base class to a derived type, so we'll cast the rtu to the requierd type and copy it
                if (rtu is PointOrange3gRtu)
                {
                    connectedRtu = new PointOrange3gRtu(_parentWindow.Session.ConnectedRtu);
                }
                else if (rtu is PointOrangeIoTRtu)
                {
                    connectedRtu = new PointOrangeIoTRtu(_parentWindow.Session.ConnectedRtu);
                }
                else if (rtu is PointBlue3gRtu)
                {
                    connectedRtu = new PointBlue3gRtu(_parentWindow.Session.ConnectedRtu);
                }
                else if (rtu is PointGreen3gRtu)
                {
                    connectedRtu = new PointGreen3gRtu(_parentWindow.Session.ConnectedRtu);
                }
                else
                {
                    connectedRtu = new PointOrange3gRtu(_parentWindow.Session.ConnectedRtu);
                }

                // Remove points that are not supported by this RTU
                if (!HelperSupportedPoints.FirmwareIsBeta(connectedRtu.FirmwareVersionString))
                {
                    // Unless the firmware string is a beta version, points unsupported by this RTU
                    // are removed from the copy, so the loops below never reach them.
                    bool success = connectedRtu.RemoveUnsupportedPoints();
                }

                if (connectedRtu != null)
                {
                    // While the session has an operation running, the previous list and grid stay
                    // as they were until a later tick.
                    if (!_parentWindow.Session.OperationInProgress)
                    {
                        MonitorPoints.Clear();

                        // The copy's arrays drive the loop and the Id filter, but each point that
                        // is changed and added is read from the session's ConnectedRtu at the same
                        // index i.
                        for (int i = 0; i < connectedRtu.Analogues.Length; i++)
                        {
                            if (pointIdsShowingChange.Contains(connectedRtu.Analogues[i].Id))
                            {
                                if (UploadedPcc != null)
                                {
                                    // Needs the first configuration point with the same Number
                                    // that is an AnalogueInputPoint; without one the analogue
                                    // isn't shown. IsSelectedForUse is then copied onto the RTU
                                    // point.
                                    if (UploadedPcc.Points.Find(p => p.Number == _parentWindow.Session.ConnectedRtu.Analogues[i].Number && p is AnalogueInputPoint) is AnalogueInputPoint pointFromPcc)
                                    {
                                        // Copy monitor fields
                                        AnaloguePoint analoguePoint = _parentWindow.Session.ConnectedRtu.Analogues[i];
                                        analoguePoint.IsSelectedForUse = pointFromPcc.IsSelectedForUse;

                                        // Update functionality
                                        if (analoguePoint.Nature == Medina.PointNature.Status && pointFromPcc.Nature == PointNature.ModbusInput)
                                        {
                                            switch ((UploadedPcc.Points.Find(p => p.Number == analoguePoint.Number) as ModbusAnalogueInputPoint).DataFormat)
                                            {
                                                case DataFormatType.SignedInt16:
                                                    // For 16-bit signed data, an RTU without
                                                    // SignedStatus shows ValueBig as plain text, and the
                                                    // width is fixed at 16 bits either way.
                                                    analoguePoint.Float = true;

                                                    // If point is 16-bit, convert monitor display values to signed
                                                    if (!HelperSupportedFeatures.IsFeatureSupported(connectedRtu, HelperSupportedFeatures.FeatureType.SignedStatus))
                                                    {
                                                        analoguePoint.ScaledValueString = analoguePoint.ValueBig.ToString();
                                                    }
                                                    analoguePoint.Width = AnaloguePointWidth.Bit16;
                                                    break;

                                                case DataFormatType.UnsignedInt16:
                                                case DataFormatType.BinaryCodedDecimal2:
                                                    // Same as the signed case, but the point width is
                                                    // left unchanged.
                                                    analoguePoint.Float = true;

                                                    if (!HelperSupportedFeatures.IsFeatureSupported(connectedRtu, HelperSupportedFeatures.FeatureType.SignedStatus))
                                                    {
                                                        analoguePoint.ScaledValueString = analoguePoint.ValueBig.ToString();
                                                    }
                                                    break;

                                                case DataFormatType.Float:
                                                case DataFormatType.LowWordFirstFloat:
                                                case DataFormatType.SixteenBitIntegerLit:

                                                    // Float formats are left to the RTU when it supports
                                                    // SignedStatus; otherwise the raw bits are turned
                                                    // into a float here.
                                                    if (HelperSupportedFeatures.IsFeatureSupported(connectedRtu, HelperSupportedFeatures.FeatureType.SignedStatus))
                                                    {
                                                        analoguePoint.Float = true;
                                                    }
                                                    else
                                                    {
                                                        analoguePoint.Float = false;
                                                        byte[] bytes = BitConverter.GetBytes(analoguePoint.ValueBig);
                                                        // Reinterprets the first four bytes of ValueBig as a
                                                        // single-precision float; on a little-endian machine
                                                        // a ValueBig of 0x3F800000 displays as 1.
                                                        analoguePoint.ScaledValueString = BitConverter.ToSingle(bytes, 0).ToString();
                                                    }
                                                    break;
                                            }
                                        }
                                        else if (analoguePoint.Nature == Medina.PointNature.Analogue && pointFromPcc.Nature == PointNature.Analogue)
                                        {
                                            if (pointFromPcc.Scaled)
                                            {
                                                // Scaled analogue: the raw ValueString goes into the
                                                // configuration's scaling, and the display shows the
                                                // scaled result, a space, then the units.
                                                bool success = pointFromPcc.ValueChangeScaling.SetValue(analoguePoint.ValueString, false, false);

                                                analoguePoint.ScaledValueString = pointFromPcc.ValueChangeScaling.GetValue(false, false) + " " +
                                                                                  pointFromPcc.ValueChangeScaling.GetUnits(false);
                                            }
                                        }
                                        else if (pointFromPcc.Nature == PointNature.Calculation && pointFromPcc != null)
                                        {
                                            // - We don't have a value, however i - 16 is the value we want to use.
                                            PointCommon.Point calculationPointFromPcc = UploadedPcc.Points.Find(p => p.Number == analoguePoint.Number - 16);

                                            if (calculationPointFromPcc.IsConfigured)
                                            {
                                                analoguePoint.Name = calculationPointFromPcc.Name;

                                                if (HelperSupportedFeatures.IsFeatureSupported(connectedRtu, HelperSupportedFeatures.FeatureType.SignedStatus))
                                                {
                                                    analoguePoint.Float = true;
                                                }
                                                else
                                                {
                                                    analoguePoint.Float = false;
                                                    analoguePoint.Width = AnaloguePointWidth.Bit16;
                                                    analoguePoint.ValueByteArray = BitConverter.GetBytes(analoguePoint.ValueBig);
                                                }
                                            }
                                            else
                                            {
                                                // An unconfigured point is skipped; later analogue
                                                // points are still added on this refresh.
                                                continue;
                                            }
                                        }
                                        else if (pointFromPcc.Nature == PointNature.SensorInput && pointFromPcc != null ||
                                            pointFromPcc.Nature == PointNature.SDI12MultidropInput && pointFromPcc is SDI12MultidropAnaloguePoint)
                                        {
                                            // - We don't have a value, however only add configured points
                                            PointCommon.Point PointFromPCC = UploadedPcc.Points.Find(p => p.Number == analoguePoint.Number && p.GroupNumber == 0);

                                            if (PointFromPCC.IsConfigured)
                                            {
                                                analoguePoint.Name = PointFromPCC.Name;
                                                if (HelperSupportedFeatures.IsFeatureSupported(connectedRtu, HelperSupportedFeatures.FeatureType.SignedStatus))
                                                {
                                                    analoguePoint.Float = true;
                                                }
                                                else
                                                {
                                                    analoguePoint.Float = false;
                                                    analoguePoint.Width = AnaloguePointWidth.Bit16;
                                                    analoguePoint.ValueByteArray = BitConverter.GetBytes(analoguePoint.ValueBig);
                                                }
                                            }
                                            else
                                            {
                                                // As above, only this point is skipped.
                                                continue;
                                            }
                                        }
                                        // Every analogue that reaches this line is added,
                                        // including those whose natures match none of the branches
                                        // above.
                                        MonitorPoints.Add(analoguePoint);
                                    }
                                }
                                else
                                {
                                    MonitorPoints.Add(_parentWindow.Session.ConnectedRtu.Analogues[i]);
                                }
                            }
                        }

                        // Do the same as the above for Digital points
                        for (int i = 0; i < connectedRtu.Digitals.Length; i++)
                        {
                            if (pointIdsShowingChange.Contains(connectedRtu.Digitals[i].Id))
                            {
                                if (UploadedPcc != null)
                                {
                                    // Unlike the analogue lookup, this predicate matches on Number
                                    // alone, so the first configuration point with that Number
                                    // must itself be a BinaryInputPoint for the digital to appear.
                                    if (UploadedPcc.Points.Find(p => p.Number == _parentWindow.Session.ConnectedRtu.Digitals[i].Number) is BinaryInputPoint pointFromPcc)
                                    {
                                        // && binds tighter than ||, so the digital is shown when
                                        // the names are equal, or when the RTU point is a
                                        // calculation and the configuration nature is one of the
                                        // listed digital kinds.
                                        if (pointFromPcc.Name == _parentWindow.Session.ConnectedRtu.Digitals[i].Name ||
                                            _parentWindow.Session.ConnectedRtu.Digitals[i].Nature == Medina.PointNature.Calculation &&
                                            (pointFromPcc.Nature == PointNature.NoneDigital || pointFromPcc.Nature == PointNature.Digital ||
                                            pointFromPcc.Nature == PointNature.CommsStatus || pointFromPcc.Nature == PointNature.PowerOutage ||
                                            pointFromPcc.Nature == PointNature.BatteryTestStatus || pointFromPcc.Nature == PointNature.SecurityTripStatus))
                                        {
                                            DigitalPoint connectedPoint = _parentWindow.Session.ConnectedRtu.Digitals[i];
                                            connectedPoint.IsSelectedForUse = pointFromPcc.IsSelectedForUse;
                                            MonitorPoints.Add(connectedPoint);
                                        }
                                    }
                                }
                                else
                                {
                                    MonitorPoints.Add(_parentWindow.Session.ConnectedRtu.Digitals[i]);
                                }
                            }
                        }

                        for (int i = 0; i < connectedRtu.PulseCounters.Length; i++)
                        {
                            if (pointIdsShowingChange.Contains(connectedRtu.PulseCounters[i].Id))
                            {
                                if (UploadedPcc != null)
                                {
                                    // Pulse counters follow the digital matching rule, but the
                                    // configuration point must also be configured.
                                    if (UploadedPcc.Points.Find(p => p.Number == _parentWindow.Session.ConnectedRtu.PulseCounters[i].Number) is CounterInputPoint pointFromPcc && pointFromPcc is CounterInputPoint counterInputPoint)
                                    {
                                        if (pointFromPcc.IsConfigured && (pointFromPcc.Name == _parentWindow.Session.ConnectedRtu.PulseCounters[i].Name ||
                                            (_parentWindow.Session.ConnectedRtu.PulseCounters[i].Nature == Medina.PointNature.Calculation && (pointFromPcc.Nature == PointNature.Counter ||
                                            pointFromPcc.Nature == PointNature.CounterTimer || pointFromPcc.Nature == PointNature.RollOverCounter || pointFromPcc.Nature == PointNature.TimerMinutes ||
                                            pointFromPcc.Nature == PointNature.TimerHours || pointFromPcc.Nature == PointNature.TimerDays))))
                                        {
                                            PulseCounterPoint connectedPoint = _parentWindow.Session.ConnectedRtu.PulseCounters[i];
                                            connectedPoint.IsSelectedForUse = pointFromPcc.IsSelectedForUse;
                                            if (pointFromPcc.Nature == PointNature.ModbusInput)
                                            {
                                                // Modbus counters display Value converted to a type
                                                // chosen by DataFormat; Convert.ToInt16 throws
                                                // OverflowException for values outside -32768 to
                                                // 32767.
                                                switch ((pointFromPcc as ModbusCounterInputPoint).DataFormat)
                                                {
                                                    case DataFormatType.SignedInt16:
                                                        connectedPoint.ScaledValueString = Convert.ToInt16(connectedPoint.Value).ToString();
                                                        break;

                                                    case DataFormatType.UnsignedInt16:
                                                        connectedPoint.ScaledValueString = Convert.ToInt32(connectedPoint.Value).ToString();
                                                        break;

                                                    case DataFormatType.BinaryCodedDecimal2:
                                                        connectedPoint.ScaledValueString = Convert.ToInt64(connectedPoint.Value).ToString();
                                                        break;

                                                    case DataFormatType.Float:
                                                        connectedPoint.ScaledValueString = Convert.ToSingle(connectedPoint.Value).ToString();
                                                        break;

                                                    case DataFormatType.LowWordFirstFloat:
                                                    case DataFormatType.SixteenBitIntegerLit:
                                                        connectedPoint.ScaledValueString = Convert.ToDouble(connectedPoint.Value).ToString();
                                                        break;
                                                }
                                            }

                                            MonitorPoints.Add(connectedPoint);
                                        }
                                    }
                                }
                                else
                                {
                                    MonitorPoints.Add(_parentWindow.Session.ConnectedRtu.PulseCounters[i]);
                                }
                            }
                        }
                        // The above is repeated for Strings
                        for (int i = 0; i < connectedRtu.Strings.Length; i++)
                        {
                            if (pointIdsShowingChange.Contains(connectedRtu.Strings[i].Id))
                            {
                                if (UploadedPcc != null)
                                {
                                    // Strings match only StringPoint entries, using the same
                                    // name-or-calculation rule, here with calculation, date, time
                                    // and timer natures.
                                    if (UploadedPcc.Points.Find(p => p.Number == _parentWindow.Session.ConnectedRtu.Strings[i].Number && p is StringPoint) is StringPoint pointFromPcc)
                                    {
                                        if (pointFromPcc.Name == _parentWindow.Session.ConnectedRtu.Strings[i].Name ||
                                            _parentWindow.Session.ConnectedRtu.Strings[i].Nature == Medina.PointNature.Calculation &&
                                            (pointFromPcc.Nature == PointNature.Calculation || pointFromPcc.Nature == PointNature.DateDDMM ||
                                             pointFromPcc.Nature == PointNature.DateMMDD || pointFromPcc.Nature == PointNature.Time12 ||
                                             pointFromPcc.Nature == PointNature.Time24 || pointFromPcc.Nature == PointNature.Timer))
                                        {
                                            _parentWindow.Session.ConnectedRtu.Strings[i].IsSelectedForUse = pointFromPcc.IsSelectedForUse;
                                            MonitorPoints.Add(_parentWindow.Session.ConnectedRtu.Strings[i]);
                                        }
                                    }
                                }
                                else
                                {
                                    MonitorPoints.Add(_parentWindow.Session.ConnectedRtu.Strings[i]);
                                }
                            }
                        }

                        // Now bind
                        // Add these points to the binding soure
                        dataGridMonitorPoints.ItemsSource = MonitorPoints;

                        // Re-instate the previous sorting, if there was one
                        if (!string.IsNullOrEmpty(_sortMemberPath))
                        {
                            // Runs only on the first connected refresh after a recorded sort,
                            // because the direction is cleared once it has been applied.
                            if (_sortDirection.HasValue)
                            {
                                // If the column header is same that was selected for sort now then re-sort
                                if (dataGridMonitorPoints.Columns[_displayIndex].Header.ToString() == _sortMemberPath)
                                {
                                    SortDescription sortDescr = new SortDescription(_sortMemberPath, _sortDirection.Value);
                                    // Sorting goes through the default collection view for the
                                    // list, which is the view the DataGrid displays.
                                    CollectionViewSource.GetDefaultView(dataGridMonitorPoints.ItemsSource).SortDescriptions.Add(sortDescr);
                                    dataGridMonitorPoints.Columns[_displayIndex].SortDirection = _sortDirection;
                                    _sorting = true;
                                    // Restored once: the view keeps it, and later ticks leave the
                                    // user's sorts alone.
                                    _sortDirection = null;
                                }
                            }
                        }
                        // List<T> raises no change notifications, so Items.Refresh makes the grid
                        // read the rebuilt list again.
                        dataGridMonitorPoints.Items.Refresh();
                        CurrentValueGetter.Instance.GetCurrentValues(this._parentWindow, this, CurrentValueGetter.CvType.Current);
                    }
                }
            }
            else
            {
                // Not connected or not ready: the grid is disabled so stale values can't be worked
                // with.
                dataGridMonitorPoints.IsEnabled = false;

                // If the grid was sorted, the first sorted column's position, direction and member
                // path are recorded, and then the source is cleared so the next connected refresh
                // starts empty and restores the sort.
                if (_sorting)
                {
                    // Store the sort order before clearing the DataGrid
                    foreach (var dataGridColumn in dataGridMonitorPoints.Columns)
                    {
                        if (dataGridColumn.SortDirection != null)
                        {
                            _displayIndex = dataGridColumn.DisplayIndex;
                            _sortDirection = dataGridColumn.SortDirection;
                            _sortMemberPath = dataGridColumn.SortMemberPath;
                            break;
                        }
                    }
                    // Clearing the source is a bit severe, but I cant get the columns to clear
                    dataGridMonitorPoints.ItemsSource = null;
                }
            }
        }

        /// <summary>
        /// A header click by the user marks the grid as sorted, so the sort is recorded if the
        /// connection drops.
        /// </summary>
        private void dataGridMonitorPoints_Sorting(object sender, DataGridSortingEventArgs e)
        {
            _sorting = true;
        }

        /// <summary>
        /// Passes the owner's Session changes on to DataContextChanged under two property names.
        /// </summary>
        public void WindowMainChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Session")
            {
                DataContextChanged("Current-OrangeSession-Count");
                DataContextChanged("Session");
            }
        }

        /// <summary>
        /// Acts only on "UploadedPccFileSpec"; for any other name it does nothing.
        /// </summary>
        private void DataContextChanged(string propertyName)
        {
            if (propertyName == "UploadedPccFileSpec")
            {
                bool isAllData = false;
                bool isModbus = false;

                // Get the new RTU information
                string[] allData = File.ReadAllLines(_uploadedPccFileSpec);

                for (int i = 0; i < allData.Length; i++)
                {
                    // Any line that is exactly "<PointConfiguration>", with no surrounding
                    // whitespace, stops the load and leaves the configuration as it was; the
                    // setter still refreshes the grid.
                    if (allData[i] == "<PointConfiguration>")
                    {
                        return;
                    }
                }

                // ReadPccFile fills _uploadedPcc through ref and sets isModbus, which is passed to
                // the owner's CheckModbusSettings when the read succeeds.
                if (PointCommon.PointConfigurationSerializer.ReadPccFile(ref _uploadedPcc, _uploadedPccFileSpec, ref isAllData, ref isModbus))
                {
                    _parentWindow.CheckModbusSettings(isModbus);
                    // The field already holds the result through ref, so the setter sees the same
                    // reference and raises no change.
                    UploadedPcc = _uploadedPcc;
                }
                UploadedPcc.SetConfiguredFlagAndRenameSerialPoints();
                // Making the window its own DataContext lets XAML bindings read properties such as
                // UploadedPcc and UploadedPccFileSpec.
                this.DataContext = this;
            }
        }
    }
}
