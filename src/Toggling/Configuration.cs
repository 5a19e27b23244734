/*
 * Reads an AppContext switch named after T; an unset switch counts as disabled.
 */
using System;

namespace Toggling
{
    public static class Configuration
    {
        public static bool IsEnabled<T>()
        {
            return AppContext.TryGetSwitch(typeof(T).Name, out var isEnabled) && isEnabled;
        }
    }
}
