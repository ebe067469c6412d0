/*
 * An analogue input point that also holds SDI-12 multidrop settings: a sensor address, an
 * additional-measurement flag and index, a value index and whether the sensor requires a CRC.
 * Every constructor sets these through the properties. New points and points converted from a
 * plain AnalogueInputPoint get an empty address, false, -128 for both indexes and true. The copy
 * constructor takes the values from the existing point. Each setter returns early on an unchanged
 * value and otherwise stores it and raises a notification with the property's own name.
 */
using Medina;

namespace PointCommon {
    public class SDI12MultidropAnaloguePoint : AnalogueInputPoint
    {
      private string sensorAddress = "";
      private bool additMeas = false;
      /// <summary>
      /// -128 is the starting value of both indexes, and the constructors that do not copy set it
      /// again.
      /// </summary>
      private int additMeasIndex = -128;
      private int valueIndex = -128;
      private bool sensorRequiresCrc = true;

      public SDI12MultidropAnaloguePoint(int groupNumber, int pointNumber, int defaultVariation, int defaultEventVariation, EventClassType defaultEventClass, string name, string descriptionShort, string descriptionLong)
        : base(groupNumber, pointNumber, defaultVariation, defaultEventVariation, defaultEventClass, name, descriptionShort, descriptionLong, Point.PointNature.Setting, null)
      {
        // These values match the field initialisers, so every setter returns early and a new point
        // raises no notifications.
        this.SensorAddress = "";
        this.AdditMeas = false;
        this.AdditMeasIndex = -128;
        this.ValueIndex = -128;
        this.SensorRequiresCrc = true;
      }

      public SDI12MultidropAnaloguePoint(SDI12MultidropAnaloguePoint _existing)
        : base(_existing)
      {
        // Goes through the setters, so a notification fires for each value that differs from the
        // defaults.
        this.SensorAddress = _existing.SensorAddress;
        this.AdditMeas = _existing.AdditMeas;
        this.AdditMeasIndex = _existing.AdditMeasIndex;
        this.ValueIndex = _existing.ValueIndex;
        this.SensorRequiresCrc = _existing.SensorRequiresCrc;
      }

      public SDI12MultidropAnaloguePoint(AnalogueInputPoint _existing)
        : base(_existing)
      {    
        // Keeps the base state of the analogue input and gives every SDI-12 setting its default
        // value.
        this.SensorAddress = "";
        this.AdditMeas = false;
        this.AdditMeasIndex = -128;
        this.ValueIndex = -128;
        this.SensorRequiresCrc = true;
      }

      public string SensorAddress
      {
        get
        {
          return this.sensorAddress;
        }
        set
        {
          // String != compares text, so assigning equal text is ignored, while null and the empty
          // string count as different values.
          if (!(value != this.sensorAddress))
            return;
          this.sensorAddress = value;
          this.NotifyPropertyChanged(nameof (SensorAddress));
        }
      }

      public bool AdditMeas
      {
        get
        {
          return this.additMeas;
        }
        set
        {
          if (value == this.additMeas)
            return;
          this.additMeas = value;
          this.NotifyPropertyChanged(nameof (AdditMeas));
        }
      }

      public int AdditMeasIndex
      {
        get
        {
          return this.additMeasIndex;
        }
        set
        {
          if (value == this.additMeasIndex)
            return;
          this.additMeasIndex = value;
          this.NotifyPropertyChanged(nameof (AdditMeasIndex));
        }
      }

      public int ValueIndex
      {
        get
        {
          return this.valueIndex;
        }
        set
        {
          if (value == this.valueIndex)
            return;
          this.valueIndex = value;
          this.NotifyPropertyChanged(nameof (ValueIndex));
        }
      }

      public bool SensorRequiresCrc
      {
        get
        {
          return this.sensorRequiresCrc;
        }
        set
        {
          if (value == this.sensorRequiresCrc)
            return;
          this.sensorRequiresCrc = value;
          this.NotifyPropertyChanged(nameof (SensorRequiresCrc));
        }
      }
    }
}
