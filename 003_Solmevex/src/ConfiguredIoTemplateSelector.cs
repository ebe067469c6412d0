#region Using Directives

using System;
using System.Windows;
using System.Windows.Controls;
using PointCommon;

#endregion

namespace Solmevex
{
    /// <summary>
    /// Configured IO DataTemplate selector.
    /// </summary>
    public class ConfiguredIoTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ConfiguredIoTemplateSelector()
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
            // The item must be an IoChannel; any other item, including null, throws at the switch
            // below.
            IoChannel ioChannel = item as IoChannel;
            // There is no default branch, so a channel type with no case keeps this identifier.
            string identifier = String.Empty;

            switch (ioChannel.ChannelType)
            {
                case ChannelType.UI:
                    {
                        identifier = "UiChannel";
                        break;
                    }
                case ChannelType.DI_UP:
                    {
                        identifier = "DiPulseUpChannel";
                        break;
                    }
                // A DI_UP and a DI_PULSEUP share one template, so a change to DiPulseUpChannel
                // affects both.
                case ChannelType.DI_PULSEUP:
                    {
                        // Same view as a DI_UP
                        identifier = "DiPulseUpChannel";
                        break;
                    }
                case ChannelType.DI_PULSEDOWN:
                    {
                        identifier = "DiPulseDownChannel";
                        break;
                    }
                case ChannelType.DI_PULSEDOWNRADIO:
                    {
                        // Same view as a DI_PULSEDOWN
                        identifier = "DiPulseDownChannel";
                        break;
                    }
                case ChannelType.DI_RESET:
                    {
                        identifier = "DiResetChannel";
                        break;
                    }
                // These five alarm, diagnostic, overflow and flow variants all share the montage
                // template.
                case ChannelType.DI_PULSEUP_ALARM:
                case ChannelType.DI_PULSEUP_DIAGNOSTIC:
                case ChannelType.DI_PULSEDOWN_FLOW:
                case ChannelType.DI_PULSEDOWN_FLOW_REV:
                case ChannelType.DI_PULSEUP_OVERFLOW:
                    {
                        identifier = "DiMontageChannel";
                        break;
                    }
                // Plain alarm, status and diagnostic inputs share the basic digital input
                // template.
                case ChannelType.DI_ALARM:
                case ChannelType.DI_STATUS:
                case ChannelType.DI_DIAGNOSTIC:
                    {
                        identifier = "DiChannel";
                        break;
                    }
            }

            FrameworkElement viewParent = container as FrameworkElement;
            // TryFindResource searches up the element tree and then the application resources, and
            // gives null if no resource has this key, so the tab sets' add commands go on.
            DataTemplate viewTemplate = viewParent.TryFindResource(identifier) as DataTemplate;
            return viewTemplate;
        }
    }
}
