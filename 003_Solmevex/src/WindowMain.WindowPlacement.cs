#region Using Directives

using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.ComponentModel;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Xceed.Wpf.Toolkit;
using PointCommon;
using System.Xml.Serialization;
using System.Xml;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using log4net;
using System.Windows.Interop;
using System.Text;
using System.Windows.Controls.Primitives;
using LogicNP.CryptoLicensing;
using USBClassLibrary;

#endregion

namespace Solmevex
{
    /// <summary>
    /// Main Window of Solmevex+, contains the main user interface.
    /// </summary>
    public partial class WindowMain : Window, INotifyPropertyChanged
    {
        #region WindowPlacement
        /// <summary>
        /// Used to allow for load/save of Main Window size/location.
        /// </summary>
        public static partial class WindowPlacement
        {
            /// <summary>
            /// Gets the Main Window placement.
            /// </summary>
            /// <param name="windowHandle">Window handle</param>
            public static string GetPlacement(IntPtr windowHandle)
            {
                WINDOWPLACEMENT placement;
                // The struct is filled through the out parameter before it is serialized.
                GetWindowPlacement(windowHandle, out placement);

                // Disposing the writer also closes this stream, so its bytes are read inside the
                // using block.
                var memoryStream = new MemoryStream();
                // With Encoding.UTF8 the writer emits a byte-order mark ahead of the XML, so the
                // bytes read back start with it.
                using (var xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8))
                {
                    xs.Serialize(xmlTextWriter, placement);

                    byte[] xmlBytes = memoryStream.ToArray();

                    return enc.GetString(xmlBytes);
                }
            }

            /// <summary>
            /// Sets the Main Window placement.
            /// </summary>
            /// <param name="window">WindowMain window</param>
            /// <param name="placementXml">Text representation of placement</param>
            public static void SetPlacement(WindowMain window, string placementXml)
            {
                // The handle is IntPtr.Zero until the native window exists (from SourceInitialized
                // onward), so calling this earlier has no window to act on.
                SetPlacement(new WindowInteropHelper(window).Handle, placementXml);
            }

            /// <summary>
            /// Gets the Main Window placement.
            /// </summary>
            /// <param name="window">WindowMain window</param>
            public static string GetPlacement(WindowMain window)
            {
                // Same handle rule as SetPlacement: no native window exists before
                // SourceInitialized.
                return GetPlacement(new WindowInteropHelper(window).Handle);
            }
        }

        // WINDOWPLACEMENT stores the position, size, and state of a window 
        [Serializable]
        [StructLayout(LayoutKind.Sequential)]
        public struct WINDOWPLACEMENT
        {
            /// <summary>
            /// Sequential layout keeps fields in declared order, so reordering, adding or resizing
            /// fields changes the memory layout when this struct is marshalled.
            /// </summary>
            public int length;
            public int flags;
            public int showCmd;
            public POINT minPosition;
            public POINT maxPosition;
            [NonSerialized]
            public RECT normalPosition;
        }

        /// <summary>
        /// The numbers match the Win32 show-window commands: 0 hides the window, 1 shows it in its
        /// normal state.
        /// </summary>
        private enum ShowWindowCommands
        {
            /// <summary>
            /// Hidden state.
            /// </summary>
            Hide = 0,
            /// <summary>
            /// Normal state.
            /// </summary>
            Normal = 1,
        }
        #endregion
    }
}
