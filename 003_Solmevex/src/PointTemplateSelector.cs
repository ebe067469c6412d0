/*
 * Chooses the view template for a point from its runtime type, testing the type checks in order so
 * that the first match decides, and for analogue points also from the point's name, nature and
 * channel type. The chosen key is then looked up as a resource from the container, so each key
 * must be defined in a reachable resource dictionary.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Controls;
using PointCommon;
using Nature = PointCommon.Point.PointNature;

#endregion

namespace Solmevex
{
    /// <summary>
    /// Point DataTemplate selector.
    /// </summary>
    public class PointTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PointTemplateSelector()
        {
        }

        /// <summary>
        /// Selects the data template for the given item.
        /// </summary>
        /// <param name="item">The item to select the data template for.</param>
        /// <param name="container">The DependencyObject container.</param>
        /// <returns>DataTemplate instance.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Anything that is not a Point becomes null here, and a null fails every type test
            // below, so it ends in the final else with "DigitalInputPoint".
            PointCommon.Point point = item as PointCommon.Point;
            string identifier = String.Empty;

            if (point is SDI12MultidropAnaloguePoint)
            {
                identifier = "SDI12AnalogueInput";
            }
            else if (point is ModbusAnalogueInputPoint)
            {
                identifier = "ModbusAnalogueInput";
            }
            else if (point is ModbusBinaryInputPoint)
            {
                identifier = "ModbusBinaryInput";
            }
            else if (point is ModbusCounterInputPoint)
            {
                identifier = "ModbusCounterInput";
            }
            else if (point is ModbusStringPoint)
            {
                identifier = "ModbusString";
            }
            else if (point is BinaryInputPoint)
            {
                identifier = "BinaryInput";
            }
            else if (point is CounterInputPoint)
            {
                identifier = "CounterInput";
            }
            else if (point is AnalogueInputPoint)
            {
                AnalogueInputPoint analogueInputPoint = point as AnalogueInputPoint;
                // These five names always get the analogue view, whatever their nature; the
                // comparison is exact and case-sensitive, so "bat volt lvl" would not match.
                if ((analogueInputPoint.Name == "Bat Volt Lvl") ||
                    (analogueInputPoint.Name == "Output Volt Lvl") ||
                    (analogueInputPoint.Name == "Panel Volt Lvl") ||
                    (analogueInputPoint.Name == "QU Sol Lvl") ||
                    (analogueInputPoint.Name == "QV Sol Lvl"))
                {
                    identifier = "AnalogueInput";
                }
                else if (analogueInputPoint.Nature == Nature.DigitalAccumulator)
                {
                    if ((analogueInputPoint.CorrespondingIoChanneltype == ChannelType.DI_PULSEDOWN) ||
                        (analogueInputPoint.CorrespondingIoChanneltype == ChannelType.DI_PULSEDOWN_FLOW))
                    {
                        identifier = "PulseDownDigitalInput";
                    }
                    else if ((analogueInputPoint.CorrespondingIoChanneltype == ChannelType.DI_PULSEUP) ||
                             (analogueInputPoint.CorrespondingIoChanneltype == ChannelType.DI_PULSEUP_ALARM))
                    {
                        identifier = "PulseUpDigitalInput";
                    }
                    else
                    {
                        // Accumulators on any other channel type, such as DI_RESET, fall back to
                        // the plain digital view.
                        identifier = "DigitalInputPoint";
                    }
                }
                else
                {
                    // Analogue points of any other nature also use the digital view.
                    identifier = "DigitalInputPoint";
                }
            }
            else if (point is StringPoint)
            {
                identifier = "StringPoint";
            }
            else
            {
                identifier = "DigitalInputPoint";
            }

            FrameworkElement viewParent = container as FrameworkElement;
            // Unlike TryFindResource, FindResource throws if no resource has this key, after
            // searching up the element tree and then the application resources.
            DataTemplate viewTemplate = viewParent.FindResource(identifier) as DataTemplate;
            return viewTemplate;
        }
    }
}
