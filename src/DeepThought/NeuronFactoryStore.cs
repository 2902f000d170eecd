/*
 * Maps markup tags to node classes and builds nodes through them: create looks up the element's
 * tag and falls back to a plain Neuron, and add replaces any earlier class for that tag.
 */
using System;
using System.Collections.Generic;

namespace DeepThought
{
    /// <summary>Node types by tag; an unregistered tag makes a plain Neuron.</summary>
    public static class NeuronFactoryStore
    {
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        static NeuronFactoryStore()
        {
            add<EncryptedNeuron>("EncryptedNeuron");
            add<Synapse>("Synapse");
        }

        public static void add<T>(string typeName) where T : Neuron
        {
            _types[typeName] = typeof(T);
        }

        public static Neuron create(Neuron parent, CreationParameters parameters)
        {
            Type type;
            if (!_types.TryGetValue(parameters.markup.Name.LocalName, out type))
            {
                return new Neuron(parent, parameters);
            }
            // The class needs a public constructor that takes the parent and the parameters, or
            // Activator throws.
            return (Neuron)Activator.CreateInstance(type, parent, parameters);
        }
    }
}
