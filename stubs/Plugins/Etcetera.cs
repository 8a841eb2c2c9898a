// Stands in for the Etcetera Android plugin (native alerts, text prompts, progress dialog, review
// request): prints what the device would show; the host answers the open alert or prompt.
using System;
using UnityEngine;

public class EtceteraAndroidManager : PluginManager
{
	public static event Action<string> alertButtonClickedEvent;
	public static event Action<string> promptFinishedWithTextEvent;

	public static void AlertButtonClicked(string label) { if (alertButtonClickedEvent != null) alertButtonClickedEvent(label); }
	public static void PromptFinished(string text) { if (promptFinishedWithTextEvent != null) promptFinishedWithTextEvent(text); }
}

public static class EtceteraAndroid
{
	static string[] s_alertButtons;
	static bool s_promptOpen;
	static bool s_progressShown;

	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, string appName)
	{
		Engine.Print("review request: " + title + " / " + message + " (" + appName + ")");
	}

	public static void showProgressDialog(string title, string message)
	{
		s_progressShown = true;
		Engine.Print("progress: " + title + " / " + message);
	}

	public static void hideProgressDialog()
	{
		if (s_progressShown)
			Engine.Print("progress: hidden");
		s_progressShown = false;
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		s_alertButtons = new string[] { positiveButton, negativeButton };
		Engine.Print("alert: " + title + " / " + message + Buttons(positiveButton, negativeButton));
	}

	public static void showAlertPrompt(string title, string message, string promptHint, string promptText, string positiveButton, string negativeButton)
	{
		s_promptOpen = true;
		Engine.Print("prompt: " + title + " / " + message + " (" + promptText + ")" + Buttons(positiveButton, negativeButton));
	}

	static string Buttons(string positive, string negative)
	{
		return (positive.Length > 0 ? " [" + positive + "]" : "") + (negative.Length > 0 ? " [" + negative + "]" : "");
	}

	// Host: the person taps the button labelled LABEL on the open alert, which closes it.
	public static void answerAlert(string label)
	{
		if (s_alertButtons == null || label.Length == 0 || Array.IndexOf(s_alertButtons, label) < 0)
			return;
		s_alertButtons = null;
		EtceteraAndroidManager.AlertButtonClicked(label);
	}

	// Host: the person types TEXT into the open prompt and confirms it.
	public static void answerPrompt(string text)
	{
		if (!s_promptOpen)
			return;
		s_promptOpen = false;
		EtceteraAndroidManager.PromptFinished(text);
	}
}
