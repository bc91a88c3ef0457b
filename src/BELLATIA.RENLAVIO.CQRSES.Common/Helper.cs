using System;

namespace BELLATIA.RENLAVIO.CQRSES.Common
{
    public static class Helper
    {
        /// <summary>
        /// Drawn from one shared generator, so calls in a row give different Ids. Range is 100000 to
        /// int.MaxValue - 1, above the sample Ids.
        /// </summary>
        public static int GetRewardId() => Random.Shared.Next(100000, int.MaxValue);
    }
}
