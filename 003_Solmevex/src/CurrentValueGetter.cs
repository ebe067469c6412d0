/*
 * Requests current values from the connected unit for the windows, through one shared instance.
 * GetCurrentValues returns early for any caller except the submersion calibration window while
 * calibration runs. It acts only when the link is ready, a unit is connected and no session
 * operation is running. It then records the logging level, may lower it, starts the session
 * operation that matches the CvType, and queues a title clear.
 */
using Solmevex.Properties;
using System;


using System.Windows;


namespace Solmevex
{
    public sealed class CurrentValueGetter
    {
        /// <summary>
        /// Private, so the static Instance is the only object of this class.
        /// </summary>
        private CurrentValueGetter() {}

        public static readonly CurrentValueGetter Instance = new CurrentValueGetter();

        public void GetCurrentValues(WindowMain winMain, Window callingWindow, CvType valuesToGet)
        {
            WindowMain mainWindow = winMain;
            // The calibration window itself gets through this check, so it can still read values
            // while its calibration runs.
            if (!(callingWindow is WindowSubmersionCalibration))
                if ((mainWindow.SubmersionCalibrationWindow != null) && (mainWindow.SubmersionCalibrationWindow.CalibrationRunning))
                {
                    // If we're running calibration, the Front Panel has to keep out of 
                    // sight of the logger
                    return;
                }

            if (mainWindow.TalnoVelConnectedAndReady && (mainWindow.Session.ConnectedRtu != null)) {
                if (mainWindow.Session.OperationInProgress == false) {
                    // The level is saved before the optional suppression below changes it.
                    mainWindow.OldLoggingLevel = mainWindow.GetLoggingLevel();
                    if (Settings.Default.SuppressLoggingOnGetCVs) {
                        mainWindow.SetLoggingLevel(mainWindow.SuppressedLoggingLevel, true);
                    }
                    switch (valuesToGet) {
                        case CvType.AIsOnly:
                            mainWindow.Session.OpGetAIs();
                            break;
                        case CvType.DIsOnly:
                            mainWindow.Session.OpGetDIs();
                            break;
                        case CvType.AllCVs:
                            mainWindow.Session.OpGetCVs(false, false);
                            break;
                        default:
                            break;
                    }


                    // BeginInvoke queues the clear on the window's dispatcher without waiting; it
                    // runs whenever the guards above passed, including the default case.
                    mainWindow.Dispatcher.BeginInvoke(() => {
                        mainWindow.session_window_title.Text = "";
                    });
                }
            }
        }
        public enum CvType
        {
            AIsOnly,
            DIsOnly,
            AllCVs,
            // The monitor and the main window read the values of every point kind.
            Current = AllCVs,
            /// <summary>
            /// Current and AutoRead share AllCVs's value, so the switch handles both as AllCVs.
            /// </summary>
            AutoRead = AllCVs
        }
    }
}
