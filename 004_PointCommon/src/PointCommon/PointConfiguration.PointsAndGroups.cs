/*
 * Exposes a point configuration's protocol and serial option lists, its groups and points, and a
 * set of change-tracked settings, and keeps the points list in step with each point's declared
 * nature. The tracked setters share one pattern: they skip equal values, set Dirty from an
 * embedded value and raise the configuration-changed event through OnPointConfigChanged.
 * UpdateSerialPointTypes rebuilds qualifying points as objects of a nature-specific class. It
 * wires each new object to OnPointPropertyChanged so that later edits bubble up the same way, then
 * swaps it into the points list in place. GetPoint and GetGroup look entries up by number, and
 * GetChangedProperties compares two configurations by reflection.
 */
namespace PointCommon
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using Localization;

    public abstract partial class PointConfiguration : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Each read rebuilds allowedCallers from scratch according to Stack and returns that new
        /// list. A list stored through the setter is therefore replaced on the next read, and edits
        /// made to a returned list last only until then.
        /// </summary>
        public List<string> ProtocolTypes
        {
            get
            {
                this.allowedCallers = new List<string>();
                this.allowedCallers.Clear();
                StackType stackType = this.Stack;
                // Stack is shifted by an embedded offset so that the results 0 to 4 pick the
                // option set. Any other result matches no case, and the getter returns an empty
                // list. Cases 0 and 2 share their entries, as do cases 1 and 3, and each later
                // group offers fewer of the same leading strings.
                switch ((int)stackType - EmbeddedDataReader.ReadInt32(7819))
                {
                    case 0:
                    case 2:
                        {
                            this.allowedCallers.Add(EmbeddedStringReader.ReadString(10082));
                            this.allowedCallers.Add(EmbeddedStringReader.ReadString(10095));
                            this.allowedCallers.Add(EmbeddedStringReader.ReadString(10108));
                            this.allowedCallers.Add(EmbeddedStringReader.ReadString(10129));
                            // PointConfigurationGreen instances stop here and never get the final
                            // string that other subclasses receive. For example, case 0 gives a
                            // Green configuration four entries and any other subclass five.
                            if (this is PointConfigurationGreen)
                            {
                                break;
                            }
                            this.allowedCallers.Add(EmbeddedStringReader.ReadString(10156));
                            break;
                        }
                    case 1:
                    case 3:
                        {
                            this.allowedCallers.Add(EmbeddedStringReader.ReadString(10082));
                            this.allowedCallers.Add(EmbeddedStringReader.ReadString(10095));
                            this.allowedCallers.Add(EmbeddedStringReader.ReadString(10108));
                            // Same rule for cases 1 and 3: a Green configuration gets three
                            // entries and any other subclass gets four.
                            if (this is PointConfigurationGreen)
                            {
                                break;
                            }
                            this.allowedCallers.Add(EmbeddedStringReader.ReadString(10156));
                            break;
                        }
                    case 4:
                        {
                            this.allowedCallers.Add(EmbeddedStringReader.ReadString(10082));
                            this.allowedCallers.Add(EmbeddedStringReader.ReadString(10095));
                            // Case 4 offers the fewest options: two entries for a Green
                            // configuration and three for any other subclass.
                            if (this is PointConfigurationGreen)
                            {
                                break;
                            }
                            this.allowedCallers.Add(EmbeddedStringReader.ReadString(10156));
                            break;
                        }
                }
                return this.allowedCallers;
            }
            set
            {
                // The comparison is by reference, so assigning a different list with the same
                // contents still sets Dirty and raises the event.
                if (this.allowedCallers != value)
                {
                    this.allowedCallers = value;
                    // Dirty takes the truth of a non-zero embedded value. The event is raised
                    // after both the field and Dirty are set, so handlers observe the new state.
                    this.Dirty = EmbeddedDataReader.ReadInt32(7823) != 0;
                    this.OnPointConfigChanged(
                        new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(10189)));
                }
            }
        }

        /// <summary>
        /// Returns a fresh list of the same three strings on every read and overwrites
        /// blockedCallers each time, so a list stored by the setter does not survive the next read.
        /// </summary>
        public List<string> SerialStandards
        {
            get
            {
                this.blockedCallers = new List<string>();
                this.blockedCallers.Clear();
                this.blockedCallers.Add(EmbeddedStringReader.ReadString(10216));
                this.blockedCallers.Add(EmbeddedStringReader.ReadString(10227));
                this.blockedCallers.Add(EmbeddedStringReader.ReadString(10248));
                return this.blockedCallers;
            }
            set
            {
                // A reference comparison again: an equal but distinct list counts as a change.
                if (this.blockedCallers != value)
                {
                    this.blockedCallers = value;
                    this.Dirty = EmbeddedDataReader.ReadInt32(7827) != 0;
                    this.OnPointConfigChanged(
                        new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(10269)));
                }
            }
        }

        /// <summary>
        /// Returns the live backing list rather than a copy. Callers that add or remove groups
        /// through it change this configuration directly, with no Dirty update and no change event.
        /// </summary>
        public List<Group> Groups
        {
            get
            {
                return this.groups;
            }
        }

        /// <summary>
        /// The live points list. UpdateSerialPointTypes overwrites entries in this same list, so a
        /// Point reference taken before that call may refer to an object that is no longer in it.
        /// </summary>
        public List<Point> Points
        {
            get
            {
                return this.points;
            }
        }

        /// <summary>
        /// Unlike the other settings, this setter stores the list without comparing it, without
        /// touching Dirty and without raising a change event.
        /// </summary>
        public List<string> DiagnosticLevel
        {
            get
            {
                return this.alarmRecipients;
            }
            set
            {
                this.alarmRecipients = value;
            }
        }

        public string SelectedDiagnosticLevel
        {
            get
            {
                return this.deviceLabel;
            }
            set
            {
                // String inequality compares contents, so re-assigning an equal label raises
                // nothing and leaves Dirty alone.
                if (this.deviceLabel != value)
                {
                    this.deviceLabel = value;
                    this.Dirty = EmbeddedDataReader.ReadInt32(7831) != 0;
                    this.OnPointConfigChanged(
                        new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(10300)));
                }
            }
        }

        public ushort DiagnosticBackup
        {
            get
            {
                return this.analogueChannelCount;
            }
            set
            {
                // A ushort comparison by value: setting the same count again is a no-op.
                if (this.analogueChannelCount != value)
                {
                    this.analogueChannelCount = value;
                    this.Dirty = EmbeddedDataReader.ReadInt32(7835) != 0;
                    this.OnPointConfigChanged(
                        new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(10347)));
                }
            }
        }

        public ushort AlarmCheck
        {
            get
            {
                return this.alarmCheckValue;
            }
            set
            {
                if (this.alarmCheckValue != value)
                {
                    this.alarmCheckValue = value;
                    this.Dirty = EmbeddedDataReader.ReadInt32(7839) != 0;
                    this.OnPointConfigChanged(
                        new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(10380)));
                }
            }
        }

        public bool BootLoopEnable
        {
            get
            {
                return this.bootLoopEnabled;
            }
            set
            {
                // Written as an early return, but it follows the same rule as the other setters:
                // only a real change sets Dirty and raises the event.
                if (this.bootLoopEnabled == value)
                {
                    return;
                }
                this.bootLoopEnabled = value;
                this.Dirty = EmbeddedDataReader.ReadInt32(7843) != 0;
                this.OnPointConfigChanged(
                    new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(10401)));
            }
        }

        /// <summary>
        /// Compares two configurations over the public shape of T. Each writable property of T is
        /// read from both objects by reflection and reported with its name and the ToString forms
        /// of the ConfigA value (old) and the ConfigB value (new). Both objects must be instances
        /// that T's properties can be read from, or GetValue throws.
        /// </summary>
        public static List<ChangedProperty> GetChangedProperties<T>(
            PointConfiguration ConfigA, PointConfiguration ConfigB)
        {
            List<ChangedProperty> list = new List<ChangedProperty>();
            // Both null checks log and throw the same message, so the exception does not say which
            // argument was missing.
            if (ConfigA == null)
            {
                log.Error(EmbeddedStringReader.ReadString(10430));
                throw new ArgumentNullException(EmbeddedStringReader.ReadString(10430));
            }
            if (ConfigB == null)
            {
                log.Error(EmbeddedStringReader.ReadString(10430));
                throw new ArgumentNullException(EmbeddedStringReader.ReadString(10430));
            }
            Type type = typeof(T);
            // The BindingFlags and the loop's start and step all come from embedded values, so
            // which properties are visited depends on them as well as on T.
            PropertyInfo[] properties = type.GetProperties(
                (BindingFlags)EmbeddedDataReader.ReadInt32(7847));
            for (int i = EmbeddedDataReader.ReadInt32(7851);
                i < properties.Length;
                i += EmbeddedDataReader.ReadInt32(7855))
            {
                PropertyInfo propertyInfo = properties[i];
                // Read-only properties are skipped, so values that cannot be set never appear in
                // the result.
                if (propertyInfo.CanWrite)
                {
                    object value = type.GetProperty(propertyInfo.Name).GetValue(ConfigA, null);
                    object obj = type.GetProperty(propertyInfo.Name).GetValue(ConfigB, null);
                    // The reference test alone is not enough for boxed values, which are distinct
                    // objects even when equal, so Equals decides. Worked cases: both values null
                    // gives no entry. A null old value and a non-null new value gives an entry
                    // with OldValue null. Two boxed ushort 5 values are different references, but
                    // Equals returns true, so no entry is made.
                    if (value != obj
                        && (value == null || !value.Equals(obj)))
                    {
                        ChangedProperty changedProperty =
                            new ChangedProperty
                            {
                                PropertyName = propertyInfo.Name,
                                OldValue = value != null ? value.ToString() : null,
                                NewValue = obj != null ? obj.ToString() : null
                            };
                        list.Add(changedProperty);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Replaces each configured point whose Nature no longer fits its current class with a new
        /// object of the class for that nature, built from the old point. Originals go to list and
        /// replacements to list2 in the same pass. The swap into points happens only after the
        /// scan, because assigning through the List indexer during the foreach would make the
        /// enumerator throw.
        /// </summary>
        public void UpdateSerialPointTypes()
        {
            List<Point> list = new List<Point>();
            List<Point> list2 = new List<Point>();
            foreach (Point point in this.points)
            {
                // Unconfigured points are left as they are, whatever their nature.
                if (point.IsConfigured)
                {
                    // Points whose Nature is zero or equals the embedded value are never
                    // converted.
                    if ((int)point.Nature != EmbeddedDataReader.ReadInt32(7859) && point.Nature != 0)
                    {
                        // Matches the point's full runtime type name against a pattern from the
                        // embedded string table. The result feeds the last two clauses below.
                        bool typeNameMatches = Regex.IsMatch(
                            point.GetType().ToString(), EmbeddedStringReader.ReadString(10592));
                        // A point is rebuilt when any clause holds. Each clause pairs a Nature
                        // comparison with a check on the current class, either being
                        // SDI12MultidropAnaloguePoint or matching the type-name pattern. The last
                        // clause joins two bools with a non-short-circuit &, which gives the same
                        // result as && here because the right side is a plain local.
                        if (((int)point.Nature == EmbeddedDataReader.ReadInt32(7863)
                                && !(point is SDI12MultidropAnaloguePoint))
                            || ((int)point.Nature != EmbeddedDataReader.ReadInt32(7867)
                                && point is SDI12MultidropAnaloguePoint)
                            || ((int)point.Nature == EmbeddedDataReader.ReadInt32(7871)
                                && !typeNameMatches)
                            || ((((int)point.Nature == EmbeddedDataReader.ReadInt32(7875) ? 1 : 0)
                                    == EmbeddedDataReader.ReadInt32(7879))
                                & typeNameMatches))
                        {
                            Point.PointNature nature = point.Nature;
                            // A nature with no case below, or a Modbus point of none of the four
                            // listed classes, records the original in list without adding a
                            // replacement to list2. The count check after the loop then throws.
                            switch (nature)
                            {
                                case Point.PointNature.Modbus:
                                    {
                                        if (point is AnalogueInputPoint)
                                        {
                                            ModbusAnalogueInputPoint modbusAnalogueInputPoint =
                                                new ModbusAnalogueInputPoint(
                                                    point as AnalogueInputPoint);
                                            // Each replacement is wired to OnPointPropertyChanged,
                                            // so its later edits set Dirty on this configuration
                                            // and raise its change event.
                                            modbusAnalogueInputPoint.PropertyChanged +=
                                                new PropertyChangedEventHandler(
                                                    this.OnPointPropertyChanged);
                                            modbusAnalogueInputPoint.IsConfigured =
                                                EmbeddedDataReader.ReadInt32(7883) != 0;
                                            list2.Add(modbusAnalogueInputPoint);
                                        }
                                        else if (point is BinaryInputPoint)
                                        {
                                            ModbusBinaryInputPoint modbusBinaryInputPoint =
                                                new ModbusBinaryInputPoint(
                                                    point as BinaryInputPoint);
                                            // Binary inputs get a fixed EventMode only when
                                            // stackState equals the embedded value. Otherwise
                                            // EventMode is left as the constructor produced it.
                                            if ((int)this.stackState == EmbeddedDataReader.ReadInt32(7887))
                                            {
                                                modbusBinaryInputPoint.EventMode =
                                                    (PointEventModeType)EmbeddedDataReader.ReadInt32(7891);
                                            }
                                            modbusBinaryInputPoint.PropertyChanged +=
                                                new PropertyChangedEventHandler(
                                                    this.OnPointPropertyChanged);
                                            modbusBinaryInputPoint.IsConfigured =
                                                EmbeddedDataReader.ReadInt32(7895) != 0;
                                            list2.Add(modbusBinaryInputPoint);
                                        }
                                        else if (point is CounterInputPoint)
                                        {
                                            ModbusCounterInputPoint modbusCounterInputPoint =
                                                new ModbusCounterInputPoint(
                                                    point as CounterInputPoint);
                                            // Counter inputs get their fixed EventMode for either
                                            // of two stackState values, one more than binary
                                            // inputs allow.
                                            if ((int)this.stackState == EmbeddedDataReader.ReadInt32(7899)
                                                || (int)this.stackState == EmbeddedDataReader.ReadInt32(7903))
                                            {
                                                modbusCounterInputPoint.EventMode =
                                                    (PointEventModeType)EmbeddedDataReader.ReadInt32(7907);
                                            }
                                            modbusCounterInputPoint.PropertyChanged +=
                                                new PropertyChangedEventHandler(
                                                    this.OnPointPropertyChanged);
                                            modbusCounterInputPoint.IsConfigured =
                                                EmbeddedDataReader.ReadInt32(7911) != 0;
                                            list2.Add(modbusCounterInputPoint);
                                        }
                                        else if (point is StringPoint)
                                        {
                                            // String points have no EventMode step; they are
                                            // copied, wired and flagged like analogue inputs.
                                            ModbusStringPoint modbusStringPoint =
                                                new ModbusStringPoint(point as StringPoint);
                                            modbusStringPoint.PropertyChanged +=
                                                new PropertyChangedEventHandler(
                                                    this.OnPointPropertyChanged);
                                            modbusStringPoint.IsConfigured =
                                                EmbeddedDataReader.ReadInt32(7915) != 0;
                                            list2.Add(modbusStringPoint);
                                        }
                                        break;
                                    }
                                case Point.PointNature.SDI12:
                                    {
                                        // This nature and the three that follow all rebuild as a
                                        // plain AnalogueInputPoint from the original, cast with
                                        // as. They differ only in which embedded value sets
                                        // IsConfigured.
                                        Point point1 =
                                            new AnalogueInputPoint(point as AnalogueInputPoint);
                                        point1.PropertyChanged +=
                                            new PropertyChangedEventHandler(
                                                this.OnPointPropertyChanged);
                                        point1.IsConfigured =
                                            EmbeddedDataReader.ReadInt32(7919) != 0;
                                        list2.Add(point1);
                                        break;
                                    }
                                case Point.PointNature.DorsaNix:
                                    {
                                        Point point2 =
                                            new AnalogueInputPoint(point as AnalogueInputPoint);
                                        point2.PropertyChanged +=
                                            new PropertyChangedEventHandler(
                                                this.OnPointPropertyChanged);
                                        point2.IsConfigured =
                                            EmbeddedDataReader.ReadInt32(7923) != 0;
                                        list2.Add(point2);
                                        break;
                                    }
                                case Point.PointNature.PeldevexCT:
                                    {
                                        Point point3 =
                                            new AnalogueInputPoint(point as AnalogueInputPoint);
                                        point3.PropertyChanged +=
                                            new PropertyChangedEventHandler(
                                                this.OnPointPropertyChanged);
                                        point3.IsConfigured =
                                            EmbeddedDataReader.ReadInt32(7927) != 0;
                                        list2.Add(point3);
                                        break;
                                    }
                                case Point.PointNature.Mainstream:
                                    {
                                        Point point4 =
                                            new AnalogueInputPoint(point as AnalogueInputPoint);
                                        point4.PropertyChanged +=
                                            new PropertyChangedEventHandler(
                                                this.OnPointPropertyChanged);
                                        point4.IsConfigured =
                                            EmbeddedDataReader.ReadInt32(7931) != 0;
                                        list2.Add(point4);
                                        break;
                                    }
                                case Point.PointNature.SDI12Multidrop:
                                    {
                                        // The multidrop nature is the only one that rebuilds into
                                        // SDI12MultidropAnaloguePoint, again from the original
                                        // cast to AnalogueInputPoint.
                                        Point point5 =
                                            new SDI12MultidropAnaloguePoint(point as AnalogueInputPoint);
                                        point5.PropertyChanged +=
                                            new PropertyChangedEventHandler(
                                                this.OnPointPropertyChanged);
                                        point5.IsConfigured =
                                            EmbeddedDataReader.ReadInt32(7935) != 0;
                                        list2.Add(point5);
                                        break;
                                    }
                            }
                            // The original is recorded even when no case added a replacement. list
                            // and list2 therefore stay parallel only when each branch taken added
                            // exactly one point.
                            list.Add(point);
                        }
                    }
                }
            }
            // A count mismatch throws before any entry in points changes, so a failed update
            // leaves the list untouched. The message prefix depends on which of the two lists is
            // longer.
            if (list.Count != list2.Count)
            {
                throw new InvalidOperationException(
                    string.Concat(
                        (list.Count < list2.Count)
                            ? EmbeddedStringReader.ReadString(10646)
                            : EmbeddedStringReader.ReadString(10637),
                        EmbeddedStringReader.ReadString(10655)));
            }
            // Each original is paired with the first replacement that shares its GroupNumber and
            // Number. The original is then located in points by reference and overwritten at the
            // same index, so list order is kept. If two originals share both numbers, both receive
            // the first such replacement in list2.
            foreach (Point current in list)
            {
                using (List<Point>.Enumerator enumerator2 = list2.GetEnumerator())
                {
                    while (enumerator2.MoveNext())
                    {
                        Point point6 = enumerator2.Current;
                        if (current.GroupNumber != point6.GroupNumber
                            || current.Number != point6.Number)
                        {
                            continue;
                        }
                        // The start and step of this index scan come from embedded values. The
                        // match is by reference identity, not by numbers.
                        for (int i = EmbeddedDataReader.ReadInt32(7939);
                            i < this.points.Count;
                            i += EmbeddedDataReader.ReadInt32(7943))
                        {
                            if (this.points[i] == current)
                            {
                                this.points[i] = point6;
                                break;
                            }
                        }
                        // Stops searching list2 after the first replacement with matching numbers,
                        // whether or not the original was found in points.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Scans points in order and returns the first point whose group and point numbers both
        /// match, or null when none does. The loop ends as soon as a match is stored, and its start
        /// and step come from embedded values.
        /// </summary>
        public Point GetPoint(int groupNumber, int pointNumber)
        {
            Point point = null;
            int num = EmbeddedDataReader.ReadInt32(7955);
            while (point == null
                   && num < this.Points.Count)
            {
                if (this.points[num].GroupNumber == groupNumber
                    && this.points[num].Number == pointNumber)
                {
                    point = this.points[num];
                }
                num = EmbeddedDataReader.ReadInt32(7959) + num;
            }
            return point;
        }

        /// <summary>
        /// Unlike GetPoint, a missing group is an error here. The scan stops at the first group
        /// with the requested number, and running past the end throws ArgumentOutOfRangeException
        /// with a message that ends with that number.
        /// </summary>
        public Group GetGroup(int groupNumber)
        {
            int num = EmbeddedDataReader.ReadInt32(7963);
            while (num < this.groups.Count
                   && groupNumber != this.groups[num].Number)
            {
                num = EmbeddedDataReader.ReadInt32(7967) + num;
            }
            if (num >= this.groups.Count)
            {
                throw new ArgumentOutOfRangeException(
                    EmbeddedStringReader.ReadString(10805) + groupNumber.ToString());
            }
            return this.groups[num];
        }

        /// <summary>
        /// Invokes pointConfigChangedHandler when a handler is attached and does nothing otherwise.
        /// It is public, so code outside this class can raise the same notification.
        /// </summary>
        public void OnPointConfigChanged(PropertyChangedEventArgs e)
        {
            if (this.pointConfigChangedHandler != null)
            {
                this.pointConfigChangedHandler(this, e);
            }
        }

        /// <summary>
        /// Handles child change events that carry no property name. The empty name passed on
        /// follows the INotifyPropertyChanged convention for a change that may affect any property.
        /// </summary>
        private void OnChildChanged(object sender, EventArgs e)
        {
            this.Dirty = EmbeddedDataReader.ReadInt32(7947) != 0;
            this.OnPointConfigChanged(new PropertyChangedEventArgs(""));
        }

        /// <summary>
        /// Attached to every point rebuilt in UpdateSerialPointTypes. It marks the configuration
        /// Dirty and passes the point's own property name on unchanged, so listeners see the
        /// point's property name rather than one of this class's.
        /// </summary>
        private void OnPointPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Dirty = EmbeddedDataReader.ReadInt32(7951) != 0;
            this.OnPointConfigChanged(new PropertyChangedEventArgs(e.PropertyName));
        }
    }
}
