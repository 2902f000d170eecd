/*
 * Asks the service whether a user is logged in, starting the request without a token. Success goes
 * to the signed-in listener, not the success listener.
 */
using DeepThought;

public class IsUserSignedIn : AStateServiceRequest {
	#region constructor
	public IsUserSignedIn(LUFConfig _config) {
		create(_config, "isuserloggedin", null, string.Empty);
		UnityEngine.Debug.LogWarning("isuserloggedin "+_config.getName()+" "+_config.url+" "+_config.iv_ID);
	}
	#endregion

	#region execute
	public override void execute () {
		request.startRequest(Config.encryption);
	}
	#endregion

	#region response
	protected override void ResponseSuccess (Neuron eData) {
		fireUserIsLoggedIn(eData);
	}
	#endregion
}
