// Stand-in for the billing plug-in, written from what src/ calls. No store is here: nothing is
// ever bought.
using System;

public static class AndroidPurchases {
	public static void Load () {
		Console.WriteLine ("billing loaded");
	}

	public static void PurchaseItem (string item) {
		Console.WriteLine ("billing: " + item + " not bought");
	}

	public static void StopInAppBilling () {
		Console.WriteLine ("billing stopped");
	}
}
