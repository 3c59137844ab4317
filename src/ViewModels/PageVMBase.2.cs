/*
 * Gives page view models load and unload commands that call virtual hooks, empty by default, for
 * derived pages to override.
 */
using TS.MvvmLight;
using TS.MvvmLight.Command;
using AlnoTra.Models;

namespace AlnoTra.ViewModels
{
    public class PageVMBase : VMBase
    {
        public DelegateCommand ExecutePageLoaded
        {
            get
            {
                // Each read builds a new command around the same hook.
                return new DelegateCommand(OnPageLoaded);
            }
        }

        public DelegateCommand ExecutePageUnLoaded
        {
            get
            {
                return new DelegateCommand(OnPageUnLoaded);
            }
        }

        protected virtual void OnPageLoaded()
        {
        }

        protected virtual void OnPageUnLoaded()
        {
        }

    }
}
