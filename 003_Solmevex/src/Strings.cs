namespace Solmevex
{
    /// <summary>
    /// Texts of the program looked up by their key in Resources/Strings.resx.
    /// </summary>
    public static class Strings
    {
        public static string Lookup(string key)
        {
            return Solmevex.Resources.Strings.ResourceManager.GetString(key, Solmevex.Resources.Strings.Culture);
        }
    }
}
