/*
 * Static web-UI and spinner hooks; each method body is empty.
 */
using UnityEngine;

public class UnityIOS {
	public static void LaunchWebUI(string _url) {}

	public static void ShowSpinner() {}

	public static void HideSpinner() {}
	
}
