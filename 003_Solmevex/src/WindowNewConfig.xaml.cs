using System;
using System.Linq;
using System.Windows;
using PointCommon;
using Solmevex.Properties;

namespace Solmevex
{
    /// <summary>
    /// Asks for the colour, stack and modem of a new configuration. OK writes them to
    /// ColourToConfigure, StackToConfigure and ModemToConfigure, where WindowMain reads them once
    /// the dialog has closed; with the check box ticked they also become the startup options.
    /// </summary>
    public partial class WindowNewConfig : Window
    {
        /// <summary>
        /// The colour and stack names that SetNewConfig writes back to the settings.
        /// </summary>
        private static readonly string[] Colours = { "Orange", "Blue", "Green" };
        private static readonly string[] Stacks = { "Medina", "DNP3", "Standalone", "WITS", "FTP" };

        /// <summary>
        /// canCancel is false at startup, where closing the dialog ends the program, so its
        /// cancel button reads Exit there.
        /// </summary>
        public WindowNewConfig(bool canCancel)
        {
            InitializeComponent();

            comboBoxColour.ItemsSource = Colours;
            comboBoxStack.ItemsSource = Stacks;
            comboBoxModem.ItemsSource = Enum.GetValues(typeof(ModemType)).Cast<ModemType>().Distinct();

            // The last choice is offered again; a name outside the lists leaves the first entry.
            comboBoxColour.SelectedItem = Settings.Default.ColourToConfigure;
            comboBoxStack.SelectedItem = Settings.Default.StackToConfigure;
            comboBoxModem.SelectedItem = Settings.Default.ModemToConfigure;
            if (comboBoxColour.SelectedIndex < 0) comboBoxColour.SelectedIndex = 0;
            if (comboBoxStack.SelectedIndex < 0) comboBoxStack.SelectedIndex = 0;
            if (comboBoxModem.SelectedIndex < 0) comboBoxModem.SelectedIndex = 0;

            checkBoxRemember.IsChecked = Settings.Default.RememberNewConfigOptions;
            if (!canCancel)
            {
                buttonCancel.Content = "Exit";
            }
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            Settings.Default.ColourToConfigure = (string)comboBoxColour.SelectedItem;
            Settings.Default.StackToConfigure = (string)comboBoxStack.SelectedItem;
            Settings.Default.ModemToConfigure = (ModemType)comboBoxModem.SelectedItem;

            // The startup options are what WindowMain loads, without this dialog, while
            // RememberNewConfigOptions is set.
            Settings.Default.RememberNewConfigOptions = checkBoxRemember.IsChecked == true;
            if (Settings.Default.RememberNewConfigOptions)
            {
                Settings.Default.StartupColour = Settings.Default.ColourToConfigure;
                Settings.Default.StartupStack = Settings.Default.StackToConfigure;
                Settings.Default.StartupModem = Settings.Default.ModemToConfigure;
            }
            Settings.Default.Save();

            DialogResult = true;
        }
    }
}
