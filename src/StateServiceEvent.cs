/*
 * The callback type for state-service replies, which receives the reply as a node.
 */
using DeepThought;

public delegate void StateServiceEvent(Neuron eData);
