using System;
using System.Linq;
using System.Reflection;

namespace Solmevex
{
    /// <summary>
    /// The program's name, versions, company, copyright and link, read from the attributes of its
    /// assembly.
    /// </summary>
    public class AppHelper
    {
        private static AppHelper appHelper;

        private readonly Assembly assembly = typeof(AppHelper).Assembly;

        public static AppHelper GetAppHelper()
        {
            if (appHelper == null)
            {
                appHelper = new AppHelper();
            }
            return appHelper;
        }

        public string Product
        {
            get { return Attribute<AssemblyProductAttribute>()?.Product; }
        }

        public string Description
        {
            get { return Attribute<AssemblyDescriptionAttribute>()?.Description; }
        }

        public string Company
        {
            get { return Attribute<AssemblyCompanyAttribute>()?.Company; }
        }

        public string Copyright
        {
            get { return Attribute<AssemblyCopyrightAttribute>()?.Copyright; }
        }

        public string InformationalVersion
        {
            get { return Attribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion; }
        }

        /// <summary>
        /// Major.Minor
        /// </summary>
        public string ShortVersionNumber
        {
            get { return assembly.GetName().Version.ToString(2); }
        }

        /// <summary>
        /// Major.Minor.Build
        /// </summary>
        public string MediumVersionNumber
        {
            get { return assembly.GetName().Version.ToString(3); }
        }

        public string LinkText
        {
            get { return Metadata("LinkText"); }
        }

        public string LinkUri
        {
            get { return Metadata("LinkUri"); }
        }

        private T Attribute<T>() where T : Attribute
        {
            return assembly.GetCustomAttribute<T>();
        }

        private string Metadata(string key)
        {
            return assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Where(a => a.Key == key).Select(a => a.Value).FirstOrDefault();
        }
    }
}
