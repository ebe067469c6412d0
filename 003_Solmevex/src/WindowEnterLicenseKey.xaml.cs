/*
 * Dialog that takes a typed license key, checks it with a CryptoLicense object, and on success
 * saves it to the application settings and closes with a true dialog result. A routed command ties
 * the two handlers together: WPF asks the can-execute handler to enable the command only for a
 * valid key, and the executed handler repeats the same checks before saving.
 */
using log4net;
using LogicNP.CryptoLicensing;
using System.Windows;
using System.Windows.Input;

namespace Solmevex
{
    /// <summary>
    /// Interaction logic for WindowEnterLicenseKey.xaml
    /// </summary>
    public partial class WindowEnterLicenseKey : Window
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public static RoutedCommand ActivateLicenseCommand = new RoutedCommand();
        private CryptoLicense License = new CryptoLicense("YOUR_VALIDATION_KEY");
        public WindowEnterLicenseKey()
        {
            InitializeComponent();

            // Because the binding is on this window, any element inside it that invokes
            // ActivateLicenseCommand is enabled and run through the two handlers below.
            CommandBinding ActivateLicenseBinding = new CommandBinding(ActivateLicenseCommand, ExecutedActivateLicenseCommand, CanExecuteActivateButton);
            CommandBindings.Add(ActivateLicenseBinding);
        }

        private void ExecutedActivateLicenseCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (textBoxLicenseKey.Text != null)
            {
                // Keys of 20 characters or fewer are ignored without validation, and the user is
                // shown no message.
                if (textBoxLicenseKey.Text.Length > 20)
                {
                    License.LicenseCode = textBoxLicenseKey.Text;
                    if (License.Status == LicenseStatus.Valid)
                    {
                        // The key is persisted only after Status reports Valid; an invalid key
                        // leaves the window open with no message.
                        Solmevex.Properties.Settings.Default.LicenseKey = textBoxLicenseKey.Text;
                        Solmevex.Properties.Settings.Default.Save();
                        log.Info("New License is now active and save");
                        // activated or trial license is now active. Close window.

                        DialogResult = true;
                    }
                }
            }
        }
        private void CanExecuteActivateButton(object sender, CanExecuteRoutedEventArgs e)
        {
            if (textBoxLicenseKey.Text != null)
            {
                if (textBoxLicenseKey.Text.Length > 20)
                {
                    License.LicenseCode = textBoxLicenseKey.Text;
                    if (License.Status == LicenseStatus.Valid)
                    { 
                        e.CanExecute = true;
                        License.Dispose();
                        return;
                    }
                }
            }
            License.Dispose();
            e.CanExecute = false;
        }
    }
}
