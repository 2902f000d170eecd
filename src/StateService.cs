using UnityEngine;

public class StateService {
	public StateService() {}

	public static string Username {
		get {
			return string.Empty;
		}
	}

	/// <summary>
	/// Always false, whatever the requests report.
	/// </summary>
	public static bool IsSignedIn {
		get {
			return false;
		}
	}

	public static void clearCache() {
		AStateServiceRequest.clearCache();
	}
}
