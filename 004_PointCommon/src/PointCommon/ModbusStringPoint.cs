/*
 * A string point that also holds Modbus settings: a first register, a length in characters, a
 * register type and an endianness. The constructors for new points and for points converted from a
 * plain StringPoint read their starting values from EmbeddedDataReader at fixed offsets. The copy
 * constructor takes its values from the existing point. Each setter returns early on an unchanged
 * value and otherwise raises a notification named by EmbeddedStringReader. RegisterOne and
 * LengthInChars also raise a second notification from one shared string index. RegisterTwo has no
 * setter and is derived from those two fields.
 */
using Localization;
using Medina;

namespace PointCommon {
    public class ModbusStringPoint : StringPoint
    {
      private int registerOne;
      private int lengthInChars;
      private RegisterTypeSixteenBit registerType;
      private ModbusEndianType modbusEndian;

      /// <summary>
      /// The point nature passed to the base and all four Modbus fields come from embedded
      /// integers.
      /// </summary>
      public ModbusStringPoint(int groupNumber, int pointNumber, int defaultVariation, int defaultEventVariation, EventClassType defaultEventClass, string name, string descriptionShort, string descriptionLong)
        : base(groupNumber, pointNumber, defaultVariation, defaultEventVariation, defaultEventClass, name, descriptionShort, descriptionLong, (Point.PointNature) EmbeddedDataReader.ReadInt32(840))
      {
        this.registerOne = EmbeddedDataReader.ReadInt32(844);
        this.lengthInChars = EmbeddedDataReader.ReadInt32(848);
        this.registerType = (RegisterTypeSixteenBit) EmbeddedDataReader.ReadInt32(852);
        this.modbusEndian = (ModbusEndianType) EmbeddedDataReader.ReadInt32(856);
      }

      /// <summary>
      /// Assigns the fields directly rather than through the setters, so no notifications fire.
      /// </summary>
      public ModbusStringPoint(ModbusStringPoint _existing)
        : base(_existing)
      {
        this.registerOne = _existing.RegisterOne;
        this.lengthInChars = _existing.lengthInChars;
        this.registerType = _existing.registerType;
        this.modbusEndian = _existing.ModbusEndian;
      }

      /// <summary>
      /// Keeps the base state of a plain StringPoint and reads the Modbus values from embedded
      /// offsets that differ from those the first constructor uses.
      /// </summary>
      public ModbusStringPoint(StringPoint _existing)
        : base(_existing)
      {
        this.registerOne = EmbeddedDataReader.ReadInt32(860);
        this.lengthInChars = EmbeddedDataReader.ReadInt32(864);
        this.registerType = (RegisterTypeSixteenBit) EmbeddedDataReader.ReadInt32(868);
        this.modbusEndian = (ModbusEndianType) EmbeddedDataReader.ReadInt32(872);
      }

      public int RegisterOne
      {
     get {
       return this.registerOne;
     }
        set {
      // Returns early on an unchanged value, so listeners are not notified.
      if (value == this.registerOne) {
        return;
      }
      this.registerOne = value;
      this.NotifyPropertyChanged(EmbeddedStringReader.ReadString(1523));
      this.NotifyPropertyChanged(EmbeddedStringReader.ReadString(1546));
    }
      }

      public int RegisterTwo
      {
        
        get {
      // Combines the first register and the character length with three embedded integers; the
      // division is integer division, so any remainder is dropped before the final subtraction.
      return this.registerOne + (this.lengthInChars + EmbeddedDataReader.ReadInt32(828)) / EmbeddedDataReader.ReadInt32(832) - EmbeddedDataReader.ReadInt32(836);
    }
      }

      public int LengthInChars
      {
       get {
          return this.lengthInChars;
       }
        set {
      if (value == this.lengthInChars) {
        return;
      }
      this.lengthInChars = value;
      this.NotifyPropertyChanged(EmbeddedStringReader.ReadString(1569));
      this.NotifyPropertyChanged(EmbeddedStringReader.ReadString(1546));
    }
      }

      public RegisterTypeSixteenBit RegisterType
      {
    get {
      return this.registerType;
    }
        set {
      if (this.registerType == value) {
        return;
      }
      this.registerType = value;
      this.NotifyPropertyChanged(EmbeddedStringReader.ReadString(1596));
    }
      }

      public ModbusEndianType ModbusEndian
      {
        get {
      return this.modbusEndian;
    }
        set {
      if (this.modbusEndian == value) {
        return;
      }
      this.modbusEndian = value;
      this.NotifyPropertyChanged(EmbeddedStringReader.ReadString(1621));
    }
      }
    }
}
