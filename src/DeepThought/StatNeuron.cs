/*
 * Base for stat nodes, whose subclasses keep a value in Text and convert it through the abstract
 * setters and "safe" getters, with the "type" child held in _type for them.
 */
using System;

namespace DeepThought
{
    /// <summary>A stat whose "type" child says how its Text is read.</summary>
    public abstract class StatNeuron : NeuronEx
    {
        protected Neuron _type;

        protected StatNeuron(Neuron parent, CreationParameters parameters)
            : base(parent, parameters)
        {
            // The children made from attributes already exist here, so markup with no type
            // attribute or child throws KeyNotFoundException.
            _type = getChild("type");
        }

        protected Value Value { get { return new Value(Text); } }

        protected abstract void SetValue(float value);
        protected abstract void SetValue(int value);
        protected abstract void SetValue(bool value);
        protected abstract void SetValue(string value);
        protected abstract void SetCSVValue(Neuron node);
        protected abstract void SetDateTimeValue(DateTime value);

        public abstract float GetSafeFloat();
        public abstract int GetSafeInt();
        public abstract bool GetSafeBool();
        public abstract string GetSafeString();
    }
}
