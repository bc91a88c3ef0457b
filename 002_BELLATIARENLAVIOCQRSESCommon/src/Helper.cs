using System;

namespace BELLATIA.RENLAVIO.CQRSES.Common
{
    public static class Helper
    {
        /// <summary>
        /// Seeded by the current second, so calls within the same second return the same Id. Range
        /// is 100000 to int.MaxValue - 1, above the sample Ids.
        /// </summary>
        public static int GetRewardId() => new Random(DateTime.Now.Second).Next(100000, int.MaxValue);
    }
}
