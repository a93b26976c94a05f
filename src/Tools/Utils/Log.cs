using UnityEngine;

namespace Tools.Utils
{
    /// <summary>
    /// Log helper used by the tools (ads, tracking): forwards each message to the Unity console.
    /// </summary>
    public static class Log
    {
        public static void info(string p_message)
        {
            Debug.Log(p_message);
        }

        public static void warning(string p_message)
        {
            Debug.LogWarning(p_message);
        }

        public static void error(string p_message)
        {
            Debug.LogError(p_message);
        }
    }
}
