namespace AlnoTra.Enum
{
    /// <summary>
    /// Kind of a message on the registration channel between the toolkit and its products.
    /// </summary>
    public enum OperationType
    {
        None,
        RegisterInfoChange,
        iAnyGoRegisterInfoChange
    }
}
