/*
 * Shows every Unity log message, newest first, in an on-screen text area while the component is
 * enabled.
 */
using UnityEngine;

namespace DebugStuff
{
    public class ConsoleToGUI : MonoBehaviour
    {

        /// <summary>
        /// Being static, the accumulated log is shared by all instances and kept across disable and
        /// enable.
        /// </summary>
        static string myLog = "";
        string output;
        string stack;

        void OnEnable()
        {
            Application.logMessageReceived += Log;
        }

        void OnDisable()
        {
            Application.logMessageReceived -= Log;
        }
        public void Log(string logString, string stackTrace, LogType type)
        {
            output = logString;
            stack = stackTrace;
            myLog = output + "\n" + myLog;
            // New messages are prepended, so cutting back to the first 4000 characters drops the
            // oldest ones.
            if (myLog.Length > 5000)
            {
                myLog = myLog.Substring(0, 4000);
            }
        }

        void OnGUI()
        {
            myLog = GUI.TextArea(new Rect(10, 10, Screen.width - 10, Screen.height - 10), myLog);
        }
    }
}
