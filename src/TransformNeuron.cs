/*
 * Drives a scene object's local position from child vector neurons. The node text names a
 * GameObject, which is found lazily with GameObject.Find. On initialise or any change, a position
 * child sets the local position directly. Without one, an offset child is added to the position
 * the object had when first found.
 */
using System;
using DeepThought;
using UnityEngine;

/// <summary>
/// Transform Neuron
/// Looks in the current scene for an object with a name corresponding to the node's value
/// &lt; TransformNeuron name="Node1_TEST" value="A" /&gt;
/// </summary>
public class TransformNeuron : NeuronEx
{
    private Transform   _transform;
    private VectorNeuron _position;
    private VectorNeuron _offset;
    /// <summary>
    /// Captured once, in FindTransform, so offsets never build up across refreshes.
    /// </summary>
    private Vector4     _initialPosition;

    public TransformNeuron(Neuron parent, CreationParameters parameters)
        : base(parent, parameters)
    {
        _position = tryGetChild("position") as VectorNeuron;
        _offset = tryGetChild("offset") as VectorNeuron;
    }

    /// <summary>
    /// Returns true only when this call found the object. It returns false when the transform is
    /// already cached, so it is only called while the transform is null.
    /// </summary>
    private bool FindTransform()
    {
        if(_transform == null)
        {
            var name = Text;
            var go = GameObject.Find(name);
            if(go != null)
            {
                _transform = go.transform;
                _initialPosition = _transform.localPosition;
                Debug.Log("Found transform! " + name);
                return true;
            }
            else
            {
                Debug.LogWarning("Could not find transform " + name);
            }
        }
        return false;
    }

    public override void onMessage(Neuron messageItem, Neuron resultItem)
    {
        base.onMessage(messageItem, resultItem);
        string name = messageItem.getName();
        switch (name)
        {
            case INITIALISE_STRING:
                // A null change path makes Refresh apply every part.
                Refresh(null);
                break;
        }
    }

    void Refresh(string changePath)
    {
        Debug.Log("Transform change!");
        if (_transform == null)
        {
            if(!FindTransform())
            {
                return;
            }
        }

        if (_position != null)
        {
            // A non-null change path applies only when it mentions "position".
            if(changePath == null || changePath.Contains("position"))
            {
                _transform.localPosition = _position.vector;
            }
        }
        else if (_offset != null)
        {
            if (changePath == null || changePath.Contains("offset"))
            {
                // For example, an initial (1,2,0) plus an offset of (0,1,0) gives (1,3,0). The w
                // part is dropped on assignment to localPosition.
                _transform.localPosition = _initialPosition + _offset.vector;
            }
        }
    }

    public override bool onChange(string changePath)
    {
        Refresh(changePath);
        return true;
    }
}
