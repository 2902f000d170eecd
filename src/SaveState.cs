/*
 * Sends save data for a stage and difficulty. Once the server confirms, it stores the same string
 * in the shared cache, so a later GetState for that pair answers without a request.
 */
using DeepThought;
using System.Collections.Generic;

public class SaveState : AStateServiceRequest {
	#region private
	private string mainSaveDataString;
	#endregion

	#region constructor
	public SaveState(LUFConfig _config, string saveDataString, int stage, int difficulty) {
		mainSaveDataString = saveDataString;
		var header = new Dictionary<string, string>();
		header.Add("stage", stage.ToString());
		header.Add("difficulty", difficulty.ToString());
		create(_config, "savestate", header, saveDataString);
	}
	#endregion

	#region response
	protected override void ResponseSuccess(Neuron eData) {
		// Caches the string that was sent, not anything from the reply.
		cacheState(int.Parse(request.Header["stage"]), int.Parse(request.Header["difficulty"]), mainSaveDataString);
		base.ResponseSuccess(eData);
	}
	#endregion

	#region GARBAGE COLLECTION
	/// <summary>
	/// Clears the kept save string after dropping the request reference.
	/// </summary>
	protected override void destroyUnprogressedPart() {
		base.destroyUnprogressedPart();
		mainSaveDataString = string.Empty;
	}
	#endregion
}
