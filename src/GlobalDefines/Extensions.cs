using DeepThought;

namespace GlobalDefines.Loading
{
    public static class Extensions
    {
        /// <summary>A node of a registered type (else a plain Neuron) with a name and value, added under parent.</summary>
        public static Neuron CreateNode(string name, string type, Neuron parent, string value)
        {
            return NeuronFactoryStore.create(parent, new CreationParameters(type, name, value));
        }
    }
}
