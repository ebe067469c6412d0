/*
 * Warning dialog that states the license's remaining usage days and closes with a true result when
 * its button is clicked.
 */
using LogicNP.CryptoLicensing;
using System.Windows;

namespace Solmevex
{
	/// <summary>
	/// Interaction logic for WindowLicenseExpiring.xaml
	/// </summary>
	public partial class WindowLicenseExpiring : Window
	{
        public WindowLicenseExpiring(CryptoLicense License)
        {
            this.InitializeComponent();
            this.labelLicenseExpire.Content = "License will expire in " + License.RemainingUsageDays +  " days.";
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so comparing it with true treats an indeterminate
            // (null) box as unchecked.
            if (checkBoxDoNotShow.IsChecked == true)
            {
                Solmevex.Properties.Settings.Default.DoNotShowLicenseWarning = true;
                Solmevex.Properties.Settings.Default.Save();
            }
            DialogResult = true;
        }
    }
}
