using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Solmevex
{
    /// <summary>
    /// Validator.
    /// </summary>
    public static class Validator
    {
        /// <summary>
        /// Verify whether the control has no error and all of its logical children are valid.
        /// </summary>
        /// <param name="parent">The control.</param>
        /// <returns>
        /// True if valid, false if not.
        /// </returns>
        private static bool AreLogicalChildrenValid(DependencyObject parent)
        {
            if (!Validation.GetHasError(parent))
            {
                // Each logical child gets the full IsValid check, so the whole logical subtree has
                // its bindings checked. Children that are not DependencyObjects, such as plain
                // strings, are skipped. All stops at the first invalid child, so later siblings
                // are not marked.
                return Enumerable.All(Enumerable.OfType<DependencyObject>(LogicalTreeHelper.GetChildren(parent)), child => IsValid(child));
            }
            return false;
        }

        /// <summary>
        /// Verify whether all the bindings on the control are valid.
        /// </summary>
        /// <param name="parent">The control.</param>
        /// <returns>
        /// True if valid, false if not.
        /// </returns>
        private static bool AreBindingsValid(DependencyObject parent)
        {
            // Validate all the bindings on the parent
            bool valid = true;
            LocalValueEnumerator localValues = parent.GetLocalValueEnumerator();
            while (localValues.MoveNext())
            {
                LocalValueEntry entry = localValues.Current;
                // Only locally set values are enumerated, so a binding applied through a style is
                // not checked here.
                if (BindingOperations.IsDataBound(parent, entry.Property))
                {
                    Binding binding = BindingOperations.GetBinding(parent, entry.Property);
                    foreach(ValidationRule rule in binding.ValidationRules)
                    {
                        // The rule is given the current target value with a null culture, not the
                        // value held by the source.
                        ValidationResult result = rule.Validate(parent.GetValue(entry.Property), null);
                        if (!result.IsValid)
                        {
                            BindingExpression expression = BindingOperations.GetBindingExpression(parent, entry.Property);
                            // Marking the expression sets Validation.HasError on the element. The
                            // loop keeps going so every failing rule and property gets marked, not
                            // just the first.
                            Validation.MarkInvalid(expression, new ValidationError(rule, expression, result.ErrorContent, null));
                            valid = false;
                        }
                    }
                }
            }
            return valid;
        }

        /// <summary>
        /// Verify whether the control and all of its visual children have no error.
        /// </summary>
        /// <param name="parent">The control.</param>
        /// <returns>
        /// True if valid, false if not.
        /// </returns>
        private static bool AreVisualChildrenValid(DependencyObject parent)
        {
            if (Validation.GetHasError(parent))
            {
                return false;
            }

            // Validate all the bindings on the visual children of the parent
            if (parent is Visual)
            {
                // Only Visual objects are walked. Other elements end the descent on this branch.
                int count = VisualTreeHelper.GetChildrenCount(parent);
                for (int index = 0; (index < count); index = index + 1)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(parent, index);
                    if (!AreVisualChildrenValid(child))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Verify whether the control's binding is valid.
        /// </summary>
        /// <param name="parent">The control.</param>
        /// <returns>
        /// True if valid, false if not.
        /// </returns>
        public static bool IsValid(DependencyObject parent)
        {
            // Runs the logical pass, then this element's own bindings, then the visual pass, and
            // stops at the first one that fails. When a logical child is invalid, this element's
            // bindings are never run and so are not marked.
            if (AreLogicalChildrenValid(parent))
            {
                if (AreBindingsValid(parent))
                {
                    if (AreVisualChildrenValid(parent))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
