using System.Windows.Media; namespace CalleRel.CalleRel.PieChart { public interface IColorSelector { Brush SelectBrush(object item, int index); } }
