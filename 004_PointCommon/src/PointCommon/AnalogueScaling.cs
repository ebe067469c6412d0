using System;
using Medina;
namespace PointCommon
{
    /// <summary>
    /// A class to encapsulate a data representation for analogue inputs, out stations and commands in a RTU configuration.
    /// This class has been created to support all types of analogues (e.g. 8 bit, 16 bit, and 32 bit raws), whereas the
    /// measured point class supports only AnalogueInputPoint type and Device Commands.
    /// Additionally, we didn't want to overload the Measured Point objects with tracking all kinds of logic that was
    /// only required duing configuration.
    /// All of this means that this class has all of the multipliers etc for the underlying measured point types.
    /// </summary>
    public partial class AnalogueScaling : System.ComponentModel.IDataErrorInfo
    {
        int rawValueInt;
        private float rawValueFloat;
        private float scaledValue;
        /// <summary>
        /// Setting only writes the backing field; ScaledMin and ScaledMax are left as they were and
        /// are not recomputed from the new multiplier.
        /// </summary>
        public float Multiplier
        {
            get { return MultiplierAsFloat; }
            set
            {
                if (value != this.MultiplierAsFloat)
                {
                    MultiplierAsFloat = value;
                }
            }
        }
        /// <summary>
        /// Like Multiplier, changing the offset does not refresh ScaledMin or ScaledMax, so those
        /// keep the values from construction or the last ApplyNewScaling.
        /// </summary>
        public float Offset
        {
            get { return OffsetAsFloat; }
            set
            { if (value != this.OffsetAsFloat)
                {
                    OffsetAsFloat = value;
                }
            }
        }
        #region Private members
        private float MultiplierAsFloat;
        private float OffsetAsFloat;
        private string Units;
        #endregion

        #region Public members
        public float ScaledMin;
        public float ScaledMax;
        /// <summary>
        /// Minimum value for the raw data, usually the signed minimum for the type, e.g. -128 for an 8 bit raw, -32768 for a 16 bit type, etc.
        /// However, it may also be a value derived from the DNP3 docs for each anaglogue type.
        /// </summary>
        public int RawMin;

        /// <summary>
        /// Maximum value for the raw data, usually the signed maximum for the type, e.g. +128 for an 8 bit raw, +32768 for a 16 bit type, etc.
        /// However, it may also be a value derived from the DNP3 docs for each analogue type.
        /// </summary>
        public int RawMax;
        #endregion

        #region Public methods
        /// <summary>
        /// Construct an AnalogueScaling object with the given parameters.
        /// </summary>
        /// <param name="multiplier">Multiplier.</param>
        /// <param name="offset">Offset.</param>
        /// <param name="units">Units.</param>
        /// <param name="rawMin">Raw minimum.</param>
        /// <param name="rawMax">Raw maximum.</param>
        public AnalogueScaling(int rawMin, int rawMax, string units, float multiplier, float offset)
        {
            this.MultiplierAsFloat = multiplier;
            this.OffsetAsFloat = offset;
            this.Units = units;
            this.RawMin = rawMin;
            this.RawMax = rawMax;
            // Scaled range is the straight line scaled = raw * multiplier + offset at each raw
            // end, e.g. raw -128..127 with multiplier 0.5 and offset 10 gives -54..73.5.
            this.ScaledMin = this.RawMin * this.MultiplierAsFloat + this.OffsetAsFloat;
            this.ScaledMax = this.RawMax * this.MultiplierAsFloat + this.OffsetAsFloat;
        }

        /// <summary>
        /// Constructor to copy one scaling to another.
        /// </summary>
        /// <param name="scale">The scaling object to copy.</param>
        public AnalogueScaling(AnalogueScaling scale)
        {
            this.rawValueInt = scale.rawValueInt;
            this.rawValueFloat = scale.rawValueFloat;
            this.scaledValue = scale.scaledValue;
            this.MultiplierAsFloat = scale.MultiplierAsFloat;
            this.OffsetAsFloat = scale.OffsetAsFloat;
            this.Units = scale.Units;
            this.RawMin = scale.RawMin;
            this.RawMax = scale.RawMax;
            this.ScaledMin = scale.ScaledMin;
            this.ScaledMax = scale.ScaledMax;
        }
        /// <summary>
        /// Copy a scaling, replacing its raw_int with the given one.
        /// </summary>
        /// <param name="scale">The Analogue Scaling object we are going to copy.</param>
        /// <param name="rawValueInt">The new raw data value for the analogue.</param>
        public AnalogueScaling(AnalogueScaling scale, int rawValueInt)
        {
            // The scaled value is taken from the source unchanged and is not recomputed from the
            // new raw, so the two can disagree until SetValue is called.
            this.rawValueInt = rawValueInt;
            this.scaledValue = scale.scaledValue;
            this.MultiplierAsFloat = scale.MultiplierAsFloat;
            this.OffsetAsFloat = scale.OffsetAsFloat;
            this.Units = scale.Units;
            this.RawMin = scale.RawMin;
            this.RawMax = scale.RawMax;
            this.ScaledMin = scale.ScaledMin;
            this.ScaledMax = scale.ScaledMax;
        }

        /// <summary>
        /// Contruct a scaling given a Medina POJO (scaling) and a raw maximum.
        /// </summary>
        /// <param name="ips">The Medina scaling object</param>
        /// <param name="rawMax">The raw maximum value for the data.</param>
        public AnalogueScaling(IPointScaling ips, int rawMax)
        {
            // The cast yields null for any other IPointScaling, and the next line then throws
            // NullReferenceException; only the linear scaling type is handled.
            PointScalingLinear psl = ips as PointScalingLinear;
            this.MultiplierAsFloat = System.Convert.ToSingle(psl.Multiplier);
            this.OffsetAsFloat = System.Convert.ToSingle(psl.Offset);
            this.RawMin = System.Convert.ToInt32((psl.RawMin));
            // RawMin comes from the scaling object but RawMax from the argument, so the caller
            // decides the top of the raw range.
            this.RawMax = System.Convert.ToInt32(rawMax);
            this.Units = psl.Units;
            this.ScaledMin = this.RawMin * this.MultiplierAsFloat + this.OffsetAsFloat;
            this.ScaledMax = this.RawMax * this.MultiplierAsFloat + this.OffsetAsFloat;
        }
    
        /// <summary>
        /// Given supplied scaling factors and a channel type, this method calculates new multipliers and offsets.
        /// Note that the offset is not included in the data.
        /// </summary>
        /// <param name="upperScalingFactor">The upper scaling factor.</param>
        /// <param name="lowerScalingFactor">The lower scaling factor.</param>
        /// <param name="channelType">The type of the channel to be scaled.</param>
        public void SetMultiplierAndOffset(float upperScalingFactor, float lowerScalingFactor, ChannelType channelType)
        {
            // Any other channel type leaves multiplier, offset and raw range untouched.
            if (channelType == ChannelType.AnalogueInput16Channel ||
                channelType == ChannelType.AnalogueInput32Channel ||
                channelType == ChannelType.AnalogueInput8Channel ||
                channelType == ChannelType.AnalogueInputFloatChannel)
            {
                switch (channelType)
                {
                    case ChannelType.AnalogueInput8Channel:
                        RawMin = -128;
                        RawMax = 127;
                        break;
                    case ChannelType.AnalogueInput16Channel:
                        RawMin = -32768;
                        RawMax = 32767;
                        break;
                    case ChannelType.AnalogueInput32Channel:
                    // Float channels use the full signed 32 bit range as well, so the scaling
                    // factors are spread over -2147483648..2147483647.
                    case ChannelType.AnalogueInputFloatChannel:
                        RawMin = -2147483648;
                        RawMax = 2147483647;
                        break;
                }
                // The subtraction is done in float because RawMax - RawMin in int would overflow
                // for the 32 bit range (2147483647 - -2147483648). For 16 bit with factors
                // 0..65535 this gives 65535 / 65535 = 1.
                this.MultiplierAsFloat = (upperScalingFactor - lowerScalingFactor) / (RawMax - (float)RawMin);
                // The offset field is used here as a temporary holding RawMin * multiplier; the
                // next line turns it into the real offset, so these two lines must stay in this
                // order.
                this.OffsetAsFloat = RawMin * this.MultiplierAsFloat;
                // Offset = lower - RawMin * multiplier makes RawMin map to the lower factor; in
                // the 16 bit example above, 0 - (-32768 * 1) = 32768.
                this.OffsetAsFloat = lowerScalingFactor - this.Offset;
            }
        }

        /// <summary>
        /// Apply new scaling to this object given an IPointScaling from Medina and a new raw maximum.
        /// </summary>
        /// <param name="ips">The IPointScaling object from which we are to take the multiplier and offset.</param>
        /// <param name="rawMax">The new raw maximum value.</param>
        public void ApplyNewScaling(IPointScaling ips, int rawMax)
        {
            // Same conversion as the IPointScaling constructor, including the exception when the
            // scaling is not linear.
            PointScalingLinear psl = ips as PointScalingLinear;
            this.MultiplierAsFloat = System.Convert.ToSingle(psl.Multiplier);
            this.OffsetAsFloat = System.Convert.ToSingle(psl.Offset);
            this.RawMin = System.Convert.ToInt32((psl.RawMin));
            this.RawMax = System.Convert.ToInt32(rawMax);
            this.Units = psl.Units;
            this.ScaledMin = this.RawMin * this.MultiplierAsFloat + this.OffsetAsFloat;
            this.ScaledMax = this.RawMax * this.MultiplierAsFloat + this.OffsetAsFloat;
        }

        /// <summary>
        /// Returns a value, either raw or scaled, depending on the parameters. Note that scaled overrides forceFloat.
        /// </summary>
        /// <param name="scaled">Whether we want the scaled value or the raw value.</param>
        /// <param name="forceFloat">Whether we want a floating point or an integer value.</param>
        /// <returns></returns>
        public string GetValue(bool scaled, bool forceFloat)
        {
            // A forced float raw value is returned from the float raw; float output always has
            // two decimals.
            if (scaled)
            {
                return this.scaledValue.ToString("F2");
            }
            else if (forceFloat)
            {
                return this.rawValueFloat.ToString("F2");
            }
            else
            {
                return this.rawValueInt.ToString();
            }
        }

        /// <summary>
        /// Updates the analogue scaling object with the given value. If we are updating the scaled value, we also
        /// update the raw value, and vice versa - we don't directly calculate scaled given scaled, nor raw given raw.
        /// Note that we update the raw value regardless of validity - the assumption is that validity checking (for
        /// upper and lower bounds) have been checked elsewhere.
        /// </summary>
        /// <param name="value">The value to set.</param>
        /// <param name="scaled">True if we are to set the scaled value and update the raw.</param>
        /// <param name="forceFloat">True if we are forcing a floating point setting.</param>
        /// <returns></returns>
        public bool SetValue(string value, bool scaled, bool forceFloat)
        {
            bool success = false;
            if (scaled)
            {
                float f;
                if (System.Single.TryParse(value, out f))
                {
                    this.scaledValue = f;
                    // The float raw is derived by inverting the line and the int raw truncates it
                    // toward zero; a zero multiplier gives infinity or NaN, and the int cast of
                    // that is unspecified.
                    this.rawValueFloat = (scaledValue - OffsetAsFloat) / MultiplierAsFloat;
                    this.rawValueInt = (int)this.rawValueFloat;
                    success = true;
                }
            }
            else
            {
                if (forceFloat)
                {
                    float f;
                    if (System.Single.TryParse(value, out f))
                    {
                        // The float raw is kept only in rawValueFloat; rawValueInt keeps its
                        // earlier value.
                        this.rawValueFloat = f;
                        this.scaledValue = this.rawValueFloat * MultiplierAsFloat + OffsetAsFloat;
                        success = true;
                    }
                }
                else
                {
                    int i;
                    if (System.Int32.TryParse(value, out i))
                    {
                        this.rawValueInt = i;
                        this.scaledValue = this.rawValueInt * MultiplierAsFloat + OffsetAsFloat;
                        success = true;
                    }
                }
            }
            // On a parse failure nothing is changed and false is returned.
            return success;
        }

        public float ConvertRawToScaled(int raw)
        {
            return raw * MultiplierAsFloat + OffsetAsFloat;
        }

        /// <summary>
        /// Gets a string representing the units - scaled overrides otherwise.
        /// </summary>
        /// <param name="scaled">Whether we want units or not.</param>
        /// <returns>A blank string, or the units themselves.</returns>
        public string GetUnits(bool scaled)
        {
            if (scaled)
            {
                return Units;
            }
            else
            {
                // Raw values carry no units, so an empty string is returned rather than null.
                return "";
            }
        }

        public void SetUnits(string units)
        {
            Units = units;
        }

        /// <summary>
        /// Updates the analogue scaling object with the given value but without updating the offset
        /// Necessary for SIMULATION configuration of input channels to ensure the measurement returns
        /// the CI value
        /// If we are updating the scaled value, we also update the raw value, and vice versa - we don't 
        /// directly calculate scaled given scaled, nor raw given raw.
        /// </summary>
        /// <param name="value">The value to set.</param>
        /// <param name="scaled">True if we are to set the scaled value and update the raw.</param>
        /// <param name="forceFloat">True if we are forcing a floating point setting.</param>
        /// <returns></returns>
        public bool SetValueNoOffset(string value, bool scaled, bool forceFloat)
        {
            bool success = false;
            if (scaled)
            {
                float f;
                if (System.Single.TryParse(value, out f))
                {
                    this.scaledValue = f;
                    // Same as SetValue but the offset is left out in both directions, so scaled =
                    // raw * multiplier only.
                    this.rawValueFloat = scaledValue / MultiplierAsFloat;
                    this.rawValueInt = (int)this.rawValueFloat;
                    success = true;
                }
            }
            else
            {
                if (forceFloat)
                {
                    float f;
                    if (System.Single.TryParse(value, out f))
                    {
                        this.rawValueFloat = f;
                        this.scaledValue = this.rawValueFloat * MultiplierAsFloat;
                        success = true;
                    }
                }
                else
                {
                    int i;
                    if (System.Int32.TryParse(value, out i))
                    {
                        this.rawValueInt = i;
                        this.scaledValue = this.rawValueInt * MultiplierAsFloat;
                        success = true;
                    }
                }
            }
            return success;
        }
        #endregion

        #region IDataErrorInfo Members

        public string Error
        {
            // Null means the object as a whole reports no error.
            get { return null; }
        }
/// <summary>
/// This is required for the user interface - we don't actually format the strings on this line,
/// but we look for the columnName of "Units" as an event to notify the user interface that a
/// new units string is available.
/// </summary>
        public string this[string columnName]
        {
            get { string result = null;
            if (columnName == "Units")
                    {
                        // Returns a non-null message for the Units column only, which the binding
                        // layer treats as a validation result; every other column reports no
                        // error.
                        result = "Units=";
                    }
                return result;
            }
        }
        #endregion
    }
}
