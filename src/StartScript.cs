using UnityEngine;

/// <summary>
/// The flags that the menus set for the start scene's ads. The ads themselves are not part of
/// these scripts.
/// </summary>
public class StartScript : MonoBehaviour {
	public static string Language;
	public static bool InterstitialShowFlag;
	public static bool InterstitialReloadFlag;
	public static bool BannerViewReloadFlag;
}
