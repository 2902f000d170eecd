/*
 * Reads the saved state string for a stage and difficulty. It answers from the shared cache when
 * that holds a non-empty entry, and otherwise runs the base token-then-request flow. A successful
 * server reply is cached for the next call.
 */
using DeepThought;
using System.Collections.Generic;


public class GetState : AStateServiceRequest {
	#region constructor
	public GetState(LUFConfig _config, int stage, int difficulty) {
		var header = new Dictionary<string, string>();
		header.Add("stage", stage.ToString());
		header.Add("difficulty", difficulty.ToString());
		create(_config, "getstate", header, string.Empty);
	}
	#endregion

	public override void execute() {
		UnityEngine.Debug.Log("GetState");
		//first check to see if we have our data cached
		string cached = retrieveCachedState(int.Parse(request.Header["stage"]), int.Parse(request.Header["difficulty"]));
		if(cached != null && cached != string.Empty) {
			data = cached;
			// Builds a reply holding a "data" child, so listeners see the same shape as a server
			// response.
			var eventData = new StateServiceEventData(null, string.Empty, "OK");
			eventData.responseIsDeepThoughtXML = true;
			eventData.addChild("data", cached);
			if(responseSuccessEvent != null) {
				responseSuccessEvent(eventData);
			}
		} else {
			base.execute();
		}
	}

	#region response
	protected override void ResponseSuccess(Neuron eData) {
		// getChild with true is expected to return a "data" node for the Text read.
		data = eData.getChild("data", true).Text;
		cacheState(int.Parse(request.Header["stage"]), int.Parse(request.Header["difficulty"]), data);
		base.ResponseSuccess(eData);
	}
	#endregion


	#region getters and setters
	public string GetStateString { get { return data; } }
	#endregion
}
