namespace AlnoTra.Enum
{
    /// <summary>
    /// Pages and windows known to the navigation service; a page used under two names is one
    /// member with an alias.
    /// </summary>
    public enum PageToken
    {
        Recommend,
        Home = Recommend,
        Launch,
        ToolBoxs,
        AllToolBoxs,
        AllToolBox = AllToolBoxs,
        AIToolBoxs,
        AIToolBox = AIToolBoxs,
        Update,
        About,
        AccountCenter
    }
}
