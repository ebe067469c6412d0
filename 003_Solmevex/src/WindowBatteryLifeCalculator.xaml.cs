/*
 * Shows a battery-life calculation window for one PointConfiguration. The constructor builds an
 * observable list of BatteryCalculation items from it, restores three saved combo selections from
 * the application settings, and only then sets that list as the DataContext. Each control handler
 * copies any changed combo choice back into the settings and tells particular list items to raise
 * a change on Value, so bound views re-read those results. Every handler does nothing while
 * DataContext is null, which keeps them inert during construction.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using PointCommon;


namespace Solmevex
{
    /// <summary>
    /// Interaction logic for WindowBatteryLifeCalculator.xaml
    /// </summary>
    public partial class WindowBatteryLifeCalculator : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Built once in the constructor; the handlers reach items 1, 2 and 4 by position, so the
        /// order set by BatteryCalculation.Calculate matters.
        /// </summary>
        public ObservableCollection<BatteryCalculation> calcs;

        /// <summary>
        /// Starts with an empty handler, so the event is non-null even with no subscribers.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        void RaisePropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
        
        public WindowBatteryLifeCalculator( PointConfiguration p)
        {
            InitializeComponent();

            calcs = new ObservableCollection<BatteryCalculation>(BatteryCalculation.Calculate(p));

            // Restores the last alarm frequency unit only when a non-blank one was saved; setting
            // SelectedValue here fires the selection handler, but DataContext is still null, so it
            // neither writes settings nor touches calcs.
            if (!string.IsNullOrWhiteSpace(Solmevex.Properties.Settings.Default.BattCalcsAlarmFreqUnits))
            {
                AlarmFreqCombo.SelectedValue = Solmevex.Properties.Settings.Default.BattCalcsAlarmFreqUnits; 
            }


            if (!string.IsNullOrWhiteSpace(Solmevex.Properties.Settings.Default.BattCalcsMedinaFastestTrendingPoint.ToString()))
            {
                CmbFastestTrend.SelectedValue = Solmevex.Properties.Settings.Default.BattCalcsMedinaFastestTrendingPoint;
            }

            if (!string.IsNullOrWhiteSpace(Solmevex.Properties.Settings.Default.BattCalcsMedinaFastestDynamicTrendingPoint.ToString()))
            {
                CmbFastestDynamicTrend.SelectedValue = Solmevex.Properties.Settings.Default.BattCalcsMedinaFastestDynamicTrendingPoint;
            }

            // Set last so the handlers, which test DataContext first, start reacting only once
            // calcs and the restored selections are in place.
            this.DataContext = calcs;
        }

        
        private void DynTrendSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.DataContext != null)
			{
                if (this.calcs.Count > 0)
                {
                    // Items 1 and 4 are refreshed by every device input.
                    this.calcs[1].RaisePropertyChangeEvent("Value");
                    this.calcs[4].RaisePropertyChangeEvent("Value");
                }
			}
        }

        /// <summary>
        /// Sensor current draw refreshes the same two items as the dynamic trend slider.
        /// </summary>
        private void SensorCurrentDrawSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.DataContext != null)
            {
                if (this.calcs.Count > 0)
                {
                    this.calcs[1].RaisePropertyChangeEvent("Value");
                    this.calcs[4].RaisePropertyChangeEvent("Value");
                }
            }            
        }

        private void SDI12CommandResponse_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.DataContext != null)
            {
                if (this.calcs.Count > 0)
                {
                    // This input refreshes only item 2, unlike the other handlers, which refresh
                    // items 1 and 4.
                    this.calcs[2].RaisePropertyChangeEvent("Value");
                }
            }            
        }

        private void AlarmFreqCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {        
            if (this.DataContext != null)
            {
                if (this.calcs.Count > 0)
                {
                    // Copies the chosen unit into the setting that the constructor reads when the
                    // window opens.
                    Solmevex.Properties.Settings.Default.BattCalcsAlarmFreqUnits = AlarmFreqCombo.SelectedValue.ToString();

                    this.calcs[1].RaisePropertyChangeEvent("Value");
                    this.calcs[4].RaisePropertyChangeEvent("Value");
                }
            }
        }

        /// <summary>
        /// Any text change in a modem field refreshes items 1 and 4.
        /// </summary>
        private void ModemItem_Changed(object sender, TextChangedEventArgs e)
        {
            if (this.DataContext != null)
            {
                if (this.calcs.Count > 0)
                {
                    this.calcs[1].RaisePropertyChangeEvent("Value");
                    this.calcs[4].RaisePropertyChangeEvent("Value");
                }
            }
        }

        private void CmbFastestTrend_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.DataContext != null)
            {
                if (this.calcs.Count > 0)
                {
                    // The cast expects SelectedValue to be a MedinaRegularTrendingFrequencyType;
                    // it is stored in settings before items 1 and 4 are told Value changed.
                    Solmevex.Properties.Settings.Default.BattCalcsMedinaFastestTrendingPoint = (MedinaRegularTrendingFrequencyType)CmbFastestTrend.SelectedValue;

                    this.calcs[1].RaisePropertyChangeEvent("Value");
                    this.calcs[4].RaisePropertyChangeEvent("Value");
                }
            }
        }

        private void CmbFastestDynamicTrend_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.DataContext != null)
            {
                if (this.calcs.Count > 0)
                {
                    // Same pattern as the regular trend combo, but for the dynamic trending
                    // setting.
                    Solmevex.Properties.Settings.Default.BattCalcsMedinaFastestDynamicTrendingPoint = (MedinaRegularTrendingFrequencyType)CmbFastestDynamicTrend.SelectedValue;

                    this.calcs[1].RaisePropertyChangeEvent("Value");
                    this.calcs[4].RaisePropertyChangeEvent("Value");
                }
            }
        }
    }
}
