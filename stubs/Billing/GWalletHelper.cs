// Stands in for the payment wallet plugin's helper (GWalletHelper). There is no wallet: setting
// one up or tearing it down does nothing.
public static class GWalletHelper
{
	public static void Init(UnityEngine.GameObject messageTarget, bool enable, string userId)
	{
	}

	public static void DestroyGWallet(bool force)
	{
	}
}
