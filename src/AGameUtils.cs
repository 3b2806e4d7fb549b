using UnityEngine;

/// <summary>
/// Links out of the game: its store page and a feedback mail.
/// </summary>
public static class AGameUtils {

	public static void rateUsLink(){
		Application.OpenURL ("market://details?id=" + Application.identifier);
	}

	public static void SendFeedbackMail(){
		Application.OpenURL ("mailto:?subject=" + System.Uri.EscapeDataString ("Feedback on " + Application.identifier));
	}
}
