// Stand-in for the platform runtime that loads this service (VALRELIO.Runtime.Core) and for its
// sign-in session (VALRELIO.Runtime.Common.Context). Not rebuilt: only what the service calls.
using System;

namespace VALRELIO.Runtime.Core
{
    public class RuntimeEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The runtime creates each listener and calls OnStart once at start-up.
    /// </summary>
    public abstract class AbstractRuntimeListener
    {
        public abstract void OnStart(RuntimeEventArgs e);
    }
}

namespace VALRELIO.Runtime.Common.Context
{
    public class SessionContext
    {
        public int LangID { get; set; }
    }

    public static class DataContextManager
    {
        /// <summary>
        /// The signed-in user's session; null for a guest. Sign-in is not part of this stand-in,
        /// so only a caller such as a test sets one.
        /// </summary>
        public static SessionContext SessionContext { get; set; }
    }
}
