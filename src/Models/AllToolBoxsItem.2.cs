/*
 * Adds nothing to BaseItem, so it shares BaseItem's per-Pid state and download tracking.
 */
namespace AlnoTra.Models
{
    public class AllToolBoxsItem : BaseItem
    {
    }
}
