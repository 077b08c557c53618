/*
 * Holds one static, shared map from string names to integer values.
 */
using System.Collections.Generic;
using TableHandle;

namespace libdb
{
    internal class SharedState {
        /// <summary>
        /// Has no initializer, so it stays null until something assigns it.
        /// </summary>
        internal static Dictionary<string, int> NameIndex;
    }
}
