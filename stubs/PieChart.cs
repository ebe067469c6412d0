// Stand-in for the pie chart control CalleRel.Controls.PieChart.PieChartLayout, which NuGet does
// not serve here. A renderer is not rebuilt: this control draws nothing. The program's XAML sets
// no property of it.
using System.Windows.Controls;

namespace CalleRel.Controls.PieChart
{
    public class PieChartLayout : Control
    {
    }
}
