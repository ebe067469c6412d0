using System;
using System.IO;
using System.Windows.Forms;

namespace Solmevex
{
    /// <summary>
    /// Shows the program's help file, named after the product, from the program's folder.
    /// </summary>
    public static class HelpProvider
    {
        public static void ShowHelpTopic(string topic)
        {
            string helpFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppHelper.GetAppHelper().Product + ".chm");
            if (!File.Exists(helpFile))
            {
                throw new FileNotFoundException("The help file " + helpFile + " was not found.", helpFile);
            }
            Help.ShowHelp(null, helpFile, HelpNavigator.KeywordIndex, topic);
        }
    }
}
