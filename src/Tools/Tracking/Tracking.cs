/*
 * Base contract for analytics providers: initialize with parameters, send named events with string
 * parameters, and shut down.
 */
using Tools.Utils;

namespace Tools.Tracking
{
    public abstract class Tracking
    {
        public abstract void initialize( Parameters p_args );
        public abstract void sendLog( string p_eventName, System.Collections.Generic.Dictionary<string,string> p_params );
        public abstract void shutdown();
    }
}
