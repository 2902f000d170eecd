/*
 * Runs one call to the state service and reports the outcome through listener events. create
 * builds a GameObject that survives scene loads and carries a StateServiceHTTPRequest, routes that
 * request's success and failure callbacks to the overridable handlers, and decides whether a token
 * is needed first. When one is, execute first runs a GetToken request; its success copies token
 * and username into this request's header and then starts it. Listeners must be set before
 * execute, because the not-signed-in listener is handed to the token request at that moment. A
 * static dictionary shared by every subclass caches save strings by stage and difficulty.
 */
using DeepThought;
using System;
using System.Collections.Generic;

public abstract class AStateServiceRequest {
	public string data;

	#region protected
	protected StateServiceHTTPRequest request;
	protected StateServiceEvent responseSuccessEvent;
	protected StateServiceEvent responseFailureEvent;
	protected StateServiceEvent userSignedInEvent;
	protected StateServiceEvent userNotSignedInEvent;

	/// <summary>
	/// Static, so GetState and SaveState read and write the same cache. It stays null until the
	/// first cacheState call.
	/// </summary>
	protected static Dictionary<string,string> stateDictionary;
	#endregion

	#region private
	private GetToken _tokenRequest;
	private LUFConfig _config;
	/// <summary>
	/// Starts true and is settled by CheckTokenRequirement during create.
	/// </summary>
	private bool _requiresToken = true;
	#endregion


	protected AStateServiceRequest() { }

	protected void create(LUFConfig config, string method, Dictionary<string,string> header, string dataString, Neuron methodConfig = null) {
		UnityEngine.Debug.Log("create request: config '"+config+"' method '"+method+"' dataString '"+dataString+"'");
		var go = new UnityEngine.GameObject();
		UnityEngine.Object.DontDestroyOnLoad(go);
		go.name = "AStateServiceRequest - "+method;
		request = go.AddComponent<StateServiceHTTPRequest>();
		request.method = method;
		request.Header = header;
		request.dataString = dataString;
		request.methodConfig = methodConfig;
		// Assigned after request exists, so the Config setter also passes the config on to the
		// request.
		Config = config;
        request.CallSuccess += ResponseSuccess;
        request.CallFailed += ResponseFailure;

		CheckTokenRequirement(method, methodConfig);
	}

	/// <summary>
	/// A GetToken never needs a token, so fetching a token cannot start another token fetch. With a
	/// call node, only a token child whose Boolean is false turns the requirement off. Without a
	/// call node, the requirement stays on.
	/// </summary>
	void CheckTokenRequirement(string method, Neuron methodConfig) {
		if(this is GetToken) {
			_requiresToken = false;
		} else {
			if(methodConfig != null) {
				var tokenSetting = methodConfig.tryGetChild("token");
				if(tokenSetting != null && tokenSetting.Boolean == false) {
					_requiresToken = false;
				} else {
					UnityEngine.Debug.LogWarning("Token setting not found for call node '"+methodConfig.getName()+"'");
				}
				UnityEngine.Debug.Log("Created request with call node : method="+method+", requiresToken="+_requiresToken);
			} else {
				_requiresToken = true;
			}
		}
	}

	public void setListeners(StateServiceEvent successEvent, StateServiceEvent failureEvent, StateServiceEvent signedInEvent, StateServiceEvent notSignedInEvent) {
		responseSuccessEvent 	= successEvent;
		responseFailureEvent 	= failureEvent;
		userSignedInEvent 		= signedInEvent;
		userNotSignedInEvent	= notSignedInEvent;
	}

	/// <summary>
	/// Subclasses that override this without calling base skip the token step.
	/// </summary>
	public virtual void execute () {
		UnityEngine.Debug.Log("executing...");
		//If we have _requireToken, then request a token first
		if(_requiresToken) {
			getToken();
		} else {
			request.startRequest(_config.encryption);
		}
	}

    protected virtual void ResponseSuccess(Neuron eData)
    {
		if (responseSuccessEvent != null) { responseSuccessEvent(eData); }
    }

    protected virtual void ResponseFailure(Neuron eData)
    {
		if (responseFailureEvent != null) { responseFailureEvent(eData); }
    }

	#region private methods
	private void getToken() {
		_tokenRequest = new GetToken(_config);
		_tokenRequest.responseSuccessEvent		+= tokenResponseSuccess;
		_tokenRequest.responseFailureEvent		+= tokenResponseFailure;
		// The delegate is combined at this moment, so changing userNotSignedInEvent after execute
		// does not reach the token request.
		_tokenRequest.userNotSignedInEvent		+= userNotSignedInEvent;
		_tokenRequest.execute();
	}

    /// <summary>
    /// Writes into request.Header, so the header given to create must not be null. GetToken passes
    /// null but never needs a token, and IsUserSignedIn overrides execute.
    /// </summary>
    protected void tokenResponseSuccess(Neuron eData)
    {
        //Grab the token and use it in the request.
    	request.Header["token"] = eData.getChild("token", true).Text;
    	request.Header["username"] = eData.getChild("username", true).Text;
        request.startRequest(_config.encryption);
    }

    protected void tokenResponseFailure(Neuron eData)
    {
        UnityEngine.Debug.LogError("token failure...");

        //bubble the error up and off
        ResponseFailure(eData);
    }

    protected void fireUserIsLoggedIn(Neuron eData)
    {
		if (userSignedInEvent!= null) { userSignedInEvent(eData); }
    }

    protected void fireUserNotLoggedIn(Neuron eData)
    {
    	UnityEngine.Debug.LogWarning("User not signed in!");
		if (userNotSignedInEvent != null) { userNotSignedInEvent(eData); }
    }
	#endregion

	#region getters and setters
    /// <summary>
    /// Reads the header dictionary, so it throws until a token reply has set the "token" entry.
    /// </summary>
    public string Token { get { return request.Header["token"]; } }

	/// <summary>
	/// Creates the dictionary on first use and overwrites any earlier entry for the same pair. For
	/// stage 3 and difficulty 2 the key is "S3D2".
	/// </summary>
	protected static void cacheState(int stage, int difficulty, string saveData) {
		if(stateDictionary == null) {
			stateDictionary = new Dictionary<string, string>();
		}
		string key = getStateKey(stage, difficulty);

		if(stateDictionary.ContainsKey(key)) {
			stateDictionary[key] = saveData;
		} else {
			stateDictionary.Add(key, saveData);
		}
	}

	/// <summary>
	/// Returns null when nothing was ever cached or the pair has no entry.
	/// </summary>
	protected static string retrieveCachedState(int stage, int difficulty) {
		if(stateDictionary == null) {
			return null;
		}
		string key = getStateKey(stage, difficulty);

		if(stateDictionary.ContainsKey(key)) {
			return stateDictionary[key];
		} else {
			return null;
		}
	}

	private static string getStateKey(int stage, int difficulty) {
		return "S"+stage+"D"+difficulty;
	}

	/// <summary>
	/// Swaps in an empty dictionary, so later lookups miss until something is cached again.
	/// </summary>
	public static void clearCache() {
		stateDictionary = new Dictionary<string, string>();
	}
	#endregion

	#region GARBAGE COLLECTION
	protected virtual void destroyUnprogressedPart() {
		clean();
	}
	protected virtual void destroyProgressedPart() {
		data = string.Empty;
	}
	/// <summary>
	/// Only drops the reference. The GameObject made in create is not destroyed here.
	/// </summary>
	protected void clean() {
		request = null;
	}
	#endregion

	/// <summary>
	/// Setting the config also updates the current request, so the two stay in step.
	/// </summary>
	public LUFConfig Config {
		get { return _config; }
		set {
			_config = value;
			if(request != null) {
				request.config = _config;
			}
		}
	}
}
