using LogicNP.CryptoLicensing;

using System;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Navigation;

namespace Solmevex
{
    /// <summary>
    ///  WindowAbout.
    /// </summary>
    public partial class WindowAbout : Window
    {
        /// <summary>
        /// Set only by the public constructor and read by Description.
        /// </summary>
        private CryptoLicense license;
        /// <summary>
        /// Initializes a new instance of the <see cref="WindowAbout" /> class.
        /// </summary>
        protected WindowAbout()
        {
            InitializeComponent();
            Title = Strings.Lookup("AboutTitle") + AppHelper.GetAppHelper().Product;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowAbout"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="license">The license.</param>
        public WindowAbout(Window parent, CryptoLicense license) : this()
        {
            // The chained constructor has already run InitializeComponent.
            this.license = license;
            // The owner is needed for WindowStartupLocation="CenterOwner" to centre the dialog
            // over the parent.
            this.Owner = parent;
        }

        private void hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            if(e.Uri!=null)
            {
                if (!string.IsNullOrEmpty(e.Uri.OriginalString))
                {
                    // The shell opens the URI in the registered handler, such as the default
                    // browser. Marking the event handled stops the Hyperlink from navigating as well.
                    Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Short version number.
        /// </summary>
        /// <returns>
        /// The short version number.
        /// </returns>
        public String ShortVersionNumber
        {
            get
            {
                // Each of these properties reads straight through to the AppHelper instance
                // whenever the binding asks for its value.
                return AppHelper.GetAppHelper().ShortVersionNumber;
            }
        }

        /// <summary>
        /// Medium version number.
        /// </summary>
        /// <returns>
        /// The medium version number.
        /// </returns>
        public String MediumVersionNumber
        {
            get
            {
                return AppHelper.GetAppHelper().MediumVersionNumber;
            }
        }

        /// <summary>
        /// The complete information about all of the required assemblies.
        /// </summary>
        /// <returns>
        /// Long string with all of the descriptions.
        /// </returns>
        public string Description
        {
            get
            {
                // The text is rebuilt on every read. The OneWay binding reads it when the window
                // binds.
                StringBuilder sb = new StringBuilder();
                if (license.Status == LicenseStatus.Valid)
                {
                    // The expiry date is counted forward from the local clock. For example, 30
                    // remaining days on the 1st of a 31-day month gives the 31st, shown in the
                    // current culture's short date format.
                    sb.Append(Strings.Lookup("LicenseLicensedTo") + Environment.NewLine + license.RemainingUsageDays + Strings.Lookup("LicenseDays") + Environment.NewLine + Strings.Lookup("LicenseExpires") + DateTime.Now.AddDays(license.RemainingUsageDays).ToShortDateString() + Environment.NewLine + Strings.Lookup("VersionInformation") + Environment.NewLine);
                }
                else
                {
                    sb.Append(Strings.Lookup("VersionInformation") + Environment.NewLine + Strings.Lookup("LicenseNotRegistered") + Environment.NewLine + Strings.Lookup("VersionInformation") + Environment.NewLine);
                }
                // VersionInformation lines split the text into sections. Licence, product,
                // component versions and support contact each sit between two of them.
                sb.Append(AppHelper.GetAppHelper().Description + Environment.NewLine + AppHelper.GetAppHelper().InformationalVersion + Environment.NewLine);
                sb.Append(Strings.Lookup("VersionInformation") + Environment.NewLine);
                sb.Append(Strings.Lookup("Medina_Version") + Assembly.GetAssembly(typeof(Medina.MedinaMessage)).GetName().Version.ToString() + Strings.Lookup("VersionSuffix") + Environment.NewLine);
                sb.Append(Strings.Lookup("PointConfiguration_Version") + Assembly.GetAssembly(typeof(PointCommon.PointConfiguration)).GetName().Version.ToString() + Strings.Lookup("VersionSuffix") + Environment.NewLine);
                sb.Append(Strings.Lookup("USBClass_Version") + Assembly.GetAssembly(typeof(USBClassLibrary.USBClass)).GetName().Version.ToString() + Strings.Lookup("VersionSuffix") + Environment.NewLine);
                sb.Append(Strings.Lookup("VersionInformation") + Environment.NewLine);
                sb.Append(Strings.Lookup("SupportContact") + Environment.NewLine);
                sb.Append(Strings.Lookup("VersionInformation") + Environment.NewLine);
                sb.Append("Medina Server v");
                return sb.ToString();

            }
        }

        /// <summary>
        /// Gets the product.
        /// </summary>
        /// <returns>
        /// The product.
        /// </returns>
        public String Product
        {
            get
            {
                return AppHelper.GetAppHelper().Product;
            }
        }

        /// <summary>
        /// Gets the copyright.
        /// </summary>
        /// <returns>
        /// The copyright.
        /// </returns>
        public String Copyright
        {
            get
            {
                return AppHelper.GetAppHelper().Copyright;
            }
        }

        /// <summary>
        /// Gets the company.
        /// </summary>
        /// <returns>
        /// The company.
        /// </returns>
        public String Company
        {
            get
            {
                return AppHelper.GetAppHelper().Company;
            }
        }

        /// <summary>
        /// The link text.
        /// </summary>
        /// <returns>
        /// The link text.
        /// </returns>
        public String LinkText
        {
            get
            {
                return AppHelper.GetAppHelper().LinkText;
            }
        }

        /// <summary>
        /// The link URI.
        /// </summary>
        /// <returns>
        /// The link URI.
        /// </returns>
        public String LinkUri
        {
            get
            {
                return AppHelper.GetAppHelper().LinkUri;
            }
        }
    }
}
