// Stand-in for the maker's MvvmLight fork (TS.MvvmLight): the view-model base with its shared container.
using System;
using System.Windows;

namespace TS.MvvmLight
{
    public abstract class ViewModelBase : BindBase
    {
        public static IocContainer IocContainer => IocContainer.Default;

        /// <summary>Runs the action on the UI thread and waits for it.</summary>
        protected void SynchronizeInvoke(Action action)
        {
            if (Application.Current == null || Application.Current.Dispatcher.CheckAccess())
                action();
            else
                Application.Current.Dispatcher.Invoke(action);
        }
    }

    /// <summary>The shared container, as the views' locator reaches it.</summary>
    public static class ServiceLocator
    {
        public static IocContainer Instance => IocContainer.Default;
    }
}
