namespace AlnoTra.Enum
{
    /// <summary>
    /// Licence state of a product for the signed-in account.
    /// </summary>
    public enum ActivatedState
    {
        Inactivated,
        Activated,
        Actived = Activated,
        Expired
    }
}
