/*
 * Lets the user view and change startup and logging preferences held in Settings.Default. The
 * constructor fills two combo boxes and the check boxes from the saved settings and from the main
 * window's current logging level. cmdOK_Click writes the chosen values back, applies the logging
 * level to the main window and saves. A startup configuration is a colour/stack/modem triple
 * encoded as one of nineteen combo positions. The order of items added in the constructor, the
 * settings-to-index switch and the index-to-settings switch in cmdOK_Click must therefore stay in
 * step.
 */
using System.Windows;
using System.Windows.Controls;
using Solmevex.Properties;
using PointCommon;
using log4net;
using System.Reflection;

namespace Solmevex
{
    public partial class WindowOptions : Window
    {
        /// <summary>
        /// Window that opened this dialog. It is asked for the current logging level when the
        /// dialog is built and is given the chosen level when OK is clicked.
        /// </summary>
        private WindowMain mainWindow;

        /// <summary>
        /// Builds the dialog and preselects every control from stored state. No settings are
        /// written here, so only cmdOK_Click changes anything.
        /// </summary>
        public WindowOptions(WindowMain main)
        {
            // InitializeComponent creates the named controls from the XAML, so it must run before
            // any cmb or chk field is touched.
            InitializeComponent();
            mainWindow = main;
            // Item positions carry meaning: the trailing numbers are the SelectedIndex values that
            // both switches in this class depend on. Inserting or reordering an item shifts every
            // later index and silently remaps saved configurations.
            cmbNewConfig.Items.Add("Colour, Stack, PC Modem"); //0
            cmbNewConfig.Items.Add("Colour, Stack, Mobile Modem"); //1
            cmbNewConfig.Items.Add("Colour, Stack, USB Mercury Modem"); //2
            cmbNewConfig.Items.Add("Colour, Auto, PC Modem"); //3
            cmbNewConfig.Items.Add("Colour, Auto, Mobile Modem"); //4
            cmbNewConfig.Items.Add("Colour, Auto, USB Mercury Modem"); //5
            cmbNewConfig.Items.Add("Colour, Silhouette, None"); //6
            cmbNewConfig.Items.Add("Colour, None, None"); //7
            cmbNewConfig.Items.Add("Colour, Mixed, PC Modem"); //8
            cmbNewConfig.Items.Add("Colour, Mixed, USB Mercury Modem"); //9
            cmbNewConfig.Items.Add("Orange, Stack, None"); //10
            cmbNewConfig.Items.Add("Orange, Auto, None"); //11
            cmbNewConfig.Items.Add("Orange, Silhouette, None"); //12
            cmbNewConfig.Items.Add("Orange, None, None"); //13
            cmbNewConfig.Items.Add("Orange, Mixed, None"); //14
            cmbNewConfig.Items.Add("White, Stack, None"); //15
            cmbNewConfig.Items.Add("White, Auto, None"); //16
            cmbNewConfig.Items.Add("White, Silhouette, None"); //17
            cmbNewConfig.Items.Add("White, None, None"); //18
            // Items are plain strings with no SelectedValuePath, so SelectedValue is the item text
            // itself. This lets the code below select and read logging levels by name.
            cmbLoggingLevel.Items.Add("Default");
            cmbLoggingLevel.Items.Add("Debug");
            cmbLoggingLevel.Items.Add("Information");
            cmbLoggingLevel.Items.Add("Warning");
            cmbLoggingLevel.Items.Add("Error");
            // A saved configuration is only used when both colour and stack are non-empty;
            // otherwise entry 0 is shown. StartupModem is not checked here, because only some
            // branches below consult it.
            if (!string.IsNullOrEmpty(Settings.Default.StartupColour) && !string.IsNullOrEmpty(Settings.Default.StartupStack))
            {
                // Resolves colour, then stack, then (where the list has modem variants) modem. For
                // example, "Colour", "Auto" and MobileModem give index 4.
                switch (Settings.Default.StartupColour)
                {
                    case "Colour":
                        switch (Settings.Default.StartupStack)
                        {
                            case "Stack":
                                // Only these three modem values have Stack entries. Any other
                                // StartupModem matches no case here and leaves the selection
                                // unchanged.
                                switch (Settings.Default.StartupModem)
                                {
                                    case ModemType.PCModem:
                                        cmbNewConfig.SelectedIndex = 0; //Colour, Stack, PC Modem
                                        break;
                                    case ModemType.MobileModem:
                                        cmbNewConfig.SelectedIndex = 1; //Colour, Stack, Mobile Modem
                                        break;
                                    case ModemType.Mercury:
                                        cmbNewConfig.SelectedIndex = 2; //Colour, Stack, USB Mercury Modem
                                        break;
                                }
                                break;
                            case "Auto":
                                switch (Settings.Default.StartupModem)
                                {
                                    case ModemType.PCModem:
                                        cmbNewConfig.SelectedIndex = 3; //Colour, Auto, PC Modem
                                        break;
                                    case ModemType.MobileModem:
                                        cmbNewConfig.SelectedIndex = 4; //Colour, Auto, Mobile Modem
                                        break;
                                    case ModemType.Mercury:
                                        cmbNewConfig.SelectedIndex = 5; //Colour, Auto, USB Mercury Modem
                                        break;
                                }
                                break;
                            // Silhouette and None entries have no modem variant, so StartupModem
                            // is ignored for them.
                            case "Silhouette":
                                cmbNewConfig.SelectedIndex = 6; //Colour, Silhouette
                                break;
                            case "None":
                                cmbNewConfig.SelectedIndex = 7; //Colour, None
                                break;
                            case "Mixed":
                                // The list has Mixed entries only for PC and Mercury modems, so
                                // only those two values select an item here.
                                switch (Settings.Default.StartupModem)
                                {
                                    case ModemType.PCModem:
                                        cmbNewConfig.SelectedIndex = 8; //Colour, Mixed, PC Modem
                                        break;
                                    case ModemType.Mercury:
                                        cmbNewConfig.SelectedIndex = 9; //Colour, Mixed, USB Mercury Modem
                                        break;
                                }
                                break;
                            // An unrecognised stack name under "Colour" falls back to entry 0.
                            default:
                                cmbNewConfig.SelectedIndex = 0; //Colour, Stack, PC Modem
                                break;
                        }
                        break;
                    // Orange entries ignore the modem. Its five stack names map in order to
                    // indices 10 to 14.
                    case "Orange":
                        switch (Settings.Default.StartupStack)
                        {
                            case "Stack":
                                cmbNewConfig.SelectedIndex = 10; //Orange, Stack
                                break;
                            case "Auto":
                                cmbNewConfig.SelectedIndex = 11; //Orange, Auto
                                break;
                            case "Silhouette":
                                cmbNewConfig.SelectedIndex = 12; //Orange, Silhouette
                                break;
                            case "None":
                                cmbNewConfig.SelectedIndex = 13; //Orange, None
                                break;
                            case "Mixed":
                                cmbNewConfig.SelectedIndex = 14; //Orange, Mixed
                                break;
                            default:
                                cmbNewConfig.SelectedIndex = 0; //Colour, Stack, PC Modem
                                break;
                        }
                        break;
                    // White has no Mixed entry, so a stored "White"/"Mixed" pair reaches the
                    // default branch and shows entry 0.
                    case "White":
                        switch (Settings.Default.StartupStack)
                        {
                            case "Stack":
                                cmbNewConfig.SelectedIndex = 15; //White, Stack
                                break;
                            case "Auto":
                                cmbNewConfig.SelectedIndex = 16; //White, Auto
                                break;
                            case "Silhouette":
                                cmbNewConfig.SelectedIndex = 17; //White, Silhouette
                                break;
                            case "None":
                                cmbNewConfig.SelectedIndex = 18; //White, None
                                break;
                            default:
                                cmbNewConfig.SelectedIndex = 0; //Colour, Stack, PC Modem
                                break;
                        }
                        break;
                }
            }
            else
            {
                // Reached when either stored string is null or empty, for example on first run.
                cmbNewConfig.SelectedIndex = 0; //Colour, Stack, PC Modem
            }
            // Shows the level the main window currently reports. An unrecognised name is displayed
            // as "Warning", whereas cmdOK_Click turns an unrecognised name into "Default".
            switch (mainWindow.GetLoggingLevel())
            {
                case "Default":
                    cmbLoggingLevel.SelectedValue = "Default";
                    break;
                case "Debug":
                    cmbLoggingLevel.SelectedValue = "Debug";
                    break;
                case "Information":
                    cmbLoggingLevel.SelectedValue = "Information";
                    break;
                case "Warning":
                    cmbLoggingLevel.SelectedValue = "Warning";
                    break;
                case "Error":
                    cmbLoggingLevel.SelectedValue = "Error";
                    break;
                default:
                    cmbLoggingLevel.SelectedValue = "Warning";
                    break;
            }
            //Config options
            chkRememberNewConfigOptions.IsChecked = (Settings.Default.RememberNewConfigOptions ? true : false);
            //Logging options
            chkRememberLogLevel.IsChecked = Settings.Default.RememberLogLevel;
            // Each check box mirrors one boolean setting. The values are copied back only when OK
            // is clicked.
            chkSuppressLoggingOnFileTransfer.IsChecked = Settings.Default.SuppressLoggingOnFileTransfer;
            chkSuppressLoggingOnGetCVs.IsChecked = Settings.Default.SuppressLoggingOnGetCVs;
            //Display options
            chkUseLocalTimeInUi.IsChecked = Settings.Default.UseLocalTimeInUi;
            //Solmevex+ options
            chkForceGroupChanges.IsChecked = Settings.Default.ForceGroupChanges;
        }

        /// <summary>
        /// Static logger named after the declaring type; it is used only when an unknown
        /// configuration index is met on OK.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Copies every control back into Settings.Default, pushes the logging level to the main
        /// window, persists everything with one Save and closes the dialog with a true result.
        /// </summary>
        private void cmdOK_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, and comparing with != false means an indeterminate
            // (null) box counts as checked. The other check boxes below use == true, so for them
            // null counts as unchecked.
            if (chkRememberNewConfigOptions.IsChecked != false)
            {
                Settings.Default.RememberNewConfigOptions = true;
                // Inverse of the constructor's mapping. For example, index 9 stores "Colour",
                // "Mixed" and Mercury, and reopening the dialog selects index 9 again.
                switch (cmbNewConfig.SelectedIndex)
                {
                    case 0:
                        Settings.Default.StartupColour = "Colour";
                        Settings.Default.StartupStack = "Stack";
                        Settings.Default.StartupModem = ModemType.PCModem;
                        break;
                    case 1:
                        Settings.Default.StartupColour = "Colour";
                        Settings.Default.StartupStack = "Stack";
                        Settings.Default.StartupModem = ModemType.MobileModem;
                        break;
                    case 2:
                        Settings.Default.StartupColour = "Colour";
                        Settings.Default.StartupStack = "Stack";
                        Settings.Default.StartupModem = ModemType.Mercury;
                        break;
                    case 3:
                        Settings.Default.StartupColour = "Colour";
                        Settings.Default.StartupStack = "Auto";
                        Settings.Default.StartupModem = ModemType.PCModem;
                        break;
                    case 4:
                        Settings.Default.StartupColour = "Colour";
                        Settings.Default.StartupStack = "Auto";
                        Settings.Default.StartupModem = ModemType.MobileModem;
                        break;
                    case 5:
                        Settings.Default.StartupColour = "Colour";
                        Settings.Default.StartupStack = "Auto";
                        Settings.Default.StartupModem = ModemType.Mercury;
                        break;
                    // Entries without a modem leave StartupModem at its previous value. The
                    // constructor ignores the modem for these colour/stack pairs, so the old value
                    // does not affect which entry is shown.
                    case 6:
                        Settings.Default.StartupColour = "Colour";
                        Settings.Default.StartupStack = "Silhouette";
                        break;
                    case 7:
                        Settings.Default.StartupColour = "Colour";
                        Settings.Default.StartupStack = "None";
                        break;
                    case 8:
                        Settings.Default.StartupColour = "Colour";
                        Settings.Default.StartupStack = "Mixed";
                        Settings.Default.StartupModem = ModemType.PCModem;
                        break;
                    case 9:
                        Settings.Default.StartupColour = "Colour";
                        Settings.Default.StartupStack = "Mixed";
                        Settings.Default.StartupModem = ModemType.Mercury;
                        break;
                    case 10:
                        Settings.Default.StartupColour = "Orange";
                        Settings.Default.StartupStack = "Stack";
                        break;
                    case 11:
                        Settings.Default.StartupColour = "Orange";
                        Settings.Default.StartupStack = "Auto";
                        break;
                    case 12:
                        Settings.Default.StartupColour = "Orange";
                        Settings.Default.StartupStack = "Silhouette";
                        break;
                    case 13:
                        Settings.Default.StartupColour = "Orange";
                        Settings.Default.StartupStack = "None";
                        break;
                    case 14:
                        Settings.Default.StartupColour = "Orange";
                        Settings.Default.StartupStack = "Mixed";
                        break;
                    case 15:
                        Settings.Default.StartupColour = "White";
                        Settings.Default.StartupStack = "Stack";
                        break;
                    case 16:
                        Settings.Default.StartupColour = "White";
                        Settings.Default.StartupStack = "Auto";
                        break;
                    case 17:
                        Settings.Default.StartupColour = "White";
                        Settings.Default.StartupStack = "Silhouette";
                        break;
                    case 18:
                        Settings.Default.StartupColour = "White";
                        Settings.Default.StartupStack = "None";
                        break;
                    // Reached for any index outside 0 to 18, including -1 when nothing is
                    // selected. Entry 0's values are stored and a warning is logged.
                    default:
                        Settings.Default.StartupColour = "Colour";
                        Settings.Default.StartupStack = "Stack";
                        Settings.Default.StartupModem = ModemType.PCModem;
                        log.Warn("Unknown configuration, setting default");
                        break;
                }
            }
            else
            {
                // Only the flag is cleared, and the stored colour, stack and modem are kept. The
                // constructor preselects from them regardless of this flag, so the last remembered
                // configuration still appears next time.
                Settings.Default.RememberNewConfigOptions = false;
            }
            string outputLogLevel = "";
            // Normalises the selected name to one of the five known levels, with anything else
            // becoming "Default".
            switch (cmbLoggingLevel.SelectedValue.ToString())
            {
                case "Default":
                    outputLogLevel = "Default";
                    break;
                case "Debug":
                    outputLogLevel = "Debug";
                    break;
                case "Information":
                    outputLogLevel = "Information";
                    break;
                case "Warning":
                    outputLogLevel = "Warning";
                    break;
                case "Error":
                    outputLogLevel = "Error";
                    break;
                default:
                    outputLogLevel = "Default";
                    break;
            }
            // The chosen level is stored in LogLevel only when remembering is on; otherwise the
            // previously stored LogLevel is kept unchanged.
            if (chkRememberLogLevel.IsChecked == true)
            {
                Settings.Default.RememberLogLevel = true;
                Settings.Default.LogLevel = outputLogLevel;
            }
            else
            {
                Settings.Default.RememberLogLevel = false;
            }
            // The level is applied to the main window whether or not it is remembered, so it takes
            // effect for the current session in both cases.
            mainWindow.SetLoggingLevel(outputLogLevel, true, false);
            // Each remaining check box maps straight onto its setting, with an unchecked or
            // indeterminate box stored as false.
            if (chkSuppressLoggingOnFileTransfer.IsChecked == true)
            {
                Settings.Default.SuppressLoggingOnFileTransfer = true;
            }
            else
            {
                Settings.Default.SuppressLoggingOnFileTransfer = false;
            }
            if (chkSuppressLoggingOnGetCVs.IsChecked == true)
            {
                Settings.Default.SuppressLoggingOnGetCVs = true;
            }
            else
            {
                Settings.Default.SuppressLoggingOnGetCVs = false;
            }
            if (chkUseLocalTimeInUi.IsChecked == true)
            {
                Settings.Default.UseLocalTimeInUi = true;
            }
            else
            {
                Settings.Default.UseLocalTimeInUi = false;
            }
            if (chkForceGroupChanges.IsChecked == true)
            {
                Settings.Default.ForceGroupChanges = true;
            }
            else
            {
                Settings.Default.ForceGroupChanges = false;
            }
            // Nothing assigned above is persisted until this call, which writes all changed
            // settings together.
            Settings.Default.Save();
            // Setting DialogResult on a window opened with ShowDialog closes it and makes
            // ShowDialog return true to the caller.
            DialogResult = true;
        }
    }
}
