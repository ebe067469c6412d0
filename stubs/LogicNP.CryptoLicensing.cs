// Stand-in for LogicNP.CryptoLicensing, the licence service, which NuGet does not serve here. It
// always refuses: Status is never Valid, whatever validation key or licence code is given, and
// no licence has usage days left. Only the members the program calls.
using System;

namespace LogicNP.CryptoLicensing
{
    public enum LicenseStatus
    {
        NotValid,
        Valid,
        Trial
    }

    public class CryptoLicense : IDisposable
    {
        public CryptoLicense(string validationKey)
        {
        }

        /// <summary>
        /// The licence code to check. Setting it changes nothing: the stand-in refuses every code.
        /// </summary>
        public string LicenseCode { get; set; }

        public LicenseStatus Status
        {
            get { return LicenseStatus.NotValid; }
        }

        public int RemainingUsageDays
        {
            get { return 0; }
        }

        /// <summary>
        /// The code that identifies this machine in a licence request: its name.
        /// </summary>
        public string GetLocalMachineCodeAsString()
        {
            return Environment.MachineName;
        }

        public void Dispose()
        {
        }
    }
}
