/*
 * A StatNeuron whose value is kept in an EncryptedNeuronHandler built from the node's text. The
 * constructor picks the setter overload from the _type text: bool, number or text. Each getter
 * reads back through the handler. CSV and date-time values only log an error and store nothing.
 */
using System;
using DeepThought;
using UnityEngine;
using GlobalDefines.Loading;

/// <summary>
/// Stat Neuron
/// Converts the stat neuron into the specified value
/// </summary>
public class EncryptedStatNeuron : StatNeuron
{
    private EncryptedNeuronHandler _value;

    public EncryptedStatNeuron(Neuron parent, CreationParameters parameters)
        : base(parent, parameters)
    {
    	// Starts from the raw text. The switch below then rewrites it in the typed form.
    	_value = new EncryptedNeuronHandler(Text);

        switch (_type.Text)
        {
            case "bool":
                SetValue(Value.Bool);
                break;
            case "number":
                // Number stats are stored as floats, so GetSafeInt reads the float and drops its fraction.
                SetValue(Value.Float);
                break;
            case "text":
                SetValue(Value.String);
                break;
            default:
                // For an unknown type the handler keeps the raw text unchanged.
                Debug.LogError("Unsupported type for Encrypted Stat Neuron: " + _type.Text);                
                break;
        }
	}

    protected override void SetValue(float value)
    {
        _value.safeFloat = value;
    }

    protected override void SetValue(int value)
    {
        _value.safeInt = value;
    }

    protected override void SetValue(bool value)
    {
        _value.safeBool = value;
    }

    protected override void SetValue(string value)
    {
        _value.safeString = value;
    }

    public override float GetSafeFloat()
    {
        return _value.safeFloat;
    }

    public override int GetSafeInt()
    {
        // The cast truncates toward zero, so a stored 3.7 gives 3 and -3.7 gives -3.
        return (int)_value.safeFloat;
    }

    public override bool GetSafeBool()
    {
        return _value.safeBool;
    }

    public override string GetSafeString()
    {
        return _value.safeString;
    }

    /// <summary>
    /// Logs only. The handler keeps its previous value.
    /// </summary>
    protected override void SetCSVValue(Neuron node)
    {
        Debug.LogError("CSV Value Encryption Not Implemented");
    }

    protected override void SetDateTimeValue(DateTime value)
    {
        Debug.LogError("DataTime Value Encryption Not Implemented");
    }
}
