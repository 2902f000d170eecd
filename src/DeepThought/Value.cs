/*
 * Reads one piece of node text as a bool, a float or a string, giving false or 0 for text that
 * does not parse.
 */
using System.Globalization;

namespace DeepThought
{
    /// <summary>A piece of node text read as a typed value.</summary>
    public class Value
    {
        private readonly string _text;

        public Value(string text) { _text = text; }

        public string getText() { return _text; }

        /// <summary>
        /// Only true or false parse, in any letter case, so "1" reads as false.
        /// </summary>
        public bool Bool { get { bool value; return bool.TryParse(_text, out value) && value; } }

        public float Float { get { float value; return float.TryParse(_text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f; } }

        public string String { get { return _text; } }
    }
}
