namespace AlnoTra.Helper
{
    /// <summary>
    /// Stand-in for the obfuscator's hidden-string lookup: it decodes nothing and returns a
    /// placeholder made from the id.
    /// </summary>
    public static class DebugMode
    {
        public static string d(string id)
        {
            return "[" + id + "]";
        }
    }
}
