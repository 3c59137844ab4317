/*
 * Raises a static event, with true from ShowDray and false from CloseDray, to any subscribers.
 */
using System;

namespace AlnoTra.Helpers
{
    public class ShowDrayBgHelper
    {
        public static event Action<bool> ShowBgEvent;
        public static void ShowDray()
        {
            ShowBgEvent?.Invoke(true);
        }

        public static void CloseDray()
        {
            ShowBgEvent?.Invoke(false);
        }
    }
}
