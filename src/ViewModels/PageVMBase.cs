/*
 * Exposes page load and unload commands that call virtual hooks. The hooks do nothing here, so a
 * derived view model overrides them to react.
 */
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;
using AlnoTra.Enum;
using AlnoTra.Helper;
using AlnoTra.Models;
using CommonRegister.Helpers;
using TS.Common;
using TS.MvvmLight;
using TS.MvvmLight.Command;
using TS.MvvmLight.Views;

namespace AlnoTra.ViewModels
{
    public class PageVMBase : VMBase
    {
        /// <summary>
        /// Each read builds a new DelegateCommand rather than reusing one.
        /// </summary>
        public DelegateCommand ExecutePageLoaded => new DelegateCommand(OnPageLoaded);
        public DelegateCommand ExecutePageUnLoaded => new DelegateCommand(OnPageUnLoaded);


        protected virtual void OnPageLoaded()
        {
        }

        protected virtual void OnPageUnLoaded()
        {
        }

    }
}
