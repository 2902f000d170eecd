/*
 * Builds the node tree at start-up and sends it its first two messages. Start registers this
 * component as the shared instance, readies the localisation and the game's node types, and parses
 * dataPath into Root. It then broadcasts "initialise" and, after it, "xmlLoadComplete", which
 * carries the parsed localisation tree as its "xml" reference.
 */
using System.IO;
using GlobalDefines.Loading;
using UnityEngine;

namespace DeepThought
{
    /// <summary>
    /// Builds the game's node tree from dataPath and sets it going: "initialise", then the
    /// localisation from localisationPath with "xmlLoadComplete".
    /// </summary>
    public class DeepThoughtRoot : MonoBehaviour
    {
        public string dataPath;
        public string localisationPath;

        public bool LocalisationLoaded { get; set; }
        public Neuron Root { get; private set; }

        public void Start()
        {
            Facades<DeepThoughtRoot>.Register(this);
            LocalisationFacade.StaticInitialise();
            NeuronFactoryStore.add<VectorNeuron>("VectorNeuron");
            NeuronFactoryStore.add<TransformNeuron>("TransformNeuron");
            NeuronFactoryStore.add<EncryptedStatNeuron>("EncryptedStatNeuron");
            NeuronFactoryStore.add<LUFConfig>("LUFConfig");

            // The types must be added first, because generate picks each node's class by tag while
            // it builds.
            Root = Neuron.generate(File.ReadAllText(dataPath), null);
            Root.onMessage(Extensions.CreateNode(NeuronEx.INITIALISE_STRING, "message", null, string.Empty), null);

            Neuron loaded = Extensions.CreateNode("xmlLoadComplete", "message", null, string.Empty);
            loaded.setNeuronRef("xml", Neuron.generate(File.ReadAllText(localisationPath), null));
            Root.onMessage(loaded, null);
        }
    }
}
