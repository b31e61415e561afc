// Stand-in for the ad plug-in's AdScript: the ad service is not rebuilt; only the game's version
// string, which the support mails carry, is kept.
using UnityEngine;

public class AdScript : MonoBehaviour
{
	public static string version = "1.0";
}
