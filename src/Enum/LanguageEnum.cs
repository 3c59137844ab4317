namespace AlnoTra.Enum
{
    /// <summary>
    /// Languages by name, as the product names are keyed for the reports.
    /// </summary>
    public enum LanguageEnum
    {
        English
    }
}
