// Stand-in for the Appboy feedback service: each submission is kept in Submissions and logged.
using System.Collections.Generic;
using UnityEngine;

namespace Appboy
{
    public static class AppboyBinding
    {
        public static readonly List<(string Email, string Message, bool IsBug)> Submissions =
            new List<(string Email, string Message, bool IsBug)>();

        static AppboyBinding()
        {
            EngineHost.OnReset += Submissions.Clear;
        }

        /// <summary>
        /// Nothing is sent to the feedback service, unlike the real SDK.
        /// </summary>
        public static void SubmitFeedback(string replyToEmail, string message, bool isReportingABug)
        {
            Submissions.Add((replyToEmail, message, isReportingABug));
            Debug.Log("AppboyBinding SubmitFeedback " + replyToEmail + " bug:" + isReportingABug + " " + message);
        }
    }
}
