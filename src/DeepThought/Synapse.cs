using GlobalDefines.Loading;
using UnityEngine;

namespace DeepThought
{
    /// <summary>Sends a message named by its Text to the node at its "target" path, relative to itself.</summary>
    public class Synapse : Neuron
    {
        public Synapse(Neuron parent, CreationParameters parameters)
            : base(parent, parameters) { }

        public void Send()
        {
            Neuron target = tryGetNeuron(getChild("target").Text);
            if (target == null)
            {
                Debug.LogWarning("Synapse " + getPath() + " found no target");
                return;
            }
            target.onMessage(Extensions.CreateNode(Text, "message", null, string.Empty), null);
        }
    }
}
