using System.IO;
using System.Windows;

namespace Solmevex
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The arguments the program was started with; WindowMain opens a single file argument.
        /// </summary>
        public static string[] CommandLineParameters;

        protected override void OnStartup(StartupEventArgs e)
        {
            // Kept before the startup window is built, since its constructor reads them.
            CommandLineParameters = e.Args;
            base.OnStartup(e);
        }

        /// <summary>
        /// The user's application data folder of this program, created if missing, with a
        /// trailing separator.
        /// </summary>
        public static string GetUserAppDataPath()
        {
            return System.Windows.Forms.Application.UserAppDataPath + Path.DirectorySeparatorChar;
        }
    }
}
