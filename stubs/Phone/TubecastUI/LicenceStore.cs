// Stand-in for the app store's billing and the licence server behind LicenceManager (a billing
// service is not rebuilt). It answers unpaid, so the app stays locked; only a test's own call to
// SetPaidForTest changes that, and no key, setting or date does.
using System;

namespace TubecastUI
{
    public static class LicenceStore
    {
        /// <summary>
        /// The values that the licence server hands: the trial's cast limit.
        /// </summary>
        public class ServerValues
        {
            public Int32 MaxCasts { get; set; }
        }

        public static Boolean IsPaid { get; private set; }

        public static readonly ServerValues Values = new ServerValues { MaxCasts = 3 };

        public static void SetPaidForTest(Boolean bIsPaid)
        {
            IsPaid = bIsPaid;
        }
    }
}
