/*
 * Wraps an EncryptedNeuron and reads or writes its data string as a bool, int, float or string.
 * Getters parse with TryParse, so data that does not parse yields false, 0 or 0f rather than
 * throwing. Setters store the value's ToString.
 */
using UnityEngine;
using DeepThought;

public class EncryptedNeuronHandler {
	private EncryptedNeuron _encryptedNeuron;

    public EncryptedNeuronHandler(string value) {
    	// The value is escaped, so any text makes valid markup.
    	_encryptedNeuron = Neuron.generate("<EncryptedNeuron name=\"AES\" data=\""+System.Security.SecurityElement.Escape(value)+"\"/>", null) as EncryptedNeuron;
    }

    public EncryptedNeuronHandler(EncryptedNeuron encryptedNeuron) {
    	_encryptedNeuron = encryptedNeuron;
    }

    public bool safeBool { get { return getBool(); } set { setBool(value); } }
    public int safeInt { get { return getInt(); } set { setInt(value); } }
    public float safeFloat { get { return getFloat(); } set { setFloat(value); } }
    public string safeString { get { return getString(); } set { setString(value); } }

    /// <summary>
    /// If "True" or "False" is not there, TryParse leaves the default false.
    /// </summary>
    public bool getBool() { bool value = false; bool.TryParse(_encryptedNeuron.getData(), out value); return value; }
    public int getInt() { int value = 0; int.TryParse(_encryptedNeuron.getData(), out value); return value; }
    /// <summary>
    /// Parsing and the ToString in setFloat both use the current culture, so a value written under
    /// one culture may read back as 0f under another.
    /// </summary>
    public float getFloat() { float value = 0f; float.TryParse(_encryptedNeuron.getData(), out value); return value; }
    public string getString() { return _encryptedNeuron.getData(); }

    public void setBool(bool newValue) { _encryptedNeuron.setData(newValue.ToString()); }
    public void setInt(int newValue) { _encryptedNeuron.setData(newValue.ToString()); }
    public void setFloat(float newValue) { _encryptedNeuron.setData(newValue.ToString()); }
    public void setString(string newValue) { _encryptedNeuron.setData(newValue); }
}
