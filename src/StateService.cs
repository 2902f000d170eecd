using UnityEngine;

public class StateService {
	public StateService() {}

	private static string _username = string.Empty;

	/// <summary>
	/// The username of the last token reply; GetToken records it.
	/// </summary>
	public static string Username {
		get {
			return _username;
		}
		internal set {
			_username = value;
		}
	}

	/// <summary>
	/// True when the last token reply named a user.
	/// </summary>
	public static bool IsSignedIn {
		get {
			return _username.Length > 0;
		}
	}

	public static void clearCache() {
		AStateServiceRequest.clearCache();
	}
}
