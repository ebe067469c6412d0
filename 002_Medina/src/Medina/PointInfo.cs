/*
 * Holds one point's name, nature, short description, optional long description and a firmware
 * number for each of three hardware variants. DescriptionLong falls back to the short text when no
 * long text was given.
 */
namespace Medina
{
    public class PointInfo
    {
        public string Name;
        string _descLongInflate;
        public string DescriptionShort;

        public int SupportedFirmwareOrangeAndBlue3G;
        public int SupportedFirmwareGreen3G;
        public int SupportedFirmwareOrangeIoT;
        public PointNature Nature;

        public PointInfo(string name, int supportedOrangeAndBlue3G, int supportedGreen3G, int supportedOrangeIoT, PointNature nature, 
            string descriptionShort, string descriptionLong = "")
        {
            Name = name;
            DescriptionShort = descriptionShort;
            _descLongInflate = descriptionLong;
            SupportedFirmwareOrangeAndBlue3G = supportedOrangeAndBlue3G;
            SupportedFirmwareGreen3G = supportedGreen3G;
            SupportedFirmwareOrangeIoT = supportedOrangeIoT;
            Nature = nature;
        }

        public string DescriptionLong
        {
            get
            {
                // The constructor defaults the long text to "", which counts as none given. A null
                // long text is not equal to "", so it is returned as null.
                if (_descLongInflate != "")
                    return _descLongInflate;

                return DescriptionShort;
            }
        }
    }
}
