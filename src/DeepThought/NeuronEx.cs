namespace DeepThought
{
    /// <summary>Base of the game's own node types.</summary>
    public class NeuronEx : Neuron
    {
        public const string INITIALISE_STRING = "initialise";

        public NeuronEx(Neuron parent, CreationParameters parameters)
            : base(parent, parameters) { }
    }
}
