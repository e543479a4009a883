using System;

namespace Lorlaro.Netframe.Utility
{
    public static class UniqueNumber
    {
        /// <summary>
        /// A new unique id string (32 hex digits).
        /// </summary>
        public static string UniqueGuidNumber()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
