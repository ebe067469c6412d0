namespace Solmevex.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Solmevex.Resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The trial period of this unregistered copy has expired..
        /// </summary>
        internal static string UnregisteredTrialExpiredMessage {
            get {
                return ResourceManager.GetString("UnregisteredTrialExpiredMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to - Trial expired.
        /// </summary>
        internal static string UnregisteredTrialExpiredTitle {
            get {
                return ResourceManager.GetString("UnregisteredTrialExpiredTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licence request: error 102..
        /// </summary>
        internal static string ErrMsg102 {
            get {
                return ResourceManager.GetString("ErrMsg102", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licence request: error 140..
        /// </summary>
        internal static string ErrMsg140 {
            get {
                return ResourceManager.GetString("ErrMsg140", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A licence was requested recently. Please wait before requesting another one..
        /// </summary>
        internal static string RequestLicenseTooSoonMessage {
            get {
                return ResourceManager.GetString("RequestLicenseTooSoonMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The licence request was sent..
        /// </summary>
        internal static string RequestLicenseSentMessage {
            get {
                return ResourceManager.GetString("RequestLicenseSentMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to - Licence request sent.
        /// </summary>
        internal static string RequestLicenseSentTitle {
            get {
                return ResourceManager.GetString("RequestLicenseSentTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licence request sent..
        /// </summary>
        internal static string LicenseRequestSent {
            get {
                return ResourceManager.GetString("LicenseRequestSent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licence request.
        /// </summary>
        internal static string RequestEMailSubject {
            get {
                return ResourceManager.GetString("RequestEMailSubject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please send a licence for:.
        /// </summary>
        internal static string RequestEMailIntro {
            get {
                return ResourceManager.GetString("RequestEMailIntro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name:.
        /// </summary>
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Company:.
        /// </summary>
        internal static string Company {
            get {
                return ResourceManager.GetString("Company", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to E-mail address:.
        /// </summary>
        internal static string EmailAddress {
            get {
                return ResourceManager.GetString("EmailAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Purchase order no.:.
        /// </summary>
        internal static string PurchaseOrderNo {
            get {
                return ResourceManager.GetString("PurchaseOrderNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Machine code:.
        /// </summary>
        internal static string RequestEMailBody {
            get {
                return ResourceManager.GetString("RequestEMailBody", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thank you..
        /// </summary>
        internal static string RequestEMailClosing {
            get {
                return ResourceManager.GetString("RequestEMailClosing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The licence request could not be sent..
        /// </summary>
        internal static string SmtpFailureMessage {
            get {
                return ResourceManager.GetString("SmtpFailureMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sending the licence request failed:.
        /// </summary>
        internal static string SmtpFailureMessageDetail {
            get {
                return ResourceManager.GetString("SmtpFailureMessageDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open your e-mail program to send it instead?.
        /// </summary>
        internal static string RdrLaunchConfirmation {
            get {
                return ResourceManager.GetString("RdrLaunchConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to - Error.
        /// </summary>
        internal static string MessageBoxError {
            get {
                return ResourceManager.GetString("MessageBoxError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The licence request could not be sent by e-mail..
        /// </summary>
        internal static string RequestEMailSendFailedMessage {
            get {
                return ResourceManager.GetString("RequestEMailSendFailedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sending the licence request by e-mail failed:.
        /// </summary>
        internal static string RequestEMailSendFailedInfo {
            get {
                return ResourceManager.GetString("RequestEMailSendFailedInfo", resourceCulture);
            }
        }
    }
}
