namespace PointCommon
{
    /// <summary>
    /// These members rely on implicit numbering: FTP is 0 and FTPS is 1.
    /// </summary>
    public enum FtpProtocolType
    {
        FTP,
        FTPS,

        // Other names the callers use for the members above.
        Active = FTP
    }
}
