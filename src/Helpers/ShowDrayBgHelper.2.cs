/*
 * Raises ShowBgEvent with true to show and false to close; nothing happens when no handler is
 * attached.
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
