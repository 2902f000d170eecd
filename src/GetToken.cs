/*
 * Fetches a session token. On success it records the reply's username in StateService. Only a
 * non-empty username passes the reply on to the success listener; otherwise the not-signed-in
 * listener fires.
 */
using DeepThought;

public class GetToken : AStateServiceRequest {
	#region constructor
	public static bool UseTestUser = false;

	public GetToken(LUFConfig _config) {
		create(_config, "gettoken", null, string.Empty);
		UnityEngine.Debug.LogWarning("gettoken "+_config.getName()+" "+_config.url+" "+_config.iv_ID);
	}
	#endregion

	#region execute
	public override void execute() {
		UnityEngine.Debug.Log("GetToken");
		// Starts the request straight away. The base execute would not ask for a token here
		// either.
		request.startRequest(Config.encryption);
	}
	#endregion

	#region response
	protected override void ResponseSuccess(Neuron eData) {
		data = eData.getChild("token", true).Text;

		//if the username is empty then the user is not logged in

		string username = eData.getChild("username", true).Text;
		StateService.Username = username;

		UnityEngine.Debug.LogWarning("token username ["+username+"]");

		// An empty username means no user is signed in, so success listeners are not told.
		if(username.Length == 0) {
			fireUserNotLoggedIn(eData);
		} else {
			base.ResponseSuccess(eData); //pass back up the line
		}
	}
	#endregion
}
