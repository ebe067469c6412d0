/*
 * Keeps track of which IO channel layout is currently allocated, and swaps it for another layout
 * from a fixed catalogue when a channel is added, removed or has its serial type changed. Each
 * change copies the counts of the current allocation into a ChannelCount and adjusts one of them.
 * It then takes the first catalogue entry that IsProposedIoConfigMatch accepts and rewires the new
 * AllocatedIoConfig so that its ChannelSpecificsUpdated reaches this object's own event.
 * Per-channel settings cross a swap in two steps that share the Stored arrays and
 * OldSerialChannel: a Retrieve method snapshots them from the outgoing layout by position within
 * each channel kind, then FillInChannelSpecifics writes them onto the new layout. RemoveIo swaps
 * layouts without that carry-over.
 */
using System;
using System.Collections.Generic;
using log4net;
using System.Reflection;

namespace PointCommon
{

  public abstract class IoConfiguration
  {
    #region Member Variables
    /// <summary>
    /// Used to report a count combination that no catalogue entry matches.
    /// </summary>
    private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Backing delegate for ChannelSpecificsUpdated; null while nobody is subscribed, and written
    /// only through the compare-exchange loops below.
    /// </summary>
    private event EventHandler onChannelSpecificsUpdated = null;
    /// <summary>
    /// Last serial channel seen by a Retrieve scan, or null if it found none;
    /// FillInChannelSpecifics copies protocol settings from it.
    /// </summary>
    public SerialIoChannel OldSerialChannel = null;

    /// <summary>
    /// The current allocation; every swap inside this class moves the re-raise subscription from
    /// the old instance to the new one.
    /// </summary>
    private AllocatedIoConfig _loopConfig;
    /// <summary>
    /// The allocation replaced by the latest AddIo or ChangeSerialChannelType;
    /// RetrieveChannelSpecificsOnAdd reads it, so that method needs one of those to have run first.
    /// </summary>
    private AllocatedIoConfig _originalConfig;
    /// <summary>
    /// Catalogue of layouts searched by AddIo and RemoveIo and passed to each new
    /// AllocatedIoConfig.
    /// </summary>
    private AllPossibleIoConfig _loopAllPossible;

    /// <summary>
    /// Slot n holds the value for the nth channel of that kind in channel-list order; with eight
    /// slots, a scan that meets a ninth analogue or counter channel would index past the end.
    /// </summary>
    public uint[] StoredSettleTimes = new uint[8];
    public uint[] StoredInitialValues = new uint[8];
    public uint[] StoredRolloverValues = new uint[8];
    public uint[] StoredDebounceValues = new uint[8];

    #endregion


    #region Constructor & destructor

    public IoConfiguration(AllPossibleIoConfig apic)
    {
      _loopAllPossible = apic;
      // Counts are left at their defaults; the pin array sets every even index of 16 to
      // DigitalInput and leaves odd indexes at the enum default.
      ChannelCount c = new ChannelCount();
      PinType[] pin = new PinType[16];
      for (int i = 0; i < 16; i += 2)
      {
        pin[i] = PinType.DigitalInput;
      }
      IoConfig config = new IoConfig(c, pin);
      _loopConfig = new AllocatedIoConfig(config, _loopAllPossible);
      // Without this, events from the initial allocation would never reach subscribers of this
      // object.
      _loopConfig.ChannelSpecificsUpdated += new EventHandler(AllocatedIoConfig_ChannelSpecificsUpdated);
    }

    #endregion

    #region event declaration

    public event EventHandler ChannelSpecificsUpdated
    {
      // Retry loop: the combined delegate is stored only if the field still holds the value read;
      // if another thread changed it meanwhile, the loop retries with that value, so concurrent
      // subscribers never overwrite each other.
      add
      {
        EventHandler handler = onChannelSpecificsUpdated;
        EventHandler newHandler;
        do
        {
          newHandler = handler;
          EventHandler f = (EventHandler)Delegate.Combine(newHandler, value);
          handler = System.Threading.Interlocked.CompareExchange(ref onChannelSpecificsUpdated, f, newHandler);
        }
        while (handler != newHandler);
      }

      // Same compare-exchange retry as add, removing instead of combining.
      remove
      {
        EventHandler handler = onChannelSpecificsUpdated;
        EventHandler newHandler;
        do
        {
          newHandler = handler;
          EventHandler f = (EventHandler)Delegate.Remove(newHandler, value);
          handler = System.Threading.Interlocked.CompareExchange(ref onChannelSpecificsUpdated, f, newHandler);
        }
        while (handler != newHandler);
      }
    }

    #endregion

    #region Public Properties

    public AllPossibleIoConfig AllIoConfigs
    {
      get { return _loopAllPossible; }
    }

    // What pins have been allocated so far.
    public AllocatedIoConfig AllocatedIoConfig
    {
      get { return _loopConfig; }
      set { _loopConfig = value; }
    }

    #endregion

    /// <summary>
    /// Re-raises with this object as sender but the inner event's args, so subscribers never see
    /// the inner AllocatedIoConfig as sender.
    /// </summary>
    public void AllocatedIoConfig_ChannelSpecificsUpdated(object sender, EventArgs e)
    {
      if (onChannelSpecificsUpdated != null)
      {
        onChannelSpecificsUpdated(this, e);
      }
    }


    /// <summary>
    /// Snapshots settings from the current allocation, skipping the channel about to go, so the
    /// survivors shift down into consecutive slots.
    /// </summary>
    public void RetrieveChannelSpecificsOnDelete(IoChannel channelToBeRemoved)
    {
      int i = 0;
      int j = 0;
      int k = 0;
      // Reset first so that slots past the last channel found hold fallbacks: settle 500, initial
      // 0, rollover uint.MaxValue, debounce 0.
      for (int l = 0; l < 8; l += 1)
      {
        StoredSettleTimes[l] = 500;
        StoredInitialValues[l] = 0;
        StoredRolloverValues[l] = 4294967295;
        StoredDebounceValues[l] = 0;
      }
      OldSerialChannel = null;
      while (this.AllocatedIoConfig.Channels.Count > i)
      {

        // Grab old channel specifics if available
        IoChannel io = AllocatedIoConfig.Channels[i];

        // Example: analogue channels with settle times 600, 700 (being removed) and 900 give
        // StoredSettleTimes {600, 900, 500, 500, …}.
        if (io is ActiveAnalogueIoChannel && io != channelToBeRemoved)
        {
          StoredSettleTimes[j] = (io as ActiveAnalogueIoChannel).SettleTime;
          j += 1;
        }
        if (io is CounterIoChannel && io != channelToBeRemoved)
        {
          StoredInitialValues[k] = (io as CounterIoChannel).InitialValue;
          StoredRolloverValues[k] = (io as CounterIoChannel).RolloverValue;
          StoredDebounceValues[k] = (io as CounterIoChannel).DebounceValue;
          k += 1;
        }
        if (io is SerialIoChannel && io != channelToBeRemoved)
        {
          // Each later serial channel overwrites the earlier one, so the last one in list order
          // wins.
          OldSerialChannel = io as SerialIoChannel;
        }

        i += 1;
      }
    }

    /// <summary>
    /// Same snapshot as on delete, but read from _originalConfig with nothing excluded.
    /// </summary>
    public void RetrieveChannelSpecificsOnAdd()
    {
      int i = 0;
      int j = 0;
      int k = 0;
      for (int l = 0; l < 8; l += 1)
      {
        StoredSettleTimes[l] = 500;
        StoredInitialValues[l] = 0;
        StoredRolloverValues[l] = 4294967295;
        StoredDebounceValues[l] = 0;
      }
      OldSerialChannel = null;
      // Throws if _originalConfig is still null, which is the case until AddIo or
      // ChangeSerialChannelType has set it.
      while (_originalConfig.Channels.Count > i)
      {

        IoChannel io = _originalConfig.Channels[i];

        if (io is ActiveAnalogueIoChannel)
        {
          io = _originalConfig.Channels[i] as ActiveAnalogueIoChannel;
          StoredSettleTimes[j] = (io as ActiveAnalogueIoChannel).SettleTime;
          j += 1;
        }
        if (io is CounterIoChannel)
        {
          io = _originalConfig.Channels[i] as CounterIoChannel;
          StoredInitialValues[k] = (io as CounterIoChannel).InitialValue;
          StoredRolloverValues[k] = (io as CounterIoChannel).RolloverValue;
          StoredDebounceValues[k] = (io as CounterIoChannel).DebounceValue;
          k += 1;
        }
        if (io is SerialIoChannel)
        {
          OldSerialChannel = io as SerialIoChannel;
        }

        i += 1;
      }
    }

    /// <summary>
    /// Walks the new allocation in list order and gives the nth channel of each kind the nth stored
    /// value.
    /// </summary>
    public void FillInChannelSpecifics()
    {
      int i = 0;
      int j = 0;
      int k = 0;
      int l = 0;


      foreach (IoChannel ioChan in AllocatedIoConfig.Channels)
      {
        if (ioChan is ActiveAnalogueIoChannel)
        {
          // Zero means keep the channel's own value. With stored {800, 0, 500}, three analogue
          // channels get 800, their own value, and 500.
          if (StoredSettleTimes[i] != 0)
          {
            (ioChan as ActiveAnalogueIoChannel).SettleTime = StoredSettleTimes[i];
          }
          i += 1;
        }

        if (ioChan is CounterIoChannel)
        {
          // j, k and l always advance together, so each equals the number of counter channels seen
          // so far; a stored 0 leaves that field as the channel already has it.
          if (StoredInitialValues[j] != 0)
          {
            (ioChan as CounterIoChannel).InitialValue = Convert.ToUInt32(StoredInitialValues[j]);
          }
          j += 1;
          if (StoredRolloverValues[k] != 0)
          {
            (ioChan as CounterIoChannel).RolloverValue = StoredRolloverValues[k];
          }
          k += 1;
          if (StoredDebounceValues[l] != 0)
          {
            (ioChan as CounterIoChannel).DebounceValue = StoredDebounceValues[l];
          }
          l += 1;
        }
        if (ioChan is SerialIoChannel)
        {
          SerialIoChannel sio = ioChan as SerialIoChannel;

          // Retain settings/baud Rate
          if (OldSerialChannel != null)
          {
            // If both are instances of Modbus
            if (sio.SerialProtocol is SerialProtocolModbus && OldSerialChannel.SerialProtocol is SerialProtocolModbus)
            {
              SerialProtocolModbus newmb = sio.SerialProtocol as SerialProtocolModbus;
              SerialProtocolModbus oldmb = OldSerialChannel.SerialProtocol as SerialProtocolModbus;

              newmb.BaudRate = oldmb.BaudRate;
              newmb.SerialSettings = oldmb.SerialSettings;
              newmb.ModbusSlaveAddress = oldmb.ModbusSlaveAddress;
              newmb.ModbusVariant = oldmb.ModbusVariant;
              newmb.ResponseTimeout = oldmb.ResponseTimeout;
              newmb.CommandDelay = oldmb.CommandDelay;
              newmb.BootTime = oldmb.BootTime;
              newmb.ModbusWakeup = oldmb.ModbusWakeup;
            }

            // If both are instances of sdi12
            else if (sio.SerialProtocol is SerialProtocolSdi12 && OldSerialChannel.SerialProtocol is SerialProtocolSdi12)
            {
              SerialProtocolSdi12 newsdi12 = sio.SerialProtocol as SerialProtocolSdi12;
              SerialProtocolSdi12 oldsdi12 = OldSerialChannel.SerialProtocol as SerialProtocolSdi12;

              newsdi12.SensorAddress = oldsdi12.SensorAddress;
              newsdi12.SensorBootTime = oldsdi12.SensorBootTime;
              newsdi12.SensorRequiresAdditionalBreak = oldsdi12.SensorRequiresAdditionalBreak;
            }

            // If both are instances of sdi12 multidrop
            else if (sio.SerialProtocol is SerialProtocolSdi12Multidrop && OldSerialChannel.SerialProtocol is SerialProtocolSdi12Multidrop)
            {
              SerialProtocolSdi12Multidrop newsdi12m = sio.SerialProtocol as SerialProtocolSdi12Multidrop;
              SerialProtocolSdi12Multidrop oldsdi12m = OldSerialChannel.SerialProtocol as SerialProtocolSdi12Multidrop;

              newsdi12m.BusBootTime = oldsdi12m.BusBootTime;
            }
          }
        }
      }
    }

    /// <summary>
    /// Moves to the first catalogue layout with one more channel of the given kind, carrying
    /// settings from the old layout.
    /// </summary>
    public void AddIo(ChannelType newIoType)
    {
      // Counts are copied field by field from the current allocation, so the proposal differs from
      // it only by the switch below.
      ChannelCount c = new ChannelCount();
      c.ActiveLoopCount = this.AllocatedIoConfig.ActiveLoopCount;
      c.ActiveVoltageCount = this.AllocatedIoConfig.ActiveVoltageCount;
      c.CiCount = this.AllocatedIoConfig.CiCount;
      c.DiCount = this.AllocatedIoConfig.DiCount;
      c.PassiveLoopCount = this.AllocatedIoConfig.PassiveLoopCount;
      c.PassiveVoltageCount = this.AllocatedIoConfig.PassiveVoltageCount;
      c.ModbusRS232Count = this.AllocatedIoConfig.ModbusRS232Count;
      c.ModbusRS485FullCount = this.AllocatedIoConfig.ModbusRS485FullCount;
      c.ModbusRS485HalfCount = this.AllocatedIoConfig.ModbusRS485HalfCount;
      c.SDI12Count = this.AllocatedIoConfig.SDI12Count;
      c.DorsaNixCount = this.AllocatedIoConfig.DorsaNixCount;
      c.PeldevexCTCount = this.AllocatedIoConfig.PeldevexCTCount;
      c.MainstreamCount = this.AllocatedIoConfig.MainstreamCount;
      c.SDI12MultidropCount = this.AllocatedIoConfig.SDI12MultidropCount;
      // A type with no case here leaves the counts equal to the current allocation's.
      switch (newIoType)
      {
        case ChannelType.DigitalInput:
          c.DiCount += 1;
          break;
        case ChannelType.ActiveVoltage:
          c.ActiveVoltageCount += 1;
          break;
        case ChannelType.ActiveLoop:
          c.ActiveLoopCount += 1;
          break;
        case ChannelType.PassiveLoop:
          c.PassiveLoopCount += 1;
          break;
        case ChannelType.PassiveVoltage:
          c.PassiveVoltageCount += 1;
          break;
        case ChannelType.CounterInput:
          c.CiCount += 1;
          break;
        case ChannelType.ModbusRS232:
          c.ModbusRS232Count += 1;
          break;
        case ChannelType.ModbusRS485Full:
          c.ModbusRS485FullCount += 1;
          break;
        case ChannelType.ModbusRS485Half:
          c.ModbusRS485HalfCount += 1;
          break;
        case ChannelType.Sdi12:
          c.SDI12Count += 1;
          break;
        case ChannelType.DorsaNix:
          c.DorsaNixCount += 1;
          break;
        case ChannelType.PeldevexCT:
          c.PeldevexCTCount += 1;
          break;
        case ChannelType.Mainstream:
          c.MainstreamCount += 1;
          break;
        case ChannelType.Sdi12Multidrop:
          c.SDI12MultidropCount += 1;
          break;
      }


      // Catalogue order decides which layout wins when several match.
      foreach (IoConfig possibleIoConfig in _loopAllPossible.AllPossibleConfig)
      {
        if (possibleIoConfig.IsProposedIoConfigMatch(c))
        {
          // Store old Configuration before moving to a new one.
          _originalConfig = _loopConfig;
          // A fresh delegate with the same target and method compares equal, so this removes the
          // earlier subscription; without it the discarded allocation would still raise this
          // object's event.
          _loopConfig.ChannelSpecificsUpdated -= new EventHandler(AllocatedIoConfig_ChannelSpecificsUpdated);

          _loopConfig = new AllocatedIoConfig(possibleIoConfig, _loopAllPossible);
          _loopConfig.ChannelSpecificsUpdated += new EventHandler(AllocatedIoConfig_ChannelSpecificsUpdated);

          // RetrieveChannelSpecificsOnAdd rescans the whole old layout each time, so repeated
          // calls give the same snapshot. It is taken once any analogue, counter or serial channel
          // shares a PdbName with an old channel; otherwise the Stored arrays keep what an earlier
          // call left.
          foreach (IoChannel io in AllocatedIoConfig.Channels)
          {
            if (io is ActiveAnalogueIoChannel)
            {
              foreach (IoChannel x in _originalConfig.Channels)
              {
                if (x.PdbName == io.PdbName)
                {
                  RetrieveChannelSpecificsOnAdd();
                }
              }
            }

            if (io is CounterIoChannel)
            {
              foreach (IoChannel x in _originalConfig.Channels)
              {
                if (x.PdbName == io.PdbName)
                {
                  RetrieveChannelSpecificsOnAdd();
                }
              }
            }

            if (io is SerialIoChannel)
            {
              foreach (IoChannel x in _originalConfig.Channels)
              {
                if (x.PdbName == io.PdbName)
                {
                  RetrieveChannelSpecificsOnAdd();
                }
              }
            }
          }

          // Applies the snapshot to the new layout, whether or not a snapshot was taken above.
          FillInChannelSpecifics();

          return;
        }
      }
      // With no match, the layout, _originalConfig and event wiring are all unchanged.
      log.Warn("Unable to find match for desired IoConfig " + c.ToString());
    }

    /// <summary>
    /// Moves to the first catalogue layout with one fewer channel of the given kind.
    /// </summary>
    public void RemoveIo(ChannelType ioToRemoveType)
    {
      ChannelCount c = new ChannelCount();
      c.ActiveLoopCount = this.AllocatedIoConfig.ActiveLoopCount;
      c.ActiveVoltageCount = this.AllocatedIoConfig.ActiveVoltageCount;
      c.CiCount = this.AllocatedIoConfig.CiCount;
      c.DiCount = this.AllocatedIoConfig.DiCount;
      c.PassiveLoopCount = this.AllocatedIoConfig.PassiveLoopCount;
      c.PassiveVoltageCount = this.AllocatedIoConfig.PassiveVoltageCount;
      c.ModbusRS232Count = this.AllocatedIoConfig.ModbusRS232Count;
      c.ModbusRS485FullCount = this.AllocatedIoConfig.ModbusRS485FullCount;
      c.ModbusRS485HalfCount = this.AllocatedIoConfig.ModbusRS485HalfCount;
      c.SDI12Count = this.AllocatedIoConfig.SDI12Count;
      c.DorsaNixCount = this.AllocatedIoConfig.DorsaNixCount;
      c.PeldevexCTCount = this.AllocatedIoConfig.PeldevexCTCount;
      c.MainstreamCount = this.AllocatedIoConfig.MainstreamCount;
      c.SDI12MultidropCount = this.AllocatedIoConfig.SDI12MultidropCount;
      switch (ioToRemoveType)
      {
        case ChannelType.DigitalInput:
          c.DiCount -= 1;
          break;
        case ChannelType.ActiveVoltage:
          c.ActiveVoltageCount -= 1;
          break;
        case ChannelType.ActiveLoop:
          c.ActiveLoopCount -= 1;
          break;
        case ChannelType.PassiveLoop:
          c.PassiveLoopCount -= 1;
          break;
        case ChannelType.PassiveVoltage:
          c.PassiveVoltageCount -= 1;
          break;
        case ChannelType.CounterInput:
          c.CiCount -= 1;
          break;
        case ChannelType.ModbusRS232:
          c.ModbusRS232Count -= 1;
          break;
        case ChannelType.ModbusRS485Full:
          c.ModbusRS485FullCount -= 1;
          break;
        case ChannelType.ModbusRS485Half:
          c.ModbusRS485HalfCount -= 1;
          break;
        case ChannelType.Sdi12:
          c.SDI12Count -= 1;
          break;
        case ChannelType.DorsaNix:
          c.DorsaNixCount -= 1;
          break;
        case ChannelType.PeldevexCT:
          c.PeldevexCTCount -= 1;
          break;
        case ChannelType.Mainstream:
          c.MainstreamCount -= 1;
          break;
        case ChannelType.Sdi12Multidrop:
          c.SDI12MultidropCount -= 1;
          break;
      }

      foreach (IoConfig possibleIoConfig in _loopAllPossible.AllPossibleConfig)
      {
        if (possibleIoConfig.IsProposedIoConfigMatch(c))
        {
          // Only the layout and its subscription change; _originalConfig and the Stored arrays are
          // untouched, and nothing is carried onto the new layout here.
          _loopConfig.ChannelSpecificsUpdated -= new EventHandler(AllocatedIoConfig_ChannelSpecificsUpdated);

          _loopConfig = new AllocatedIoConfig(possibleIoConfig, _loopAllPossible);
          _loopConfig.ChannelSpecificsUpdated += new EventHandler(AllocatedIoConfig_ChannelSpecificsUpdated);
          return;
        }
      }
      // With no match, the current layout stays in place.
      log.Error("Unable to find match for desired IoConfig " + c.ToString());
    }

    /// <summary>
    /// Swaps to a layout with the same pin use but the given serial type, carrying all settings
    /// across.
    /// </summary>
    public void ChangeSerialChannelType(ChannelType newType)
    {
      if (this.AllocatedIoConfig == null)
      {
        throw new InvalidOperationException("AllocatedPins has not been initialised");
      }
      // See if we can allocate the remaining pins to the other serial type
      IoConfig possibleConfig = _loopAllPossible.FindMatchingPinsWithSerial(this.AllocatedIoConfig.GetCopyOfPinUse(), newType);
      // Built before any field changes, so the current layout is still in place if finding or
      // building the new one fails.
      AllocatedIoConfig _newConfig = new AllocatedIoConfig(possibleConfig, _loopAllPossible);

      // Changing the serial channel type, need to store the previous config and substitute the new one in.
      _originalConfig = _loopConfig;
      _loopConfig.ChannelSpecificsUpdated -= new EventHandler(AllocatedIoConfig_ChannelSpecificsUpdated);
      // Runs after _originalConfig points at the outgoing layout, so the snapshot comes from it;
      // unlike in AddIo, it is taken unconditionally.
      RetrieveChannelSpecificsOnAdd();

      _loopConfig = _newConfig;
      _loopConfig.ChannelSpecificsUpdated += new EventHandler(AllocatedIoConfig_ChannelSpecificsUpdated);
      // Must follow the swap, because it writes onto whatever AllocatedIoConfig holds.
      FillInChannelSpecifics();
    }
  }
}
