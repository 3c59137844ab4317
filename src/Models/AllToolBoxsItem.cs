/*
 * Adds nothing to BaseItem, so it shares that class's per-Pid state and download info.
 */
using AlnoTra.Enum;
using AlnoTra.Helper;
using TS.MvvmLight;

namespace AlnoTra.Models
{
    public class AllToolBoxsItem : BaseItem
    {

    }
}
