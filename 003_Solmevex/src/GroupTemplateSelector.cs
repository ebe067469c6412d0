#region Using Directives

using System;
using System.Windows;
using System.Windows.Controls;
using PointCommon;

#endregion

namespace Solmevex
{
    /// <summary>
    /// Group DataTemplate selector.
    /// </summary>
    public class GroupTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public GroupTemplateSelector()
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
            // The item must be a Group; any other item, including null, throws at the switch.
            Group group = item as Group;
            string identifier = String.Empty;

            // Only group numbers 3 and 6 get their own view. Every other number, including 1, 5
            // and 9, gets SingleView.
            switch (group.Number)
            {
                case 1:
                case 5:
                case 9:
                    {
                        identifier = "SingleView";
                        break;

                    }
                case 3:
                    {
                        identifier = "AlarmsView";
                        break;
                    }
                case 6:
                    {
                        identifier = "SerialisedView";
                        break;
                    }
                default:
                    identifier = "SingleView";
                    break;
            }

            FrameworkElement viewParent = container as FrameworkElement;
            // FindResource throws if none of the container's resources has this key.
            DataTemplate viewTemplate = viewParent.FindResource(identifier) as DataTemplate;
            return viewTemplate;
        }
    }
}
