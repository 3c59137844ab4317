namespace AlnoTra.Manager
{
    /// <summary>
    /// Where in the account centre a report comes from: the page and its buttons.
    /// </summary>
    public enum GActionSub
    {
        /// <summary>The account centre.</summary>
        LAC,
        /// <summary>Its change-account button.</summary>
        LAC_BT_AG,
        /// <summary>Its buy-again button.</summary>
        LAC_BT_B,
        /// <summary>The main page.</summary>
        MP,
        /// <summary>Its button that opens the account centre.</summary>
        MP_BT_LAC
    }
}
