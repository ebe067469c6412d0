/*
 * Accepts a dotted address of exactly four parts. The first three must each parse as a byte. The
 * fourth parses as an int and is checked for 0 to 255. The split parts are kept in _bits between
 * the split and the checks.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;



namespace Solmevex
{
    public class IpAddressRule : ValidationRule
    {

        /// <summary>
        /// Overwritten by each Validate call that finds a dot.
        /// </summary>
        private string[] _bits;

        public IpAddressRule()
        {

        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int ipFinalByte;



            if (value.ToString().Length > 0)
                if (value.ToString().Contains("."))
                    _bits = value.ToString().Split('.');
                else
                {
                    return new ValidationResult(false, "Test expects a valid\r\nIP address (e.g.127.0.0.1)");
                }
            else
            {
                return new ValidationResult(false, "Test expects a valid\r\nIP address (e.g.127.0.0.1)");
            }

            // byte.TryParse limits each of the first three parts to 0 to 255. "10.0.0" splits into
            // three parts and fails here.
            if ((_bits.Length == 4) && _bits.Take(3).All(b => { byte part; return byte.TryParse(b, out part); }))
            {
                bool theSame;
                if (theSame = int.TryParse(_bits[3], out ipFinalByte))
                {
                    if ((theSame == true) && (ipFinalByte >= 0) && (ipFinalByte <= 255))
                    {
                        return new ValidationResult(true, null);
                    }
                    else
                    {
                        return new ValidationResult(false, "Test expects a valid\r\nIP address (e.g.127.0.0.1)");

                    }
                }
                else {
                    return new ValidationResult(false, "Test expects a valid\r\nIP address (e.g.127.0.0.1)");
                }


            }

            return new ValidationResult(false, "Test expects a valid\r\nIP address (e.g.127.0.0.1)");
        }
    }
}
