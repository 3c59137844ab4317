// Stand-in for the maker's MvvmLight fork (TS.MvvmLight): the view-model base with its shared container.
namespace TS.MvvmLight
{
    public abstract class ViewModelBase : BindBase
    {
        public static IocContainer IocContainer => IocContainer.Default;
    }
}
