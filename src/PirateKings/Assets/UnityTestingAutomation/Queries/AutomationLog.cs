/*
 * Collects the text of every Unity log message from the moment an instance is created, one message
 * per line. GetLogs hands back the collected text and starts a new, empty buffer.
 */
using System.Text;
using UnityEngine;

namespace PirateKings.Assets.UnityTestingAutomation.Queries {
    public class AutomationLog {
        private StringBuilder _stringBuilder;
        
        public AutomationLog() {
            _stringBuilder = new StringBuilder();
            SubscribeTologMessageReceivedThreaded();
        }  

        private void MessageReceived(string condition, string stackTrace, LogType type)
        {
            // Only the message text is kept. The stack trace and log type are discarded.
            _stringBuilder.Append (condition);
            _stringBuilder.AppendLine ();
        }

        public string GetLogs()
        {
            var currentLogs = _stringBuilder.ToString ();
            // Swapping in a new builder is what makes each GetLogs call return only the messages
            // since the last call.
            _stringBuilder = new StringBuilder ();
            return currentLogs;
        }

        private void SubscribeTologMessageReceivedThreaded()
        {
            // Removing before adding keeps this instance from being subscribed twice. It does not
            // touch the subscriptions of other instances.
            Application.logMessageReceived -= MessageReceived;
            Application.logMessageReceived += MessageReceived;
        }
    }
}
