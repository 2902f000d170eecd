/*
 * Mirrors four numeric children, x, y, z and w, in a cached Vector4. Construction and every change
 * reread them. Property setters write to the children through setValue.
 */
using DeepThought;
using UnityEngine;

/// <summary>
/// Vector Neuron
/// Sets vectors
/// &lt; VectorNeuron name="Node1_TEST" value="A" /&gt;
/// </summary>
public class VectorNeuron : NeuronEx
{
    private Vector4 _vector;
    /// <summary>
    /// When false, onChange skips rereading, so the vector is not rebuilt halfway through a
    /// four-part write.
    /// </summary>
    private bool _refreshEnabled = true;

    public VectorNeuron(Neuron parent, CreationParameters parameters)
        : base(parent, parameters)
    {
        RefreshVectorValue();
    }

    public Vector4 vector
    {
        get { return _vector; }
        set { SetVectorValue(value); }
    }

    public float x
    {
        get { return _vector.x; }
        set { setValue("x", value); }
    }
    public float y
    {
        get { return _vector.y; }
        set { setValue("y", value); }
    }
    public float z
    {
        get { return _vector.z; }
        set { setValue("z", value); }
    }
    public float w
    {
        get { return _vector.w; }
        set { setValue("w", value); }
    }

    /// <summary>
    /// Turns off refreshing during the four child writes, then stores the whole vector once.
    /// </summary>
    void SetVectorValue(Vector4 value)
    {
        _refreshEnabled = false;
        x = value.x;
        y = value.y;
        z = value.z;
        w = value.w;
        _refreshEnabled = true;

        _vector = value;
    }

    void RefreshVectorValue()
    {
        Debug.Log("Refresh Vector!");
        // getNumber results are cast to float for the Vector4.
        _vector = new Vector4((float)getNumber("x"), (float)getNumber("y"), (float)getNumber("z"), (float)getNumber("w"));
    }

    public override bool onChange(string changePath)
    {
        if (_refreshEnabled)
        {
            RefreshVectorValue();
        }
        return false;
    }
}
