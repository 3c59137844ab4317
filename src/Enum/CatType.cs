namespace AlnoTra.Enum
{
    /// <summary>
    /// Category group of the all-tools page.
    /// </summary>
    public enum CatType
    {
        Data_Recovery,
        Data_Transfer_Management,
        Phone_Unlock,
        System_Repair,
        Other_Tools
    }
}
