/*
 * Static pass-through that sends a reply-to email, a message and a bug flag to the Appboy feedback
 * binding.
 */
using UnityEngine;

public class CustomAppboyFeedback : MonoBehaviour {

	public static void SubmitFeedback(string replyToEmail, string message, bool isReportingABug) {
		Appboy.AppboyBinding.SubmitFeedback(replyToEmail, message, isReportingABug);
	}

}
