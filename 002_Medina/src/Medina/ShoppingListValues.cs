/*
 * Pairs a ShoppingList with the Points returned for it; the list starts empty, and callers fill it
 * through Points. ToString prints the shopping list, the count and each point indented.
 */
using System;
using System.Text;

namespace Medina
{
    public class ShoppingListValues
    {
        public ShoppingListValues(ShoppingList shoppingList)
        {
            _shoppingList = shoppingList;
            _points = new DoubleLinkedListArray<Point>();
        }
        public ShoppingList ValuesShoppingList { get { return _shoppingList; } }

        public DoubleLinkedListArray<Point> Points { get { return _points; } }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Needs a non-null shopping list; if the constructor was given null, this line throws.
            sb.AppendLine("Values shoppingList:" + _shoppingList.ToString() + " Nr of values returned:" + _points.Count);

            foreach (Point v in _points)
            {
                sb.AppendLine("   " + v.ToString());
            }
            return sb.ToString();
        }
        private ShoppingList _shoppingList;
        private DoubleLinkedListArray<Point> _points;

    }
}
