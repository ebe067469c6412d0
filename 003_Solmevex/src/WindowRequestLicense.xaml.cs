/*
 * Collects a customer's name, company, email address and purchase order number through data
 * binding and sends them as a license request email, together with the machine code given to the
 * constructor. The constructor binds a routed command to the window. The command can run only
 * while a validation check on the window passes. When run, it refuses if the supplied license
 * already has Valid status or if the last request stored in user settings is too recent. Otherwise
 * it calls SendEmail, which tries SMTP on port 587, retries on port 25 after an SmtpException, and
 * can then open the user's mail program with a mailto link. When SendEmail returns true, the
 * request time is saved and DialogResult is set to true.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Reflection;
using log4net;
using PointCommon;
using LogicNP.CryptoLicensing;
using System.Net.Mail;
using System.Net;
using Solmevex.Properties;

namespace Solmevex
{
    /// <summary>
    /// Interaction logic for WindowRequestLicense.xaml
    /// </summary>
    public partial class WindowRequestLicense : Window
    {
        /// <summary>
        /// License whose Status decides whether a request is refused; only its Status is read here.
        /// </summary>
        private CryptoLicense _CryptoLicense;
        /// <summary>
        /// Machine code placed in both the email body and the mailto link, tying the request to
        /// this machine.
        /// </summary>
        private string _UniqueMachineCode;
        private string _customerName;
        private string _company;
        private string _eMail;
        private string _purchaseOrderNo;
        /// <summary>
        /// Logger named after this class, shared by all instances.
        /// </summary>
        private static new readonly ILog log = LogManager.
                    GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Shared by all instances; each window adds its own CommandBinding in the constructor, so
        /// the handlers act on that window's fields.
        /// </summary>
        public static RoutedCommand RequestLicenseCommand = new RoutedCommand();

        public WindowRequestLicense(
                string UniqueMachineCode,
                CryptoLicense license)
        {
            this.InitializeComponent();
            // Lets the window's bindings read and write the four properties below.
            this.DataContext = this;
            _CryptoLicense = license;
            _UniqueMachineCode = UniqueMachineCode;
            // Fields start empty, so a box the user never edits contributes an empty string to the
            // email body.
            _customerName = "";
            _company = "";
            _eMail = "";
            _purchaseOrderNo = "";
            CommandBinding cb = new CommandBinding(RequestLicenseCommand,
                ExecutedRequestLicenseCommand,
                CanExecuteRequestButtonNoValidationErrors);
            // Without this binding the command has no handlers in this window and cannot run.
            this.CommandBindings.Add(cb);
            textBoxName.Focus();
        }

        #region resource properties

        /// <summary>
        /// Setters store only changed values and raise no change notification, so these properties
        /// carry input from the view into the window, not back to it.
        /// </summary>
        public string CustomerName
        {
            get { return _customerName; }
            set
            {
                if (value != _customerName)
                {
                    _customerName = value;
                }
            }
        }

        public string Company
        {
            get { return _company; }
            set
            {
                if (value != _company)
                {
                    _company = value;
                }
            }
        }

        public string EmailAddress
        {
            get { return _eMail; }
            set
            {
                if (value != _eMail)
                {
                    _eMail = value;
                }
            }
        }

        public string PurchaseOrderNumber
        {
            get { return _purchaseOrderNo; }
            set
            {
                if (value != _purchaseOrderNo)
                {
                    _purchaseOrderNo = value;
                }
            }
        }


        #endregion resource properties

        #region Commands

        /// <summary>
        /// Runs two refusal checks in order, then sends the request; only a true result from
        /// SendEmail records the time and accepts the dialog.
        /// </summary>
        private void ExecutedRequestLicenseCommand(object sender, ExecutedRoutedEventArgs e)
        {
            MessageBoxResult result;
            // A license that is already valid needs no request; the box offers only OK, so the
            // handler returns before sending.
            if (_CryptoLicense.Status == LicenseStatus.Valid)
            {
                result = MessageBox.Show(Solmevex.Resources.Strings.UnregisteredTrialExpiredMessage,
                                        AppHelper.GetAppHelper().Product + Solmevex.Resources.Strings.UnregisteredTrialExpiredTitle,
                                        MessageBoxButton.OK,
                                        MessageBoxImage.Warning);
                switch (result)
                {
                    case MessageBoxResult.None:
                    case MessageBoxResult.OK:
                    case MessageBoxResult.No:
                        return;
                    case MessageBoxResult.Yes:
                        log.Info(Solmevex.Resources.Strings.ErrMsg102);
                        break;
                }
            }
            else if ((DateTime.Now - Settings.Default.LicenseRequested).TotalDays < Common.LICENSE_REQUEST_INTERVAL_DAYS)
            {
                // The request time saved after a successful send limits how often requests go out.
                // For example, if the interval were 7 days and the last request was 3 days ago, 3
                // < 7, so the user sees this warning and the handler returns after OK.
                result = MessageBox.Show(Solmevex.Resources.Strings.RequestLicenseTooSoonMessage,
                    AppHelper.GetAppHelper().Product + Solmevex.Resources.Strings.UnregisteredTrialExpiredTitle,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                switch (result)
                {
                    case MessageBoxResult.None:
                    case MessageBoxResult.OK:
                    case MessageBoxResult.No:
                        return;
                    case MessageBoxResult.Yes:
                        log.Info(Solmevex.Resources.Strings.ErrMsg140);
                        break;
                }
            }
            // A false result, such as the user declining the mailto fallback, leaves the saved
            // request time unchanged.
            if (SendEmail())
            {
                result = MessageBox.Show(
                    Solmevex.Resources.Strings.RequestLicenseSentMessage,
                    AppHelper.GetAppHelper().Product + Solmevex.Resources.Strings.RequestLicenseSentTitle,
                    MessageBoxButton.OK,
                    MessageBoxImage.Information);
                log.Debug(Solmevex.Resources.Strings.LicenseRequestSent);
                Settings.Default.LicenseRequested = DateTime.Now;
                // Persists the time stamp, so the interval check also holds in later runs.
                Settings.Default.Save();
                // On a window shown with ShowDialog, setting this closes it and returns true to
                // the caller.
                DialogResult = true;
            }
        }

        /// <summary>
        /// Builds a plain-text request and sends it, falling back from port 587 to port 25 and then
        /// to a mailto link; returns true unless the user declines the fallback.
        /// </summary>
        private bool SendEmail()
        {
            MailMessage mail = new MailMessage();
            mail.To.Add(new MailAddress("sales@vendor.example"));
            // The sender is the sales address with the customer's name as its display name; the
            // customer's own address appears only in the body.
            mail.From = new MailAddress("sales@vendor.example",
                CustomerName);
            mail.Subject = Solmevex.Resources.Strings.RequestEMailSubject;
            // The body is an intro, one label and value line per field, the machine code, then a
            // closing, separated by blank lines.
            mail.Body = Solmevex.Resources.Strings.RequestEMailIntro + Environment.NewLine +
                Environment.NewLine + Solmevex.Resources.Strings.Name +
                CustomerName + Environment.NewLine +
                Solmevex.Resources.Strings.Company +
                Company + Environment.NewLine +
                Solmevex.Resources.Strings.EmailAddress +
                EmailAddress + Environment.NewLine +
                Solmevex.Resources.Strings.PurchaseOrderNo +
                PurchaseOrderNumber + Environment.NewLine +
                Environment.NewLine +
                Solmevex.Resources.Strings.RequestEMailBody +
                _UniqueMachineCode + Environment.NewLine +
                Environment.NewLine +
                Solmevex.Resources.Strings.RequestEMailClosing;
            mail.IsBodyHtml = false;

            SmtpClient smtp = new SmtpClient();
            smtp.UseDefaultCredentials = false;
            smtp.Credentials = new NetworkCredential("sales@vendor.example",
                "<SMTP_PASSWORD>");
            smtp.Port = 587;
            smtp.Host = "smtp.gmail.com";
            smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
            smtp.EnableSsl = true;
            // Send blocks the UI thread, so a wait cursor shows during the attempt.
            Cursor = Cursors.Wait;
            try
            {
                smtp.Send(mail);
            }
            catch (Exception eMail)
            {
                // Only SMTP errors get a retry; any other exception goes to the else branch.
                if (eMail is SmtpException)
                {
                    // The retry reuses the same message, credentials and host, changing only the
                    // port.
                    smtp.Port = 25;
                    try
                    {
                        smtp.Send(mail);
                    }
                    catch (Exception softEx)
                    {
                        log.Error(Solmevex.Resources.Strings.SmtpFailureMessageDetail + softEx.ToString());
                        MessageBoxResult result = MessageBox.Show(Solmevex.Resources.Strings.SmtpFailureMessage +
                            Environment.NewLine + Solmevex.Resources.Strings.RdrLaunchConfirmation,
                            AppHelper.GetAppHelper().Product + Solmevex.Resources.Strings.MessageBoxError,
                            MessageBoxButton.YesNo,
                            MessageBoxImage.Error);
                        // Yes opens the mail program; No returns false, so the caller neither
                        // saves a time stamp nor closes the dialog.
                        switch (result)
                        {
                            case MessageBoxResult.Yes:
                                Process p = new Process();
                                // Field values are percent-escaped, with null shown as empty; the
                                // subject, labels and machine code are inserted as they stand.
                                p.StartInfo.FileName = "mailto:sales@vendor.example?subject=Solmevex license request&body=name: " +
                                                       Uri.EscapeDataString(CustomerName ?? "") + "\ncompany:" + Uri.EscapeDataString(Company ?? "") +
                                                       "\nemail:" + Uri.EscapeDataString(EmailAddress ?? "") +
                                                       "\nPO #:" + Uri.EscapeDataString(PurchaseOrderNumber ?? "") + "\n" + _UniqueMachineCode + "\n";
                                p.StartInfo.UseShellExecute = true;
                                bool result2 = p.Start();
                                // Returns true once the mail program is launched, even though the
                                // user may not send the message.
                                return true;
                            case MessageBoxResult.None:
                            case MessageBoxResult.OK:
                            case MessageBoxResult.No:
                                return false;
                            default:
                                return true;
                        }
                    }
                    // Reached when the retry on port 25 succeeds.
                    return true;
                }
                else
                {
                    Cursor = Cursors.Arrow; //No wait cursor in case user needs to respond
                    // The chosen button is not read; both lead to a true return below.
                    MessageBoxResult result = MessageBox.Show(Solmevex.Resources.Strings.RequestEMailSendFailedMessage,
                        AppHelper.GetAppHelper().Product + Solmevex.Resources.Strings.MessageBoxError,
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Error);
                    log.Error(Solmevex.Resources.Strings.RequestEMailSendFailedInfo + eMail.ToString());
                    return true; //even though unable to send
                }
            }
            // Reached when the first send on port 587 succeeds.
            return true;
        }

        private void CanExecuteRequestButtonNoValidationErrors(object sender, CanExecuteRoutedEventArgs e)
        {
            // Sets CanExecute to whatever Validator.IsValid reports for this window; WPF queries
            // this again as input changes, so the request button turns on and off with it.
            if (Validator.IsValid(this))
                e.CanExecute = true;
            else
                e.CanExecute = false;
        }

        private void Website_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Opens the link with the shell's default handler, and marking the event handled stops
            // it from being routed further.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            e.Handled = true;
        }

        #endregion Commands

    }
}
