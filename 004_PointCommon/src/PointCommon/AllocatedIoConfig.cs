/*
 * Turns a channel configuration into numbered channel objects and works out how many more channels
 * of each kind could still be added. The constructor runs three steps in a fixed order.
 * InitialisePinDetails numbers the pins of each channel family from 1 in _pinAllocatedNumber.
 * CalculateRemainingFree compares the current counts with every configuration in an
 * AllPossibleIoConfig. CreateChannels builds one IoChannel per signal-carrying pin, naming it from
 * ChannelPrefix and the number just assigned, and relays later channel changes through
 * ChannelSpecificsUpdated. The static CreateFromPinUses works the other way: it infers channel
 * counts from a bare pin-use array and returns null when any pin is left unmatched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PointCommon
{
  // The pin counts and channel types this file reads as PointCommon.* are those of PinCommon.
  using PointCommon = PinCommon;

  /// <summary>
  /// Holds per-pin numbers, free counts and channels, all derived once in the constructor. The pin
  /// uses, ports and counts it reads (_pinUses, _ioPorts, DiCount and the rest) belong to the
  /// IoConfig base, which is constructed from ic.
  /// </summary>
  public class AllocatedIoConfig : IoConfig
  {
    /// <summary>
    /// Used only by CreateFromPinUses, for debug output of either the inferred configuration or the
    /// listing of pins it could not match.
    /// </summary>
    private static readonly log4net.ILog _logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Raised from ChannelPropertyChanged, with the changed channel as sender, whenever a channel
    /// built by CreateChannels reports a change to a named property.
    /// </summary>
    public event EventHandler ChannelSpecificsUpdated;

    /// <summary>
    /// Marker left in _pinAllocatedNumber for pins that belong to no numbering family, such as
    /// grounds and supplies, and for pins that no entry of _ioPorts refers to.
    /// </summary>
    public const int NotAllocated = -1;

    /// <summary>
    /// Indexed by pin index. Each entry holds the pin's 1-based number within its own family, so
    /// the third counter-input pin met and the third digital-input pin met both hold 3.
    /// </summary>
    int[] _pinAllocatedNumber;
    /// <summary>
    /// Filled once by CreateChannels. Callers reach it only through Channels and FindIoChannel,
    /// which both work on a sorted copy.
    /// </summary>
    List<IoChannel> _ioChannels;

    /// <summary>
    /// These fields are written together at the end of CalculateRemainingFree and are never
    /// negative, because each maximum they are derived from starts at the current count.
    /// </summary>
    int _freeDiCount;
    int _freeCiCount;

    int _freeActiveLoopCount;
    int _freePassiveLoopCount;
    int _freeActiveVoltageCount;
    int _freePassiveVoltageCount;
    int _freeModbusRS232Count;
    int _freeModbusRS485FullCount;
    int _freeModbusRS485HalfCount;
    int _freeSdi12Count;
    int _freeSdi12MultidropCount;
    int _freeDorsaNixCount;
    int _freePeldevexCTCount;
    int _freeMainstreamCount;

    public List<IoChannel> Channels
    {
      // Builds a new list sorted by PdbName on every call, so adding or removing items in the
      // result leaves the internal list untouched. Code that reads this property repeatedly pays
      // for a full sort each time.
      get { return _ioChannels.OrderBy(c => c.PdbName).ToList(); }
    }

    /// <summary>
    /// The Free properties only return what CalculateRemainingFree last stored. They are not
    /// recomputed when counts change unless that method is called again.
    /// </summary>
    public int FreeDiCount
    {
      get { return _freeDiCount; }
    }

    public int FreeCiCount
    {
      get { return _freeCiCount; }
    }

    public int FreeActiveLoopCount
    {
      get { return _freeActiveLoopCount; }
    }

    public int FreePassiveLoopCount
    {
      get { return _freePassiveLoopCount; }
    }

    public int FreeActiveVoltageCount
    {
      get { return _freeActiveVoltageCount; }
    }

    public int FreePassiveVoltageCount
    {
      get { return _freePassiveVoltageCount; }
    }

    public int FreeModbusRS232Count
    {
      get { return _freeModbusRS232Count; }
    }

    public int FreeModbusRS485FullCount
    {
      get { return _freeModbusRS485FullCount; }
    }

    public int FreeModbusRS485HalfCount
    {
      get { return _freeModbusRS485HalfCount; }
    }

    public int FreeSdi12Count
    {
      get { return _freeSdi12Count; }
    }

    public int FreeSdi12MultidropCount
    {
      get { return _freeSdi12MultidropCount; }
    }

    public int FreeDorsaNixCount
    {
      get { return _freeDorsaNixCount; }
    }

    public int FreePeldevexCTCount
    {
      get { return _freePeldevexCTCount; }
    }

    public int FreeMainstreamCount
    {
      get { return _freeMainstreamCount; }
    }

    /// <summary>
    /// The order matters: the array must exist before InitialisePinDetails fills it, and
    /// CreateChannels builds its names from the numbers that step writes. CalculateRemainingFree
    /// only reads counts and fields of apic. If apic holds no configuration, or none qualifies,
    /// every free count is left at zero.
    /// </summary>
    public AllocatedIoConfig(IoConfig ic, AllPossibleIoConfig apic) : base(ic)
    {
      // Sized by PinCount, while InitialisePinDetails loops to _pinUses.Length, so _pinUses must
      // not be longer than PinCount.
      _pinAllocatedNumber = new int[PointCommon.PinCount];

      InitialisePinDetails();
      CalculateRemainingFree(apic);
      CreateChannels();
    }

    /// <summary>
    /// Linear search over the sorted copy that Channels returns, so each call also sorts the whole
    /// list. It returns the first channel whose PinIndex equals pinIndex, or null when no channel
    /// matches.
    /// </summary>
    public IoChannel FindIoChannel(int pinIndex)
    {
      foreach(IoChannel channel in Channels)
      {
        if(channel.PinIndex == pinIndex)
        {
          return channel;
        }
      }
      return null;
    }

    public PinType[] GetCopyOfPinUse()
    {
      // Copies element by element into a fresh array. PinType is an enum, so the caller can change
      // the result without touching _pinUses.
      PinType[] pinUse = new PinType[_pinUses.Length];
      for (int i = 0; i < _pinUses.Length; i++)
      {
        pinUse[i] = _pinUses[i];
      }
      return pinUse;
    }

    //Numbers the pins of each channel type, this allows for numbering our channels from 1.
    private void InitialisePinDetails()
    {
      //Set the pin allocated number by channel type, need to leave these numbered 1..x
      int diAllocNumber = 0;
      int ciAllocNumber = 0;
      int aiLoopAllocNumber = 0;
      int aiVoltAllocNumber = 0;
      int comsAllocNumber = 0;

      // Resets every pin first, so pins of other types, and pins no _ioPorts entry maps to, keep
      // NotAllocated.
      for (int i = 0; i < _pinUses.Length;i++ )
      {
        _pinAllocatedNumber[i] = NotAllocated;
      }

      // Each pass walks _ioPorts in its own order, not in pin-index order, and pre-increments its
      // counter so the first match gets 1. Every family has its own counter, so each family starts
      // again at 1.
      foreach (IoPortInfo iop in _ioPorts)
      {
        int pinIndex = GetPinIndex(iop.PinNumber);

        if (_pinUses[pinIndex] == PinType.CounterInput)
        {
          _pinAllocatedNumber[pinIndex] = ++ciAllocNumber;
        }
      }

      foreach (IoPortInfo iop in _ioPorts)
      {
        int pinIndex = GetPinIndex(iop.PinNumber);

        // AnalogueInput, PassiveLoop, ActiveLoop and AiSupply1 pins share one counter. If _ioPorts
        // lists an ActiveLoop pin, then a PassiveLoop pin, then an AiSupply1 pin, they get 1, 2
        // and 3, not 1, 1 and 1.
        if ((_pinUses[pinIndex] == PinType.AnalogueInput)||
            (_pinUses[pinIndex] == PinType.PassiveLoop) ||
            (_pinUses[pinIndex] == PinType.ActiveLoop) ||
            (_pinUses[pinIndex] == PinType.AiSupply1))
        {
            _pinAllocatedNumber[pinIndex] = ++aiLoopAllocNumber;
        }
      }

      foreach (IoPortInfo iop in _ioPorts)
      {
        int pinIndex = GetPinIndex(iop.PinNumber);

        // AiSupply2 has a sequence of its own, so its first pin is numbered 1 even after several
        // AiSupply1 pins have been numbered.
        if (_pinUses[pinIndex] == PinType.AiSupply2)
        {
          _pinAllocatedNumber[pinIndex] = ++aiVoltAllocNumber;
        }
      }

      foreach (IoPortInfo iop in _ioPorts)
      {
        int pinIndex = GetPinIndex(iop.PinNumber);
          
        if(_pinUses[pinIndex] == PinType.DigitalInput)
        {
          _pinAllocatedNumber[pinIndex] = ++diAllocNumber;
        }
      }

      foreach (IoPortInfo iop in _ioPorts)
      {
        int pinIndex = GetPinIndex(iop.PinNumber);

        // Only Uart pins are numbered in this pass. UartRx, UartControl and UartSupply pins keep
        // NotAllocated, and CreateChannels makes no channel for them.
        if (_pinUses[pinIndex] == PinType.Uart)
        {
          _pinAllocatedNumber[pinIndex] = ++comsAllocNumber;
        }
      }

    }

    /// <summary>
    /// Sets each free count to how far that count could still rise within configurations that
    /// already hold the present setup. A configuration qualifies only if it has at least the
    /// current number of every one of the fourteen channel kinds. For each kind the code then keeps
    /// the largest value seen among the qualifying configurations. It is public, and calling it
    /// again recomputes every free count from the current counts.
    /// </summary>
    public void CalculateRemainingFree(AllPossibleIoConfig apic)
    {

      //find the highest proposed total across all valid configurations
      int restrictedDiCount = DiCount;
      // Each maximum starts at the current count. A kind that no qualifying configuration exceeds
      // therefore ends with a free count of zero, and no free count can fall below zero.
      int restrictedCiCount = CiCount;
      int restrictedActiveLoopCount = ActiveLoopCount;
      int restrictedPassiveLoopCount = PassiveLoopCount;
      int restrictedActiveVoltageCount = ActiveVoltageCount;
      int restrictedPassiveVoltageCount = PassiveVoltageCount;
      int restrictedModbusRS232Count = ModbusRS232Count;
      int restrictedModbusRS485FullCount = ModbusRS485FullCount;
      int restrictedModbusRS485HalfCount = ModbusRS485HalfCount;
      int restrictedSdi12Count = SDI12Count;
      int restrictedDorsaNixCount = DorsaNixCount;
      int restrictedPeldevexCTCount = PeldevexCTCount;
      int restrictedMainstreamCount = MainstreamCount;
      int restrictedSdi12MultidropCount = SDI12MultidropCount;

      // Example, with every other count equal to the current one in all configurations: current
      // DiCount 2 and CiCount 1. A has Di 4, Ci 1; B has Di 3, Ci 2; C has Di 6, Ci 0. C fails the
      // CiCount test and is ignored, so the maxima are Di 4 from A and Ci 2 from B. This gives
      // FreeDiCount 2 and FreeCiCount 1.
      foreach (IoConfig ioc in apic.AllPossibleConfig)
      {
        if (ioc.DiCount >= DiCount)
        {
          if (ioc.CiCount >= CiCount)
          {
            if (ioc.ActiveLoopCount >= ActiveLoopCount)
            {
              if (ioc.ActiveVoltageCount >= ActiveVoltageCount)
              {
                if (ioc.PassiveLoopCount >= PassiveLoopCount && 
                    ioc.PassiveVoltageCount >= PassiveVoltageCount)
                {
                  if (ioc.ModbusRS232Count >= ModbusRS232Count)
                  {
                    if (ioc.ModbusRS485FullCount >= ModbusRS485FullCount)
                    {
                      if (ioc.ModbusRS485HalfCount >= ModbusRS485HalfCount)
                      {
                        if (ioc.SDI12Count >= SDI12Count)
                        {
                          if (ioc.DorsaNixCount >= DorsaNixCount)
                          {
                            if (ioc.PeldevexCTCount >= PeldevexCTCount)
                            {
                              if (ioc.MainstreamCount >= MainstreamCount)
                              {
                                if (ioc.SDI12MultidropCount >= SDI12MultidropCount)
                                {
                                  // Maxima are tracked per kind independently. As in that example,
                                  // the free counts can come from different configurations and
                                  // need not all be usable at the same time.
                                  if (ioc.DiCount >= restrictedDiCount)
                                  {
                                    restrictedDiCount = ioc.DiCount;
                                  }
                                  if (ioc.CiCount >= restrictedCiCount)
                                  {
                                    restrictedCiCount = ioc.CiCount;
                                  }
                                  if (ioc.ActiveLoopCount >= restrictedActiveLoopCount)
                                  {
                                    restrictedActiveLoopCount = ioc.ActiveLoopCount;
                                  }
                                  if (ioc.PassiveLoopCount >= restrictedPassiveLoopCount)
                                  {
                                    restrictedPassiveLoopCount = ioc.PassiveLoopCount;
                                  }
                                  if (ioc.ActiveVoltageCount >= restrictedActiveVoltageCount)
                                  {
                                    restrictedActiveVoltageCount = ioc.ActiveVoltageCount;
                                  }
                                  if (ioc.PassiveVoltageCount >= restrictedPassiveVoltageCount)
                                  {
                                    restrictedPassiveVoltageCount = ioc.PassiveVoltageCount;
                                  }
                                  if (ioc.ModbusRS232Count >= restrictedModbusRS232Count)
                                  {
                                    restrictedModbusRS232Count = ioc.ModbusRS232Count;
                                  }
                                  if (ioc.ModbusRS485FullCount >= restrictedModbusRS485FullCount)
                                  {
                                    restrictedModbusRS485FullCount = ioc.ModbusRS485FullCount;
                                  }
                                  if (ioc.ModbusRS485HalfCount >= restrictedModbusRS485HalfCount)
                                  {
                                    restrictedModbusRS485HalfCount = ioc.ModbusRS485HalfCount;
                                  }
                                  if (ioc.SDI12Count >= restrictedSdi12Count)
                                  {
                                    restrictedSdi12Count = ioc.SDI12Count;
                                  }
                                  if (ioc.DorsaNixCount >= restrictedDorsaNixCount)
                                  {
                                    restrictedDorsaNixCount = ioc.DorsaNixCount;
                                  }
                                  if (ioc.PeldevexCTCount >= restrictedPeldevexCTCount)
                                  {
                                    restrictedPeldevexCTCount = ioc.PeldevexCTCount;
                                  }
                                  if (ioc.MainstreamCount >= restrictedMainstreamCount)
                                  {
                                    restrictedMainstreamCount = ioc.MainstreamCount;
                                  }
                                  if (ioc.SDI12MultidropCount >= restrictedSdi12MultidropCount)
                                  {
                                    restrictedSdi12MultidropCount = ioc.SDI12MultidropCount;
                                  }
                                }
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }

      _freeDiCount = restrictedDiCount - DiCount;
      _freeCiCount = restrictedCiCount - CiCount;
      _freeActiveLoopCount = restrictedActiveLoopCount - ActiveLoopCount;
      _freePassiveLoopCount = restrictedPassiveLoopCount - PassiveLoopCount;
      _freeActiveVoltageCount = restrictedActiveVoltageCount - ActiveVoltageCount;
      _freePassiveVoltageCount = restrictedPassiveVoltageCount - PassiveVoltageCount;
      _freeModbusRS232Count = restrictedModbusRS232Count - ModbusRS232Count;
      _freeModbusRS485FullCount = restrictedModbusRS485FullCount - ModbusRS485FullCount;
      _freeModbusRS485HalfCount = restrictedModbusRS485HalfCount - ModbusRS485HalfCount;
      _freeSdi12Count = restrictedSdi12Count - SDI12Count;
      _freeDorsaNixCount = restrictedDorsaNixCount - DorsaNixCount;
      _freePeldevexCTCount = restrictedPeldevexCTCount - PeldevexCTCount;
      _freeMainstreamCount = restrictedMainstreamCount - MainstreamCount;
      _freeSdi12MultidropCount = restrictedSdi12MultidropCount - SDI12MultidropCount;
    }

    /// <summary>
    /// Builds one channel per signal-carrying pin, walking pins by index, and subscribes to each
    /// channel's property changes. Each name is the ChannelPrefix entry for the pin's use followed
    /// by the number InitialisePinDetails assigned, so the second digital input gets the
    /// digital-input prefix followed by 2. A pin that kept NotAllocated would get a name ending in
    /// -1.
    /// </summary>
    private void CreateChannels()
    {
      _ioChannels = new List<IoChannel>();
      _ioChannels.Clear();

      for(int i = 0; i < PointCommon.PinCount; i++)
      {
        //  Construct a list of all IO channels
        IoChannel iochan = null;
        switch (_pinUses[i])
        {
          case PinType.DigitalInput:
            {
              iochan = new DigitalIoChannel(PointCommon.DiChannel, i, ChannelPrefix[(int)_pinUses[i]] + _pinAllocatedNumber[i], (uint)OBBEVIK.Phoenix.Modbus.AddrMap.DigInputValueBits.dimid_None);
              break;
            }
          case PinType.AnalogueInput:
            {
              // AnalogueInput and PassiveLoop pins both yield a PassiveAnalogueIoChannel of
              // PiChannel type. Only the prefix, chosen by the pin's use, tells them apart.
              iochan = new PassiveAnalogueIoChannel((ChannelType)PointCommon.PiChannel, i, ChannelPrefix[(int)_pinUses[i]] + _pinAllocatedNumber[i]);
              break;
            }
          case PinType.ActiveLoop:
            {
              // ActiveLoop, AiSupply1 and AiSupply2 all yield an ActiveAnalogueIoChannel with the
              // same iaiv_2ma value. The loop gets AiChannel, and both supply uses get RsChannel.
              iochan = new ActiveAnalogueIoChannel((ChannelType)PointCommon.AiChannel, i, ChannelPrefix[(int)_pinUses[i]] + _pinAllocatedNumber[i], 
                (uint)OBBEVIK.Phoenix.Modbus.AddrMap.AnaActiveInputValue.iaiv_2ma);
              break;
            }
          case PinType.PassiveLoop:
            {
              iochan = new PassiveAnalogueIoChannel((ChannelType)PointCommon.PiChannel, i, ChannelPrefix[(int)_pinUses[i]] + _pinAllocatedNumber[i]);
              break;
            }
          case PinType.CounterInput:
            {
              // Counter channels are the only ones here given three value selectors, each cast to
              // uint.
              iochan = new CounterIoChannel((ChannelType)PointCommon.CiChannel, i, ChannelPrefix[(int)_pinUses[i]] + _pinAllocatedNumber[i],
                (uint)OBBEVIK.Phoenix.Modbus.AddrMap.CounterInputValues.cintval_Count1,
                (uint)OBBEVIK.Phoenix.Modbus.AddrMap.CounterInputValues.cintval_Count2,
                (uint)OBBEVIK.Phoenix.Modbus.AddrMap.CounterInputValues.cintval_Cycles);
              break;
            }
          case PinType.AiSupply1:
            {
              iochan = new ActiveAnalogueIoChannel((ChannelType)PointCommon.RsChannel, i, ChannelPrefix[(int)_pinUses[i]] + _pinAllocatedNumber[i],
              (uint)OBBEVIK.Phoenix.Modbus.AddrMap.AnaActiveInputValue.iaiv_2ma);
              break;
            }
          case PinType.Uart:
            {
              ChannelType channelType;
              // Every Uart pin in one configuration gets the same type, decided by the first
              // nonzero count in the order tested; the three Modbus counts all give MbChannel. For
              // example, ModbusRS232Count 0, SDI12Count 1 and MainstreamCount 1 give SdChannel,
              // because SDI12Count is tested first. With every count at zero the fallback is
              // MbChannel.
              if (ModbusRS232Count != 0)
              {
                channelType = (ChannelType)PointCommon.MbChannel;
              }
              else if (ModbusRS485FullCount != 0)
              {
                channelType = (ChannelType)PointCommon.MbChannel;
              }
              else if (ModbusRS485HalfCount != 0)
              {
                channelType = (ChannelType)PointCommon.MbChannel;
              }
              else if (SDI12Count != 0)
              {
                channelType = (ChannelType)PointCommon.SdChannel;
              }
              else if (DorsaNixCount != 0)
              {
                channelType = (ChannelType)PointCommon.MaChannel;
              }
              else if (PeldevexCTCount != 0)
              {
                channelType = (ChannelType)PointCommon.MtChannel;
              }
              else if (MainstreamCount != 0)
              {
                channelType = (ChannelType)PointCommon.MsChannel;
              }
              else if (SDI12MultidropCount != 0)
              {
                channelType = (ChannelType)PointCommon.SmChannel;
              }
              else channelType = (ChannelType)PointCommon.MbChannel;
              iochan = iochan = new SerialIoChannel(channelType, i, ChannelPrefix[(int)_pinUses[i]] + _pinAllocatedNumber[i]);
              break;
            }
          case PinType.AiSupply2:
            {
              iochan = new ActiveAnalogueIoChannel((ChannelType)PointCommon.RsChannel, i, ChannelPrefix[(int)_pinUses[i]] + _pinAllocatedNumber[i],
              (uint)OBBEVIK.Phoenix.Modbus.AddrMap.AnaActiveInputValue.iaiv_2ma);
              break;
            }
          // These uses carry no channel. iochan stays null, so nothing is added or subscribed.
          case PinType.DigitalOutput:
          case PinType.Ground:
          case PinType.Supply:
          case PinType.NotUsed:
          case PinType.Hart:
          case PinType.UartSupply:
          case PinType.DigitalOutputNeg:
          case PinType.UartRx:
          case PinType.Supply2:
          case PinType.UartControl:
            {
              break;
            }
          default:
            {
              // Any PinType value not listed above aborts construction with this exception, naming
              // the pin number and its use. A new pin use therefore needs a case here, either
              // building a channel or joining the no-channel list.
              throw new InvalidOperationException("Invalid pin type on pin "+ GetPinNumber(i) + " : " + GetPinUse(i).ToString());
            }
        }
        if(iochan != null)
        {
          _ioChannels.Add(iochan);
          _ioChannels.Reverse();
          // This subscription is what lets ChannelPropertyChanged relay later edits to a channel
          // through ChannelSpecificsUpdated.
          iochan.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ChannelPropertyChanged);
        }
      }
    }

    /// <summary>
    /// Relays a channel's change to ChannelSpecificsUpdated with the original sender and arguments.
    /// A null PropertyName, which by the PropertyChanged convention means every property changed,
    /// is not relayed. Nothing happens while the event has no subscribers.
    /// </summary>
    private void ChannelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (!(e.PropertyName == null) && ChannelSpecificsUpdated!= null)
      {
        ChannelSpecificsUpdated(sender, e);
      }
        
    }

    //The method will create full IO config details from pinuses, used for testing at this time.
    internal static IoConfig CreateFromPinUses(PinType[] pinUse)
    {
      //specific configurations discovered and allocated
      ChannelCount cc = new ChannelCount();
      // Infers channel counts from a pin-use array by matching fixed pin groupings in order. Each
      // match adds one channel to cc and marks the consumed pins in analsed. The method returns a
      // new IoConfig only when every pin index below PinCount has been marked; otherwise it logs a
      // listing and returns null. No rule here marks a pin whose use it does not handle, so any
      // such pin makes the result null.
      IoConfig ioc = null;
      
      //general processing flags
      bool[] analsed = new bool[PointCommon.PinCount];
      // All entries start false. A pin counts as explained only once some rule below marks it.
      for (int i=0;i<PointCommon.PinCount;i++)
      {
        analsed[i] = false;
      }
      //SpecificConfig order

      //CI1A+CI1B 
      if ((pinUse[PinCommon.CI1A_IoPort] == PinType.CounterInput) && ((pinUse[PinCommon.CI1B_IoPort] == PinType.CounterInput)) &&
      ((pinUse[PinCommon.CI1C_IoPort] == PinType.CounterInput)))
      {
        // Both branches add a single counter channel. The CI2A case differs only in also marking
        // CI2A as consumed by that channel.
        if(pinUse[PinCommon.CI2A_IoPort] == PinType.CounterInput)
        {
          cc.AddChannel((ChannelType)PointCommon.CiChannel);
          analsed[PinCommon.CI1A_IoPort] = true;
          analsed[PinCommon.CI1B_IoPort] = true;
          analsed[PinCommon.CI1C_IoPort] = true;
          analsed[PinCommon.CI2A_IoPort] = true;
        }
        else
        {
          cc.AddChannel((ChannelType)PointCommon.CiChannel);
          analsed[PinCommon.CI1A_IoPort] = true;
          analsed[PinCommon.CI1B_IoPort] = true;
          analsed[PinCommon.CI1C_IoPort] = true;
        }
      }

      //CI1A+DI1B
      else if ((pinUse[PinCommon.CI1A_IoPort] == PinType.CounterInput) && (pinUse[PinCommon.DI1B_IoPort] == PinType.DigitalInput))
      {
        // The chain from CI1A down to DO1 is one if/else-if, so only the first grouping that
        // matches is taken. With CI1A a counter input and DI1B a digital input this branch runs,
        // and the DI1A checks further down are never reached.
        cc.AddChannel((ChannelType)PointCommon.CiChannel);
        analsed[PinCommon.CI1A_IoPort] = true;
        analsed[PinCommon.DI1B_IoPort] = true;
      }

      //CI1
      else if (pinUse[PinCommon.CI1A_IoPort] == PinType.CounterInput)
      {
        int i = PinCommon.CI1B_IoPort;
        // Scans from CI1B_IoPort in steps of 3 up to CI5C_IoPort for the first counter-input pin,
        // and the empty loop body leaves i on that pin. If CI1B_IoPort is not a counter input but
        // the pin three further on is, i stops there and that pin pairs with CI1A.
        for (; (i <= PinCommon.CI5C_IoPort) && (pinUse[i] != PinType.CounterInput); i +=3)
        {
        }
        // With no match, i passes CI5C_IoPort, no channel is added and CI1A stays unmarked, which
        // later forces a null result.
        if (i <= PinCommon.CI5C_IoPort)
        {
          cc.AddChannel((ChannelType)PointCommon.CiChannel);
          analsed[PinCommon.CI1A_IoPort] = true;
          analsed[i] = true;
        }
      }

      //DI1A+DI1B
      else if ((pinUse[PinCommon.DI1A_IoPort] == PinType.DigitalInput) && (pinUse[PinCommon.DI1B_IoPort] == PinType.DigitalInput))
      {
        cc.AddChannel(PointCommon.DiChannel);
        analsed[PinCommon.DI1A_IoPort] = true;
        analsed[PinCommon.DI1B_IoPort] = true;
      }

      //DI1
      else if (pinUse[PinCommon.DI1A_IoPort] == PinType.DigitalInput)
      {
        int i = PinCommon.DI1B_IoPort;
        // Same scan for digital inputs, stepping 3 from DI1B_IoPort up to DI12B_IoPort, with the
        // same outcome when nothing is found.
        for (; (i <= PinCommon.DI12B_IoPort) && (pinUse[i] != PinType.DigitalInput); i+=3)
        {
        }
        if (i <= PinCommon.DI12B_IoPort)
        {
          cc.AddChannel(PointCommon.DiChannel);
          analsed[PinCommon.DI1A_IoPort] = true;
          analsed[i] = true;
        }
      }

      //DO1R
      else if (pinUse[PinCommon.DO1R_IoPort] == PinType.DigitalOutputNeg)
      {
        // Output pins are marked as explained but add no channel to cc.
        analsed[PinCommon.DO1R_IoPort] = true;
      }

      //DO1
      else if (pinUse[PinCommon.DO1_IoPort] == PinType.DigitalOutput)
      {
        analsed[PinCommon.DO1_IoPort] = true;
      }
      
      //AI1A+AI1B+AI1C+AI1A+
      if (!analsed[PinCommon.AI1B_IoPort])
      {
        // Skipped when AI1B was already consumed. Groupings are tried widest first: three
        // active-loop pins, then two, then AI1A paired with the first active-loop pin found by
        // stepping 10 from AI1B_IoPort up to AI20B_IoPort.
        if ((pinUse[PinCommon.AI1A_IoPort] == PinType.ActiveLoop) && (pinUse[PinCommon.AI1B_IoPort] == PinType.ActiveLoop) &&
            (pinUse[PinCommon.AI1C_IoPort] == PinType.ActiveLoop))
        {
          cc.AddChannel((ChannelType)PointCommon.AiChannel);
          analsed[PinCommon.AI1A_IoPort] = true;
          analsed[PinCommon.AI1B_IoPort] = true;
          analsed[PinCommon.AI1C_IoPort] = true;
        }

        else if ((pinUse[PinCommon.AI1A_IoPort] == PinType.ActiveLoop) && (pinUse[PinCommon.AI1B_IoPort] == PinType.ActiveLoop))
        {
          cc.AddChannel((ChannelType)PointCommon.AiChannel);
          analsed[PinCommon.AI1A_IoPort] = true;
          analsed[PinCommon.AI1B_IoPort] = true;
        }

        else if (pinUse[PinCommon.AI1A_IoPort] == PinType.ActiveLoop)
        {
          int i = PinCommon.AI1B_IoPort;
          for (; (i <= PinCommon.AI20B_IoPort) && (pinUse[i] != PinType.ActiveLoop); i += 10)
          {
          }
          // If the scan finds nothing, AI1A stays unmarked here, and the single-pin AI1A checks
          // below can still claim it.
          if (i <= PinCommon.AI20B_IoPort)
          {
            cc.AddChannel((ChannelType)PointCommon.AiChannel);
            analsed[PinCommon.AI1A_IoPort] = true;
            analsed[i] = true;
          }
        }
      }

      //PI1A+PI1B+PI1C
      if (!analsed[PinCommon.PI1B_IoPort])
      {
        // Same widest-first matching for passive loops, skipped when PI1B is already taken. The
        // fallback scan steps by 3 from PI1B_IoPort up to PI5C_IoPort.
        if ((pinUse[PinCommon.PI1A_IoPort] == PinType.PassiveLoop) && (pinUse[PinCommon.PI1B_IoPort] == PinType.PassiveLoop) &&
            (pinUse[PinCommon.PI1C_IoPort] == PinType.PassiveLoop))
        {
          cc.AddChannel((ChannelType)PointCommon.PiChannel);
          analsed[PinCommon.PI1A_IoPort] = true;
          analsed[PinCommon.PI1B_IoPort] = true;
          analsed[PinCommon.PI1C_IoPort] = true;
        }

        else if ((pinUse[PinCommon.PI1A_IoPort] == PinType.PassiveLoop) && (pinUse[PinCommon.PI1B_IoPort] == PinType.PassiveLoop))
        {
          cc.AddChannel((ChannelType)PointCommon.PiChannel);
          analsed[PinCommon.PI1A_IoPort] = true;
          analsed[PinCommon.PI1B_IoPort] = true;
        }

        else if (pinUse[PinCommon.PI1A_IoPort] == PinType.PassiveLoop)
        {
          int i = PinCommon.PI1B_IoPort;
          for (; (i <= PinCommon.PI5C_IoPort) && (pinUse[i] != PinType.PassiveLoop); i+=3)
          {
          }
          if (i <= PinCommon.PI5C_IoPort)
          {
            cc.AddChannel((ChannelType)PointCommon.PiChannel);
            analsed[PinCommon.PI1A_IoPort] = true;
            analsed[i] = true;
          }
        }
      }

      //AI1A
      if (!analsed[PinCommon.AI1A_IoPort])
      {
        // Reached only if no grouping above took AI1A. An active loop alone gives an AiChannel,
        // and an AnalogueInput use gives a PiChannel.
        if (pinUse[PinCommon.AI1A_IoPort] == PinType.ActiveLoop)
        {
          cc.AddChannel((ChannelType)PointCommon.AiChannel);
          analsed[PinCommon.AI1A_IoPort] = true;
        }
        else if (pinUse[PinCommon.AI1A_IoPort] == PinType.AnalogueInput)
        {
          cc.AddChannel((ChannelType)PointCommon.PiChannel);
          analsed[PinCommon.AI1A_IoPort] = true;
        }
      }

      if (!analsed[PinCommon.AI1A_IoPort])
      {
        // Last chance for AI1A as a passive-loop pin, again trying the widest group first. Each
        // branch of the previous block marks AI1A, so this block and that one never both add a
        // channel for it.
        if ((pinUse[PinCommon.AI1A_IoPort] == PinType.PassiveLoop) && (pinUse[PinCommon.AI1B_IoPort] == PinType.PassiveLoop) &&
            (pinUse[PinCommon.AI1C_IoPort] == PinType.PassiveLoop))
        {
          cc.AddChannel((ChannelType)PointCommon.PiChannel);
          analsed[PinCommon.AI1A_IoPort] = true;
          analsed[PinCommon.AI1B_IoPort] = true;
          analsed[PinCommon.AI1C_IoPort] = true;
        }
        else if ((pinUse[PinCommon.AI1A_IoPort] == PinType.PassiveLoop) && (pinUse[PinCommon.AI1B_IoPort] == PinType.PassiveLoop))
        {
          cc.AddChannel((ChannelType)PointCommon.PiChannel);
          analsed[PinCommon.AI1A_IoPort] = true;
          analsed[PinCommon.AI1B_IoPort] = true;
        }
        else if (pinUse[PinCommon.AI1A_IoPort] == PinType.PassiveLoop)
        {
          cc.AddChannel((ChannelType)PointCommon.PiChannel);
          analsed[PinCommon.AI1A_IoPort] = true;
        }
      }

      //AI2A+AI2B
      if (!analsed[PinCommon.AI2B_IoPort])
      {
        // Pairs 2 to 5 follow one pattern. The AI block, skipped if the B pin is taken, tries two
        // active-loop pins, then A alone as an active loop, then A as AnalogueInput. The PI block
        // after it pairs PInA with that same AInB pin as passive loops, or else takes PInA alone.
        if ((pinUse[PinCommon.AI2A_IoPort] == PinType.ActiveLoop) && (pinUse[PinCommon.AI2B_IoPort] == PinType.ActiveLoop))
        {
          cc.AddChannel((ChannelType)PointCommon.AiChannel);
          analsed[PinCommon.AI2A_IoPort] = true;
          analsed[PinCommon.AI2B_IoPort] = true;
        }
        else if (pinUse[PinCommon.AI2A_IoPort] == PinType.ActiveLoop)
        {
          cc.AddChannel((ChannelType)PointCommon.AiChannel);
          analsed[PinCommon.AI2A_IoPort] = true;
        }
        else if (pinUse[PinCommon.AI2A_IoPort] == PinType.AnalogueInput)
        {
          cc.AddChannel((ChannelType)PointCommon.PiChannel);
          analsed[PinCommon.AI2A_IoPort] = true;
        }
      }

      if (!analsed[PinCommon.PI2A_IoPort])
      {
        if ((pinUse[PinCommon.PI2A_IoPort] == PinType.PassiveLoop) && (pinUse[PinCommon.AI2B_IoPort] == PinType.PassiveLoop))
        {
          cc.AddChannel((ChannelType)PointCommon.PiChannel);
          analsed[PinCommon.PI2A_IoPort] = true;
          analsed[PinCommon.AI2B_IoPort] = true;
        }
        else if (pinUse[PinCommon.PI2A_IoPort] == PinType.PassiveLoop)
        {
          cc.AddChannel((ChannelType)PointCommon.PiChannel);
          analsed[PinCommon.PI2A_IoPort] = true;
        }
      }

      //AI3A+AI3B
      if (!analsed[PinCommon.AI3B_IoPort])
      {
        if ((pinUse[PinCommon.AI3A_IoPort] == PinType.ActiveLoop) && (pinUse[PinCommon.AI3B_IoPort] == PinType.ActiveLoop))
        {
          cc.AddChannel((ChannelType)PointCommon.AiChannel);
          analsed[PinCommon.AI3A_IoPort] = true;
          analsed[PinCommon.AI3B_IoPort] = true;
        }
        else if (pinUse[PinCommon.AI3A_IoPort] == PinType.ActiveLoop)
        {
          cc.AddChannel((ChannelType)PointCommon.AiChannel);
          analsed[PinCommon.AI3A_IoPort] = true;
        }
        else if (pinUse[PinCommon.AI3A_IoPort] == PinType.AnalogueInput)
        {
          cc.AddChannel((ChannelType)PointCommon.PiChannel);
          analsed[PinCommon.AI3A_IoPort] = true;
        }
      }

      if (!analsed[PinCommon.PI3A_IoPort])
      {
        if ((pinUse[PinCommon.PI3A_IoPort] == PinType.PassiveLoop) && (pinUse[PinCommon.AI3B_IoPort] == PinType.PassiveLoop))
        {
          cc.AddChannel((ChannelType)PointCommon.PiChannel);
          analsed[PinCommon.PI3A_IoPort] = true;
          analsed[PinCommon.AI3B_IoPort] = true;
        }
        else if (pinUse[PinCommon.PI3A_IoPort] == PinType.PassiveLoop)
        {
          cc.AddChannel((ChannelType)PointCommon.PiChannel);
          analsed[PinCommon.PI3A_IoPort] = true;
        }
      }

      //AI4A+AI4B
      if (!analsed[PinCommon.AI4B_IoPort])
      {
        if ((pinUse[PinCommon.AI4A_IoPort] == PinType.ActiveLoop) && (pinUse[PinCommon.AI4B_IoPort] == PinType.ActiveLoop))
        {
          cc.AddChannel((ChannelType)PointCommon.AiChannel);
          analsed[PinCommon.AI4A_IoPort] = true;
          analsed[PinCommon.AI4B_IoPort] = true;
        }
        else if (pinUse[PinCommon.AI4A_IoPort] == PinType.ActiveLoop)
        {
          cc.AddChannel((ChannelType)PointCommon.AiChannel);
          analsed[PinCommon.AI4A_IoPort] = true;
        }
        else if (pinUse[PinCommon.AI4A_IoPort] == PinType.AnalogueInput)
        {
          cc.AddChannel((ChannelType)PointCommon.PiChannel);
          analsed[PinCommon.AI4A_IoPort] = true;
        }
      }

      if (!analsed[PinCommon.PI4A_IoPort])
      {
        if ((pinUse[PinCommon.PI4A_IoPort] == PinType.PassiveLoop) && (pinUse[PinCommon.AI4B_IoPort] == PinType.PassiveLoop))
        {
          cc.AddChannel((ChannelType)PointCommon.PiChannel);
          analsed[PinCommon.PI4A_IoPort] = true;
          analsed[PinCommon.AI4B_IoPort] = true;
        }
        else if (pinUse[PinCommon.PI4A_IoPort] == PinType.PassiveLoop)
        {
          cc.AddChannel((ChannelType)PointCommon.PiChannel);
          analsed[PinCommon.PI4A_IoPort] = true;
        }
      }

      //AI5A+AI5B
      if (!analsed[PinCommon.AI5B_IoPort])
      {
        if ((pinUse[PinCommon.AI5A_IoPort] == PinType.ActiveLoop) && (pinUse[PinCommon.AI5B_IoPort] == PinType.ActiveLoop))
        {
          cc.AddChannel((ChannelType)PointCommon.AiChannel);
          analsed[PinCommon.AI5A_IoPort] = true;
          analsed[PinCommon.AI5B_IoPort] = true;
        }
        else if (pinUse[PinCommon.AI5A_IoPort] == PinType.ActiveLoop)
        {
          cc.AddChannel((ChannelType)PointCommon.AiChannel);
          analsed[PinCommon.AI5A_IoPort] = true;
        }
        else if (pinUse[PinCommon.AI5A_IoPort] == PinType.AnalogueInput)
        {
          cc.AddChannel((ChannelType)PointCommon.PiChannel);
          analsed[PinCommon.AI5A_IoPort] = true;
        }
      }

      if (!analsed[PinCommon.PI5A_IoPort])
      {
        if ((pinUse[PinCommon.PI5A_IoPort] == PinType.PassiveLoop) && (pinUse[PinCommon.AI5B_IoPort] == PinType.PassiveLoop))
        {
          cc.AddChannel((ChannelType)PointCommon.PiChannel);
          analsed[PinCommon.PI5A_IoPort] = true;
          analsed[PinCommon.AI5B_IoPort] = true;
        }
        else if (pinUse[PinCommon.PI5A_IoPort] == PinType.PassiveLoop)
        {
          cc.AddChannel((ChannelType)PointCommon.PiChannel);
          analsed[PinCommon.PI5A_IoPort] = true;
        }
      }

      bool allAnalysed = true;
      // Every index is checked. A single false entry is enough to give the null result.
      for (int i = 0; i < PointCommon.PinCount; i++)
      {
        if (!analsed[i])
        {
          allAnalysed = false;
        }
      }

      if (allAnalysed)
      {
        ioc = new IoConfig(cc, pinUse);
        // The built configuration is written to the debug log before it is returned.
        _logger.Debug("TestIoConfig:" + System.Environment.NewLine + ioc.ToString());
      }
      else
      {
        StringBuilder errorString = new StringBuilder();
        errorString.Append("Intercepted IO configuration not understood! Invalid combination found on pins" + Environment.NewLine);
        // The listing covers a fixed set of named pins, each shown as P, its pin number and its
        // use, with ** Unused ** after the ones no rule marked. An unmarked pin outside this set
        // still makes the result null without appearing here.
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.CI1A_IoPort) + "(" + pinUse[PinCommon.CI1A_IoPort] + ")" + (analsed[PinCommon.CI1A_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.CI1B_IoPort) + "(" + pinUse[PinCommon.CI1B_IoPort] + ")" + (analsed[PinCommon.CI1B_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.CI1C_IoPort) + "(" + pinUse[PinCommon.CI1C_IoPort] + ")" + (analsed[PinCommon.CI1C_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.DI1A_IoPort) + "(" + pinUse[PinCommon.DI1A_IoPort] + ")" + (analsed[PinCommon.DI1A_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.DI1B_IoPort) + "(" + pinUse[PinCommon.DI1B_IoPort] + ")" + (analsed[PinCommon.DI1B_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.AI1A_IoPort) + "(" + pinUse[PinCommon.AI1A_IoPort] + ")" + (analsed[PinCommon.AI1A_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.AI1B_IoPort) + "(" + pinUse[PinCommon.AI1B_IoPort] + ")" + (analsed[PinCommon.AI1B_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.AI1C_IoPort) + "(" + pinUse[PinCommon.AI1C_IoPort] + ")" + (analsed[PinCommon.AI1C_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.AI2A_IoPort) + "(" + pinUse[PinCommon.AI2A_IoPort] + ")" + (analsed[PinCommon.AI2A_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.AI2B_IoPort) + "(" + pinUse[PinCommon.AI2B_IoPort] + ")" + (analsed[PinCommon.AI2B_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.AI3A_IoPort) + "(" + pinUse[PinCommon.AI3A_IoPort] + ")" + (analsed[PinCommon.AI3A_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.AI3B_IoPort) + "(" + pinUse[PinCommon.AI3B_IoPort] + ")" + (analsed[PinCommon.AI3B_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.AI4A_IoPort) + "(" + pinUse[PinCommon.AI4A_IoPort] + ")" + (analsed[PinCommon.AI4A_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.AI4B_IoPort) + "(" + pinUse[PinCommon.AI4B_IoPort] + ")" + (analsed[PinCommon.AI4B_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.AI5A_IoPort) + "(" + pinUse[PinCommon.AI5A_IoPort] + ")" + (analsed[PinCommon.AI5A_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.AI5B_IoPort) + "(" + pinUse[PinCommon.AI5B_IoPort] + ")" + (analsed[PinCommon.AI5B_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.PI1A_IoPort) + "(" + pinUse[PinCommon.PI1A_IoPort] + ")" + (analsed[PinCommon.PI1A_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.PI1B_IoPort) + "(" + pinUse[PinCommon.PI1B_IoPort] + ")" + (analsed[PinCommon.PI1B_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.PI1C_IoPort) + "(" + pinUse[PinCommon.PI1C_IoPort] + ")" + (analsed[PinCommon.PI1C_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.PI2A_IoPort) + "(" + pinUse[PinCommon.PI2A_IoPort] + ")" + (analsed[PinCommon.PI2A_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.PI2B_IoPort) + "(" + pinUse[PinCommon.PI2B_IoPort] + ")" + (analsed[PinCommon.PI2B_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.PI3A_IoPort) + "(" + pinUse[PinCommon.PI3A_IoPort] + ")" + (analsed[PinCommon.PI3A_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.PI3B_IoPort) + "(" + pinUse[PinCommon.PI3B_IoPort] + ")" + (analsed[PinCommon.PI3B_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.PI4A_IoPort) + "(" + pinUse[PinCommon.PI4A_IoPort] + ")" + (analsed[PinCommon.PI4A_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.PI4B_IoPort) + "(" + pinUse[PinCommon.PI4B_IoPort] + ")" + (analsed[PinCommon.PI4B_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.PI5A_IoPort) + "(" + pinUse[PinCommon.PI5A_IoPort] + ")" + (analsed[PinCommon.PI5A_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        errorString.Append("P" + IoConfig.GetPinNumber(PinCommon.PI5B_IoPort) + "(" + pinUse[PinCommon.PI5B_IoPort] + ")" + (analsed[PinCommon.PI5B_IoPort] ? "" : " ** Unused **") + Environment.NewLine);
        _logger.Debug(errorString);
      }

      // Null whenever any pin was left unmarked, so callers must check for it before use.
      return ioc;
    }
  }
}
