using AlnoTra.Enum;
using AlnoTra.Helper;
using AlnoTra.Services;
using AlnoTra.Views;
using CommonRegister.Services;
using TS.MvvmLight;
using TS.Linq;

namespace AlnoTra.Models
{
    /// <summary>
    /// Entry type for the all-tools list; all its behaviour comes from BaseItem.
    /// </summary>
    public class AllToolBoxsItem : BaseItem
    {

    }
}
