using System;

namespace TubecastUI
{
    /// <summary>
    /// The app's purchase check: it is unlocked only when the store reports it paid; the trial's
    /// limits come from the values that the licence store hands.
    /// </summary>
    public static class LicenceManager
    {
        public static Boolean IsAppUnlocked
        {
            get { return LicenceStore.IsPaid; }
        }

        public class CServerValues
        {
            public static readonly CServerValues Instance = new CServerValues();

            public LicenceStore.ServerValues Values
            {
                get { return LicenceStore.Values; }
            }
        }
    }
}
