/*
 * Code-behind for a WPF tab that edits a point configuration's I/O channels and lists its
 * configured points. Routed commands bound in the constructor add or delete channels through
 * PointConfig.IoConfiguration and open the serial, Modbus, SDI-12 and GPRS dialogs. After a
 * channel change each handler runs the same refresh chain: rebind the channel list, recompute
 * free-tag labels and button states, and redraw the terminal table. It then renames points,
 * refilters the points view, marks the configuration dirty and updates the window title.
 * PointConfig and the owning WindowMain are set in the Loaded handler, so the command handlers
 * depend on it having run, and the combo box handlers push group default changes down to
 * individual points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using PointCommon;
using Point = PointCommon.Point;

namespace Solmevex
{
  public partial class TabSetWits : UserControl
  {
    #region Constructor

    /// <summary>
    /// Binds each static routed command to its handler on this control, all sharing
    /// CanExecuteCommand, so a command raised by an element inside the tab bubbles up to these
    /// bindings. The handlers use PointConfig and _wm, which UserControl_Loaded fills in.
    /// </summary>
    public TabSetWits()
    {
      // InitializeComponent must run before anything else so the named elements the handlers
      // touch, such as the labels, buttons and lists, exist.
      InitializeComponent();

      //connect up the commands that will be used on this tab
      CommandBinding executedDeleteConfiguredIoCommand   = new CommandBinding(DeleteConfiguredIoCommand,   ExecutedDeleteConfiguredIoCommand,   CanExecuteCommand);
      CommandBinding executedAddDigitalInputCommand      = new CommandBinding(AddDigitalInputCommand,      ExecutedAddDigitalInputCommand,      CanExecuteCommand);
      CommandBinding executedAddPassiveVotlageCommand    = new CommandBinding(AddPassiveVoltageCommand,    ExecutedAddPassiveVoltageCommand,    CanExecuteCommand); 
      CommandBinding executedAddActiveLoopCommand        = new CommandBinding(AddActiveLoopCommand,        ExecutedAddActiveLoopCommand,        CanExecuteCommand);
      CommandBinding executedAddPassiveLoopCommand       = new CommandBinding(AddPassiveLoopCommand,       ExecutedAddPassiveLoopCommand,       CanExecuteCommand);
      CommandBinding executedAddActiveVoltageCommand     = new CommandBinding(AddActiveVoltageCommand,     ExecutedAddActiveVoltageCommand,     CanExecuteCommand); 
      CommandBinding executedAddCounterInputCommand      = new CommandBinding(AddCounterInputCommand,      ExecutedAddCounterInputCommand,      CanExecuteCommand);
      CommandBinding executedAddSerialInputCommand       = new CommandBinding(AddSerialInputCommand,       ExecutedAddSerialInputCommand,       CanExecuteCommand);
      CommandBinding executedAdvancedCommsCommand        = new CommandBinding(AdvancedCommsCommand,        ExecutedAdvancedCommsCommand,        CanExecuteCommand);
      CommandBinding executedSerialChannelSettingsCommand= new CommandBinding(SerialChannelSettingsCommand,ExecutedSerialChannelSettingsCommand,CanExecuteCommand);

      // A binding only takes effect once it is added to CommandBindings; a command left out here
      // would have no handler on this control and would report that it cannot execute.
      CommandBindings.Add(executedDeleteConfiguredIoCommand);
      CommandBindings.Add(executedAddDigitalInputCommand);
      CommandBindings.Add(executedAddPassiveVotlageCommand); 
      CommandBindings.Add(executedAddActiveLoopCommand);
      CommandBindings.Add(executedAddPassiveLoopCommand);
      CommandBindings.Add(executedAddActiveVoltageCommand); 
      CommandBindings.Add(executedAddCounterInputCommand);
      CommandBindings.Add(executedAddSerialInputCommand);
      CommandBindings.Add(executedAdvancedCommsCommand);
      CommandBindings.Add(executedSerialChannelSettingsCommand);
    }
    #endregion

    #region Fields

    /// <summary>
    /// Assigned on Loaded from WindowMain, so it is the same configuration object the main window
    /// holds and edits made here change that object.
    /// </summary>
    public PointConfiguration PointConfig;
    /// <summary>
    /// Owning window, used as the owner of every dialog opened here and for title updates and point
    /// renaming.
    /// </summary>
    private WindowMain _wm;
    /// <summary>
    /// Template selector shared by the add handlers, which pass it a channel of the added type
    /// together with this control as the container.
    /// </summary>
    ConfiguredIoTemplateSelector _cIOtempSeln = new ConfiguredIoTemplateSelector();

    #endregion

    #region Commands

    /// <summary>
    /// Static, so each command is a single shared identity that any element can name; the
    /// constructor attaches this control's handlers to those identities per instance.
    /// </summary>
    public static RoutedCommand DeleteConfiguredIoCommand   = new RoutedCommand();
    public static RoutedCommand AddDigitalInputCommand      = new RoutedCommand();
    public static RoutedCommand AddPassiveVoltageCommand    = new RoutedCommand(); 
    public static RoutedCommand AddActiveLoopCommand        = new RoutedCommand();
    public static RoutedCommand AddPassiveLoopCommand       = new RoutedCommand();
    public static RoutedCommand AddActiveVoltageCommand     = new RoutedCommand(); 
    public static RoutedCommand AddCounterInputCommand      = new RoutedCommand();
    public static RoutedCommand AddSerialInputCommand       = new RoutedCommand();
    public static RoutedCommand AdvancedCommsCommand        = new RoutedCommand();
    public static RoutedCommand SerialChannelSettingsCommand= new RoutedCommand();

    #endregion

    #region Event handlers

    /// <summary>
    /// Resolves the hosting WindowMain and adopts its configuration as both PointConfig and the
    /// DataContext for bindings. The cast throws InvalidCastException if the control is hosted in
    /// some other Window type.
    /// </summary>
    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
      _wm = (WindowMain)Window.GetWindow(this);
      PointConfig = _wm.PointConfig;
      DataContext = PointConfig;
    }

    /// <summary>
    /// Deletes the channel whose row button raised the command, since that button's DataContext is
    /// the bound IoChannel. A source whose DataContext is not an IoChannel deletes nothing, but the
    /// refresh chain below still runs.
    /// </summary>
    private void ExecutedDeleteConfiguredIoCommand(object sender, ExecutedRoutedEventArgs e)
    {
      // OriginalSource is cast to Button, so the command has to be raised from a Button; any other
      // source throws InvalidCastException.
      Button b = (Button)e.OriginalSource;
      if (b.DataContext is IoChannel)
      {
        IoChannel ioToDelete = (IoChannel)b.DataContext;
        // Called before removal, while the channel is still in Channels; FillInChannelSpecifics is
        // called only after both the list removal and RemoveIo have run.
        PointConfig.IoConfiguration.RetrieveChannelSpecificsOnDelete(ioToDelete);

        PointConfig.IoConfiguration.AllocatedIoConfig.Channels.Remove(ioToDelete);
        // RemoveIo receives only the channel type, separately from removing this exact object from
        // the list.
        PointConfig.IoConfiguration.RemoveIo(ioToDelete.ChannelType);

        PointConfig.IoConfiguration.FillInChannelSpecifics();
      }
      
      // Reassigning ItemsSource and calling Items.Refresh makes the list regenerate its rows from
      // the current Channels collection.
      pinResourceList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
      pinResourceList.Items.Refresh();

      UpdateAvailableLabels();

      UpdatePinUsesTable();
      // Flags and names are updated before RefreshCollectionView because the points filter reads
      // IsConfigured and Name.
      _wm.PointConfig.SetConfiguredFlagAndRenameSerialPoints();
      RefreshCollectionView();
      // Dirty is set and the title updated last, once every view reflects the change.
      PointConfig.Dirty = true;
      _wm.UpdateTitle();
    }

    /// <summary>
    /// Recomputes each free-tag label and the enabled state of each add button from the
    /// AllocatedIoConfig free counts; it is called after each add or delete so the counts shown
    /// match the configuration.
    /// </summary>
    public void UpdateAvailableLabels()
    {
      label_di.Content = "Free tags: " + PointConfig.IoConfiguration.AllocatedIoConfig.FreeDiCount;
      label_al.Content = "Free tags: " + PointConfig.IoConfiguration.AllocatedIoConfig.FreeActiveLoopCount;
      label_av.Content = "Free tags: " + PointConfig.IoConfiguration.AllocatedIoConfig.FreeActiveVoltageCount;
      label_ci.Content = "Free tags: " + PointConfig.IoConfiguration.AllocatedIoConfig.FreeCiCount;
      label_pl.Content = "Free tags: " + PointConfig.IoConfiguration.AllocatedIoConfig.FreePassiveLoopCount;
      label_pv.Content = "Free tags: " + PointConfig.IoConfiguration.AllocatedIoConfig.FreePassiveVoltageCount;

      // The serial buttons start in the state where adding is allowed and settings are disabled;
      // the chain below changes this only when a serial count is used up.
      btnAddSerialInput.IsEnabled = true;
      btnSerialChannelSettings.IsEnabled = false;
      btnSerialChannelSettings.Content = "Serial Channel Settings";
      // Serial types are tested in a fixed order and only the first with a free count at or below
      // zero is reported: its count replaces the settings button text, serial add is disabled and
      // settings enabled. For example, with RS232 at 2 and RS485 full at 0, the button reads Free
      // tags: 0 and no later type is checked.
      if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeModbusRS232Count <= 0)
      {
        btnSerialChannelSettings.Content = "Free tags: " + PointConfig.IoConfiguration.AllocatedIoConfig.FreeModbusRS232Count + "";
        btnAddSerialInput.IsEnabled = false;
        btnSerialChannelSettings.IsEnabled = true;
      }
      else if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeModbusRS485FullCount <= 0)
      {
        btnSerialChannelSettings.Content = "Free tags: " + PointConfig.IoConfiguration.AllocatedIoConfig.FreeModbusRS485FullCount + "";
        btnAddSerialInput.IsEnabled = false;
        btnSerialChannelSettings.IsEnabled = true;
      }
      else if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeModbusRS485HalfCount <= 0)
      {
        btnSerialChannelSettings.Content = "Free tags: " + PointConfig.IoConfiguration.AllocatedIoConfig.FreeModbusRS485HalfCount + "";
        btnAddSerialInput.IsEnabled = false;
        btnSerialChannelSettings.IsEnabled = true;
      }
      else if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeSdi12Count <= 0)
      {
        btnSerialChannelSettings.Content = "Free tags: " + PointConfig.IoConfiguration.AllocatedIoConfig.FreeSdi12Count + "";
        btnAddSerialInput.IsEnabled = false;
        btnSerialChannelSettings.IsEnabled = true;
      }
      else if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeDorsaNixCount <= 0)
      {
        btnSerialChannelSettings.Content = "Free tags: " + PointConfig.IoConfiguration.AllocatedIoConfig.FreeDorsaNixCount + "";
        btnAddSerialInput.IsEnabled = false;
        btnSerialChannelSettings.IsEnabled = true;
      }
      else if (PointConfig.IoConfiguration.AllocatedIoConfig.FreePeldevexCTCount <= 0)
      {
        btnSerialChannelSettings.Content = "Free tags: " + PointConfig.IoConfiguration.AllocatedIoConfig.FreePeldevexCTCount + "";
        btnAddSerialInput.IsEnabled = false;
        btnSerialChannelSettings.IsEnabled = true;
      }
      else if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeMainstreamCount <= 0)
      {
        btnSerialChannelSettings.Content = "Free tags: " + PointConfig.IoConfiguration.AllocatedIoConfig.FreeMainstreamCount + "";
        btnAddSerialInput.IsEnabled = false;
        btnSerialChannelSettings.IsEnabled = true;
      }
      else if ((PointConfig.IoConfiguration.AllocatedIoConfig.FreeSdi12MultidropCount <= 0) && 
               !(PointConfig is PointConfigurationGreen))
      {
        btnSerialChannelSettings.Content = "Free tags: " + PointConfig.IoConfiguration.AllocatedIoConfig.FreeSdi12MultidropCount + "";
        btnAddSerialInput.IsEnabled = false;
        btnSerialChannelSettings.IsEnabled = true;
      }

      // Each non-serial type switches its add button and label together: a free count of zero or
      // less disables both, and any positive count enables both.
      if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeDiCount <= 0)
      {
        btnAddDigitalInput.IsEnabled = false;
        label_di.IsEnabled = false;
      }
      else
      {
        btnAddDigitalInput.IsEnabled = true;
        label_di.IsEnabled = true;
      }
      if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeActiveLoopCount <= 0)
      {
        btnAddActiveLoop.IsEnabled = false;
        label_al.IsEnabled = false;
      }
      else
      {
        btnAddActiveLoop.IsEnabled = true;
        label_al.IsEnabled = true;
      }
      if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeActiveVoltageCount <= 0)
      {
        btnAddActiveVoltage.IsEnabled = false;
        label_av.IsEnabled = false;
      }
      else
      {
        btnAddActiveVoltage.IsEnabled = true;
        label_av.IsEnabled = true;
      }
      if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeCiCount <= 0)
      {
        btnAddCounterInput.IsEnabled = false;
        label_ci.IsEnabled = false;
      }
      else
      {
        btnAddCounterInput.IsEnabled = true;
        label_ci.IsEnabled = true;
      }
      if (PointConfig.IoConfiguration.AllocatedIoConfig.FreePassiveLoopCount <= 0)
      {
        btnAddPassiveLoop.IsEnabled = false;
        label_pl.IsEnabled = false;
      }
      else
      {
        btnAddPassiveLoop.IsEnabled = true;
        label_pl.IsEnabled = true;
      }
      if (PointConfig.IoConfiguration.AllocatedIoConfig.FreePassiveVoltageCount <= 0)
      {
        btnAddPassiveVoltage.IsEnabled = false;
        label_pv.IsEnabled = false;
      }
      else
      {
        btnAddPassiveVoltage.IsEnabled = true;
        label_pv.IsEnabled = true;
      }
    }

    /// <summary>
    /// Rebuilds the terminal table from scratch; every cell is reset before the loop so a terminal
    /// whose use has changed never keeps an old label.
    /// </summary>
    public void UpdatePinUsesTable()
    {
      t0_s.Text = "-";
      t1_s.Text = "-";
      // Cell 2 is fixed text; UpdatePin never writes to t2_s, so nothing in the loop changes it.
      t2_s.Text = "Digital I/O";
      t3_s.Text = "-";
      t4_s.Text = "-";
      t5_s.Text = "-";
      t6_s.Text = "-";
      t7_s.Text = "-";

      // The loop walks pin indexes, and GetPinNumber maps each index to the terminal number; the
      // table counts terminals from 0 (pin 11 is cell 10). pinChannel is read only for pin uses that carry a channel name.
      for (int pin = 0; pin < IoConfig.TotalPins; pin++)
      {
        IoChannel pinChannel = PointConfig.IoConfiguration.AllocatedIoConfig.FindIoChannel(pin);
        int pinNumber = IoConfig.GetPinNumber(pin) - 1;
        PinType pinType = PointConfig.IoConfiguration.AllocatedIoConfig.GetPinUse(pin);
        switch (pinType)
        {
          case PinType.Di:
            UpdatePin(pinNumber, pinChannel.PdbName);
            break;
          case PinType.Unused:
            UpdatePin(pinNumber, "-");
            break;
          // A shared digital/SDI-12 pin shows an SDI-12 data label only when the paired pin is in
          // SDI-12 use and the cell matches: cell 1 pairs with Pin2 and cell 0 with Pin1. Any
          // other combination shows Digital I/O.
          case PinType.Dio_sdi12:
            if ((PointConfig.IoConfiguration.AllocatedIoConfig.GetPinUse(
              IoConfig.Pin2) == PinType.Sdi12) && (pinNumber == 1))
            {
              UpdatePin(pinNumber, "SDI-12 D01");
              break;
            }
            else if ((PointConfig.IoConfiguration.AllocatedIoConfig.GetPinUse(
              IoConfig.Pin1) == PinType.Sdi12) && (pinNumber == 0))
            {
              UpdatePin(pinNumber, "SDI-12 D00");
              break;
            }
            else
            {
              UpdatePin(pinNumber, "Digital I/O");
              break;
            }
          case PinType.Pv:
            UpdatePin(pinNumber, pinChannel.PdbName);
            break;
          case PinType.Al:
            // Active loop pins show the channel name followed by an excitation suffix.
            UpdatePin(pinNumber, pinChannel.PdbName + " - Excitation");
            break;
          case PinType.Av:
            UpdatePin(pinNumber, pinChannel.PdbName);
            break;
          case PinType.Pl:
            UpdatePin(pinNumber, pinChannel.PdbName);
            break;
          case PinType.Counter:
            // The counter is labelled after an AV channel found by scanning pin indexes 0 and 4;
            // if several are AV, the last one found wins. Having no AV pin is treated as an
            // inconsistent configuration and throws.
            int associatedChannel = -1;
            for (int pinLoop = 0; pinLoop < IoConfig.TotalPins; pinLoop += 4)
            {
              if (PointConfig.IoConfiguration.AllocatedIoConfig.GetPinUse(pinLoop) == PinType.Av)
              {
                associatedChannel = pinLoop;
              }
            }
            if (associatedChannel == -1) throw new InvalidOperationException("Pin configured for counter but no associated AV pin found");
            UpdatePin(pinNumber, "Counter " + PointConfig.IoConfiguration.AllocatedIoConfig.FindIoChannel(associatedChannel).PdbName);
            break;
          case PinType.Serial:
            UpdatePin(pinNumber, pinChannel.PdbName);
            break;
          case PinType.Sdi12:
            UpdatePin(pinNumber, "SDI-12");
            break;
          case PinType.DorsaNix:
            UpdatePin(pinNumber, "DorsaNix");
            break;
          case PinType.PeldevexCt:
            UpdatePin(pinNumber, "Peldevex CT");
            break;
          case PinType.Mainstream:
            UpdatePin(pinNumber, "Mainstream");
            break;
          // Multidrop pins are shown as "-", which SetRectangleFill treats as unused and paints
          // gray.
          case PinType.Sdi12multidrop:
            UpdatePin(pinNumber, "-");
            break;
          case PinType.SdiInput:
            UpdatePin(pinNumber, pinChannel.PdbName);
            break;
          // The red face button pins get fixed labels rather than a channel name.
          case PinType.Red_Dio4:
            UpdatePin(pinNumber, "Face Button 1 (RED)");
            break;
          case PinType.Red_Dio5:
            UpdatePin(pinNumber, "Face Button 4 (RED)");
            break;
          case PinType.Red_Dio6:
            // Same AV lookup as the Counter case: the last AV pin among indexes 0 and 4 names
            // the counter, and none found throws.
            int associatedChannelRed = -1;
            for (int pinLoop = 0; pinLoop < IoConfig.TotalPins; pinLoop += 4)
            {
              if (PointConfig.IoConfiguration.AllocatedIoConfig.GetPinUse(pinLoop) == PinType.Av)
              {
                associatedChannelRed = pinLoop;
              }
            }
            if (associatedChannelRed == -1) throw new InvalidOperationException("Pin configured for counter but no associated AV pin found");
            UpdatePin(pinNumber, "Counter " + PointConfig.IoConfiguration.AllocatedIoConfig.FindIoChannel(associatedChannelRed).PdbName);
            break;
          // Any pin use without a case above throws, so a new PinType needs a case here before the
          // table can be drawn.
          default:
            throw new InvalidOperationException("Don't understand IoConfig.PinUses[" + pinNumber + "]: " + PointConfig.IoConfiguration.AllocatedIoConfig.GetPinUse(pin));
        }
      }
    }

    /// <summary>
    /// Writes a label to the cell for a zero-based terminal number and colours its rectangle.
    /// Numbers 0, 1 and 3 to 6 map to cells of the same index and 10 maps to t7_s, so terminal 11
    /// (pinNumber 10) lands in the last cell. Any other number, including 2, is ignored.
    /// </summary>
    private void UpdatePin(int pinNumber, string name)
    {
      if (pinNumber == 0)
      {
        t0_s.Text = name;
        SetRectangleFill(name, pinNumber);
      }
      if (pinNumber == 1)
      {
        t1_s.Text = name;
        SetRectangleFill(name, pinNumber);
      }
      if (pinNumber == 3)
      {
        t3_s.Text = name;
        SetRectangleFill(name, pinNumber);
      }
      if (pinNumber == 4)
      {
        t4_s.Text = name;
        SetRectangleFill(name, pinNumber);
      }
      if (pinNumber == 5)
      {
        t5_s.Text = name;
        SetRectangleFill(name, pinNumber);
      }
      if (pinNumber == 6)
      {
        t6_s.Text = name;
        SetRectangleFill(name, pinNumber);
      }
      if (pinNumber == 10)
      {
        t7_s.Text = name;
        SetRectangleFill(name, pinNumber);
      }
    }

    /// <summary>
    /// Maps the colour setting to a fill brush; the 32 and 30 variants of each family share one
    /// colour, and an unrecognised name keeps the light gray default.
    /// </summary>
    private Brush GetBrush(string currentMCPVersion)
    {
      Brush customBrush = new SolidColorBrush(Colors.LightGray);
      switch (currentMCPVersion)
      {
        case "Green32":
        case "Green30":
          customBrush = new BrushConverter().ConvertFromString("#acd5c4") as SolidColorBrush;
          break;
        case "Red32":
        case "Red30":
          customBrush = new BrushConverter().ConvertFromString("#ec8bb3") as SolidColorBrush;
          break;
        case "Red32MtX":
        case "Red30MtX":
          customBrush = new BrushConverter().ConvertFromString("#91cfea") as SolidColorBrush;
          break;
      }
      return customBrush;
    }

    /// <summary>
    /// A label of "-" marks the terminal unused and paints it light gray; any other label gets the
    /// brush for the ColourToConfigure setting, read again on every call. Numbers without a
    /// rectangle fall through unchanged.
    /// </summary>
    private void SetRectangleFill(string name, int pinNumber)
    {
      switch (pinNumber)
      {
        case 0:
          if (name != "-")
          {
            rDio0.Fill = GetBrush(Solmevex.Properties.Settings.Default.ColourToConfigure);
          }
          else
          {
            rDio0.Fill = Brushes.LightGray;
          }
          break;
        case 1:
          if (name != "-")
          {
            rDio1.Fill = GetBrush(Solmevex.Properties.Settings.Default.ColourToConfigure);
          }
          else
          {
            rDio1.Fill = Brushes.LightGray;
          }
          break;
        case 3:
          if (name != "-")
          {
            rDio3.Fill = GetBrush(Solmevex.Properties.Settings.Default.ColourToConfigure);
          }
          else
          {
            rDio3.Fill = Brushes.LightGray;
          }
          break;
        case 4:
          if (name != "-")
          {
            rDio4.Fill = GetBrush(Solmevex.Properties.Settings.Default.ColourToConfigure);
          }
          else
          {
            rDio4.Fill = Brushes.LightGray;
          }
          break;
        case 5:
          if (name != "-")
          {
            rDio5.Fill = GetBrush(Solmevex.Properties.Settings.Default.ColourToConfigure);
          }
          else
          {
            rDio5.Fill = Brushes.LightGray;
          }
          break;
        case 6:
          if (name != "-")
          {
            rDio6.Fill = GetBrush(Solmevex.Properties.Settings.Default.ColourToConfigure);
          }
          else
          {
            rDio6.Fill = Brushes.LightGray;
          }
          break;
        case 10:
          if (name != "-")
          {
            rDio7.Fill = GetBrush(Solmevex.Properties.Settings.Default.ColourToConfigure);
          }
          else
          {
            rDio7.Fill = Brushes.LightGray;
          }
          break;
      }
    }

    /// <summary>
    /// Enum.GetValues returns the values ordered by numeric value, so this yields the four
    /// lowest-valued ModbusEndianType members and leaves out any further ones; an enum with fewer
    /// than four members would make the indexing throw ArgumentOutOfRangeException.
    /// </summary>
    public List<ModbusEndianType> ModbusEndianTypesAsSortedList
    {
      get
      {
        List<ModbusEndianType> sortedList = new List<ModbusEndianType>();
        foreach (var i in Enum.GetValues(typeof(ModbusEndianType)))
        {
          ModbusEndianType meType = (ModbusEndianType)i;
          sortedList.Add(meType);
        }
        return new List<ModbusEndianType>
        {   sortedList[0],sortedList[1],sortedList[2],sortedList[3]
        };
      }
    }


    /// <summary>
    /// Adds one digital input, then treats the last entry of Channels as the new channel when
    /// asking the template selector. The remaining steps are the refresh chain shared by all the
    /// add handlers.
    /// </summary>
    private void ExecutedAddDigitalInputCommand(object sender, ExecutedRoutedEventArgs e)
    {
      PointConfig.IoConfiguration.AddIo(ChannelType.Di);
      // count - 1 is the index of the last channel in the list.
      int count = PointConfig.IoConfiguration.AllocatedIoConfig.Channels.Count;
      IoChannel io = PointConfig.IoConfiguration.AllocatedIoConfig.Channels[count - 1];
      var templateForConfiguredIo = _cIOtempSeln.SelectTemplate(io, this);
      pinResourceList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
      pinResourceList.Items.Refresh();
      UpdateAvailableLabels();
      UpdatePinUsesTable();
      _wm.PointConfig.SetConfiguredFlagAndRenameSerialPoints();
      RefreshCollectionView();
      PointConfig.Dirty = true;
      _wm.UpdateTitle();
    }

    /// <summary>
    /// Adds a passive voltage channel and passes the first Pv channel found in Channels to the
    /// template selector, stopping at that first match.
    /// </summary>
    private void ExecutedAddPassiveVoltageCommand(object sender, ExecutedRoutedEventArgs e)
    {
      PointConfig.IoConfiguration.AddIo(ChannelType.Pv);
      foreach (IoChannel io in PointConfig.IoConfiguration.AllocatedIoConfig.Channels)
        if (io.ChannelType == ChannelType.Pv)
        {
          var templateForConfiguredIo = _cIOtempSeln.SelectTemplate(io, this);
          break;
        }
      pinResourceList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
      pinResourceList.Items.Refresh();
      UpdateAvailableLabels();
      UpdatePinUsesTable();
      _wm.PointConfig.SetConfiguredFlagAndRenameSerialPoints();
      RefreshCollectionView();
      PointConfig.Dirty = true;
      _wm.UpdateTitle();
    }

    /// <summary>
    /// Same sequence as the passive voltage handler, using ChannelType.Al.
    /// </summary>
    private void ExecutedAddActiveLoopCommand(object sender, ExecutedRoutedEventArgs e)
    {
      PointConfig.IoConfiguration.AddIo(ChannelType.Al);
      foreach (IoChannel io in PointConfig.IoConfiguration.AllocatedIoConfig.Channels)
        if (io.ChannelType == ChannelType.Al)
        {
          var templateForConfiguredIo = _cIOtempSeln.SelectTemplate(io, this);
          break;
        }
      pinResourceList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
      pinResourceList.Items.Refresh();
      UpdateAvailableLabels();
      UpdatePinUsesTable();
      _wm.PointConfig.SetConfiguredFlagAndRenameSerialPoints();
      RefreshCollectionView();
      PointConfig.Dirty = true;
      _wm.UpdateTitle();
    }

    /// <summary>
    /// Same sequence as the passive voltage handler, using ChannelType.Pl.
    /// </summary>
    private void ExecutedAddPassiveLoopCommand(object sender, ExecutedRoutedEventArgs e)
    {
      PointConfig.IoConfiguration.AddIo(ChannelType.Pl);
      foreach (IoChannel io in PointConfig.IoConfiguration.AllocatedIoConfig.Channels)
        if (io.ChannelType == ChannelType.Pl)
        {
          var templateForConfiguredIo = _cIOtempSeln.SelectTemplate(io, this);
          break;
        }
      pinResourceList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
      pinResourceList.Items.Refresh();
      UpdateAvailableLabels();
      UpdatePinUsesTable();
      _wm.PointConfig.SetConfiguredFlagAndRenameSerialPoints();
      RefreshCollectionView();
      PointConfig.Dirty = true;
      _wm.UpdateTitle();
    }

    /// <summary>
    /// Same sequence as the passive voltage handler, using ChannelType.Av.
    /// </summary>
    private void ExecutedAddActiveVoltageCommand(object sender, ExecutedRoutedEventArgs e)
    {
      PointConfig.IoConfiguration.AddIo(ChannelType.Av);
      foreach (IoChannel io in PointConfig.IoConfiguration.AllocatedIoConfig.Channels)
        if (io.ChannelType == ChannelType.Av)
        {
          var templateForConfiguredIo = _cIOtempSeln.SelectTemplate(io, this);
          break;
        }
      pinResourceList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
      pinResourceList.Items.Refresh();
      UpdateAvailableLabels();
      UpdatePinUsesTable();
      _wm.PointConfig.SetConfiguredFlagAndRenameSerialPoints();
      RefreshCollectionView();
      PointConfig.Dirty = true;
      _wm.UpdateTitle();
    }

    /// <summary>
    /// Same sequence as the passive voltage handler, using ChannelType.Ci.
    /// </summary>
    private void ExecutedAddCounterInputCommand(object sender, ExecutedRoutedEventArgs e)
    {
      PointConfig.IoConfiguration.AddIo(ChannelType.Ci);
      foreach (IoChannel io in PointConfig.IoConfiguration.AllocatedIoConfig.Channels)
        if (io.ChannelType == ChannelType.Ci)
        {
          var templateForConfiguredIo = _cIOtempSeln.SelectTemplate(io, this);
          break;
        }
      pinResourceList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
      pinResourceList.Items.Refresh();
      UpdateAvailableLabels();
      UpdatePinUsesTable();
      _wm.PointConfig.SetConfiguredFlagAndRenameSerialPoints();
      RefreshCollectionView();
      PointConfig.Dirty = true;
      _wm.UpdateTitle();
    }

    /// <summary>
    /// Opens the new serial channel dialog owned by the main window and maps the chosen protocol to
    /// a channel type. Modbus is split further by serial standard into RS232, RS485 half or RS485
    /// full, and a standard outside those three adds nothing. Cancelling adds nothing, but the
    /// refresh chain below still runs.
    /// </summary>
    private void ExecutedAddSerialInputCommand(object sender, ExecutedRoutedEventArgs e)
    {
      WindowNewSerialChannel wnsc = new WindowNewSerialChannel(PointConfig);
      wnsc.ShowInTaskbar = false;
      wnsc.Owner = _wm;
      bool? result = wnsc.ShowDialog();
      // ShowDialog returns a nullable bool; only an explicit true counts as accepted.
      if (result == true)
      {
        if (wnsc.ProtocolType == PointCommon.Wits.SerialProtocols.ModbusRS232)
        {
          switch (wnsc.SerialStandard)
          {
            case SerialPortHardware.SerialStandards.RS232:
              PointConfig.IoConfiguration.AddIo(ChannelType.ModbusRS232);
              break;
            case SerialPortHardware.SerialStandards.RS485Half:
              PointConfig.IoConfiguration.AddIo(ChannelType.ModbusRS485Half);
              break;
            case SerialPortHardware.SerialStandards.RS485Full:
              PointConfig.IoConfiguration.AddIo(ChannelType.ModbusRS485Full);
              break;
          }
        }
        else if (wnsc.ProtocolType == PointCommon.Wits.SerialProtocols.Sdi12)
        {
          PointConfig.IoConfiguration.AddIo(ChannelType.Sdi12);
        }
        else if (wnsc.ProtocolType == PointCommon.Wits.SerialProtocols.DorsaNix)
        {
          PointConfig.IoConfiguration.AddIo(ChannelType.DorsaNix);
        }
        else if (wnsc.ProtocolType == PointCommon.Wits.SerialProtocols.PeldevexCT)
        {
          PointConfig.IoConfiguration.AddIo(ChannelType.PeldevexCT);
        }
        else if (wnsc.ProtocolType == PointCommon.Wits.SerialProtocols.Mainstream)
        {
          PointConfig.IoConfiguration.AddIo(ChannelType.Mainstream);
        }
        else if (wnsc.ProtocolType == PointCommon.Wits.SerialProtocols.Sdi12Multidrop)
        {
          PointConfig.IoConfiguration.AddIo(ChannelType.Sdi12Multidrop);
        }
      }
      
      // Finds the first channel of any serial type for the template selector; the loop breaks on
      // the first match.
      foreach (IoChannel io in PointConfig.IoConfiguration.AllocatedIoConfig.Channels)
        if (io.ChannelType == ChannelType.ModbusRS232 || 
          io.ChannelType == ChannelType.ModbusRS485Full ||
          io.ChannelType == ChannelType.ModbusRS485Half ||
          io.ChannelType == ChannelType.Sdi12 ||
          io.ChannelType == ChannelType.DorsaNix ||
          io.ChannelType == ChannelType.PeldevexCT ||
          io.ChannelType == ChannelType.Mainstream ||
          io.ChannelType == ChannelType.Sdi12Multidrop)
        {
          var templateForConfiguredIo = _cIOtempSeln.SelectTemplate(io, this);
          break;
        }
      pinResourceList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
      pinResourceList.Items.Refresh();
      UpdateAvailableLabels();
      UpdatePinUsesTable();
      _wm.PointConfig.SetConfiguredFlagAndRenameSerialPoints();
      // A step only serial adds take: serial points are switched to floating point after renaming
      // and before the points view is refiltered.
      _wm.PointConfig.SetSerialPointsToFloatingPoint();
      RefreshCollectionView();
      PointConfig.Dirty = true;
      _wm.UpdateTitle();
    }

    /// <summary>
    /// Only configurations whose SelectedMedia contains GPRS get the routes dialog; for others the
    /// command does nothing. The configuration is marked dirty only when the dialog is accepted and
    /// reports its own Dirty flag.
    /// </summary>
    private void ExecutedAdvancedCommsCommand(object sender, ExecutedRoutedEventArgs e)
    {
      if (PointConfig.SelectedMedia.Contains("GPRS"))
      {
        WindowGprsRoutesWits wGprsRoutes = new WindowGprsRoutesWits(PointConfig);
        wGprsRoutes.ShowInTaskbar = false;
        wGprsRoutes.Owner = _wm;
        bool? result = wGprsRoutes.ShowDialog();
        if (result == true)
        {
          if (wGprsRoutes.Dirty)
          {
            PointConfig.Dirty = true;
            _wm.UpdateTitle();
          }
        }
      }
    }

    /// <summary>
    /// Opens the options dialog matching the protocol of the selected serial channel; no selection,
    /// a non-serial selection or another protocol type does nothing. On OK only the title is
    /// refreshed; PointConfig.Dirty is not set by this handler.
    /// </summary>
    private void ExecutedSerialChannelSettingsCommand(object sender, ExecutedRoutedEventArgs e)
    {
      if (!(pinResourceList.SelectedItem is SerialIoChannel)) return;
      SerialIoChannel serialIoChannel = pinResourceList.SelectedItem as SerialIoChannel;

      if (serialIoChannel.SerialProtocol is SerialProtocolModbus)
      {
        WindowModbusOptions wmo = new WindowModbusOptions(serialIoChannel);
        wmo.ShowInTaskbar = false;
        wmo.Owner = _wm;
        bool? result = wmo.ShowDialog();
        // DialogResult is read from the window after ShowDialog has returned, so it carries the
        // same value as result.
        if (wmo.DialogResult == true)
        {
          _wm.UpdateTitle();
        }
      }
      else if (serialIoChannel.SerialProtocol is SerialProtocolSdi12)
      {
        WindowSdi12Options ws12o = new WindowSdi12Options(serialIoChannel);
        ws12o.ShowInTaskbar = false;
        ws12o.Owner = _wm;
        bool? result = ws12o.ShowDialog();
        if (ws12o.DialogResult == true)
        {
          _wm.UpdateTitle();
        }
      }
      else if (serialIoChannel.SerialProtocol is SerialProtocolSdi12Multidrop)
      {
        WindowSdi12MultidropOptions ws12mo = new WindowSdi12MultidropOptions(serialIoChannel);
        ws12mo.ShowInTaskbar = false;
        ws12mo.Owner = _wm;
        bool? result = ws12mo.ShowDialog();
        if (ws12mo.DialogResult == true)
        {
          _wm.UpdateTitle();
        }
      }
    }
    #endregion

    #region Event handlers

    /// <summary>
    /// Enables every command of this tab whenever the routed source is any Control; whether a type
    /// still has free tags is handled separately by the IsEnabled settings in
    /// UpdateAvailableLabels.
    /// </summary>
    private void CanExecuteCommand(object sender, CanExecuteRoutedEventArgs e)
    {
      if (e.Source is Control)
        e.CanExecute = true;
      else
        e.CanExecute = false;
    }

    /// <summary>
    /// Clears the selection, attaches the filter handler to the sorted points view, and forces the
    /// list to re-read its items so the filter runs against the current point state.
    /// </summary>
    public void RefreshCollectionView()
    {
      pointsList.SelectedIndex = -1;
      (this.Resources["SortedPointsCollectionView"] as CollectionViewSource).Filter += new FilterEventHandler(SortedPointsCollectionView_Filter);
      pointsList.Items.Refresh();
    }

    /// <summary>
    /// Accepts a point only when it is configured and its name does not contain "{WITS}"; items
    /// that are not a Point are left at FilterEventArgs' default Accepted value of true.
    /// </summary>
    public void SortedPointsCollectionView_Filter(object sender, FilterEventArgs e)
    {
      Point p = e.Item as Point;
      if (p != null)
      {
        if (p.IsConfigured)
        {
          if (!p.Name.Contains("{WITS}"))
          {
            e.Accepted = true;
            return;
          }
        }
        e.Accepted = false;
      }
    }

    /// <summary>
    /// Pushes a changed default variation to the points of the deselected entry's group, and
    /// ignores a first selection that removes nothing. With ForceGroupChanges every point in the
    /// group takes the new variation. Otherwise only points still on the old one change, so a point
    /// set to variation 3 keeps it when the group moves from 1 to 2.
    /// </summary>
    private void comboBoxDefaultVariation_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (e.AddedItems.Count > 0)
        if (e.RemovedItems.Count > 0)
        {
          GroupAndVariation removedGroupAndVariation = e.RemovedItems[0] as GroupAndVariation;
          GroupAndVariation addedGroupGroupAndVariation = e.AddedItems[0] as GroupAndVariation;
          if (Solmevex.Properties.Settings.Default.ForceGroupChanges)
          {
            foreach (Point p in PointConfig.Points)
              if (p.GroupNumber == removedGroupAndVariation.Group)
                p.DefaultVariation = addedGroupGroupAndVariation.Variation;
          }
          else
            foreach (Point p in PointConfig.Points)
              if (p.GroupNumber == removedGroupAndVariation.Group)
                if (p.DefaultVariation == removedGroupAndVariation.Variation)
                  p.DefaultVariation = addedGroupGroupAndVariation.Variation;
        }
    }

    /// <summary>
    /// Same propagation for the default event variation, but the group comes from the selected item
    /// of pointGroupsListView rather than from the removed entry.
    /// </summary>
    private void comboBoxDefaultEventVariation_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      Group group = (pointGroupsListView.SelectedItem as Group);
      if (e.AddedItems.Count > 0)
        if (e.RemovedItems.Count > 0)
        {
          GroupAndVariation removedGroupAndVariation = e.RemovedItems[0] as GroupAndVariation;
          GroupAndVariation addedGroupGroupAndVariation = e.AddedItems[0] as GroupAndVariation;
          if (Solmevex.Properties.Settings.Default.ForceGroupChanges)
          {
            foreach (Point p in PointConfig.Points)
              if (p.GroupNumber == group.Number)
                p.DefaultEventVariation = addedGroupGroupAndVariation.Variation;
          }
          else
            foreach (Point p in PointConfig.Points)
              if (p.GroupNumber == group.Number)
                if (p.DefaultEventVariation == removedGroupAndVariation.Variation)
                  p.DefaultEventVariation = addedGroupGroupAndVariation.Variation;
        }
    }

    /// <summary>
    /// Same rule for the default event class; the combo box items are EventClassType values and are
    /// cast directly.
    /// </summary>
    private void comboBoxDefaultEventClass_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      Group group = (pointGroupsListView.SelectedItem as Group);
      if (e.AddedItems.Count > 0)
        if (e.RemovedItems.Count > 0)
        {
          EventClassType removedEvent = (EventClassType)e.RemovedItems[0];
          EventClassType addedEvent = (EventClassType)e.AddedItems[0];
          if (Solmevex.Properties.Settings.Default.ForceGroupChanges)
          {
            foreach (Point p in PointConfig.Points)
              if (p.GroupNumber == group.Number)
                p.DefaultEventClass = addedEvent;
          }
          else
            foreach (Point p in PointConfig.Points)
              if (p.GroupNumber == group.Number)
                if (p.DefaultEventClass == removedEvent)
                  p.DefaultEventClass = addedEvent;
        }
    }

    /// <summary>
    /// Refiltering after a use checkbox changes lets the points view pick up the point's new
    /// configured state.
    /// </summary>
    private void CheckBoxIsSelectedForUse_Checked(object sender, RoutedEventArgs e)
    {
      RefreshCollectionView();
    }

    /// <summary>
    /// Stops the points list from consuming wheel input by marking the preview event handled and
    /// raising a fresh MouseWheel event on its parent, so an enclosing scroller scrolls instead.
    /// Events that are already handled are left alone.
    /// </summary>
    private void pointsList_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
      if (!e.Handled)
      {
        e.Handled = true;
        MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
        eventArg.RoutedEvent = MouseWheelEvent;
        eventArg.Source = sender;
        var parent = ((Control)sender).Parent as UIElement;
        parent.RaiseEvent(eventArg);
      }
    }

    /// <summary>
    /// Selects the ListBoxItem on a mouse button event, so a click on a control inside an item also
    /// makes that item the list's selected item.
    /// </summary>
    private void SelectItemOnBtnClick(object sender, MouseButtonEventArgs e)
    {
      ((ListBoxItem)sender).IsSelected = true;
    }

    #endregion
  }
}
