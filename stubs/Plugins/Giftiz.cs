// Stands in for the Giftiz plugin (rewards for missions): its button stays invisible; calls are printed.
using UnityEngine;

public static class GiftizBinding
{
	public enum GiftizButtonState { Invisible, Naked, Badge, Warning }

	public static GiftizButtonState giftizButtonState
	{
		get { return GiftizButtonState.Invisible; }
	}

	public static void buttonClicked()
	{
		Engine.Print("giftiz: button clicked");
	}

	public static void missionComplete()
	{
		Engine.Print("giftiz: mission complete");
	}

	public static void inAppPurchase(float amount)
	{
		Engine.Print("giftiz: in-app purchase " + amount.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}
}
