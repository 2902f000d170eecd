/*
 * Carries the element a node is built from; the three-string constructor makes an element named
 * after the type, with name and value attributes.
 */
using System.Xml.Linq;

namespace DeepThought
{
    /// <summary>The markup a node is built from.</summary>
    public class CreationParameters
    {
        public readonly XElement markup;

        public CreationParameters(XElement markup) { this.markup = markup; }

        public CreationParameters(string type, string name, string value)
            : this(new XElement(type, new XAttribute("name", name), new XAttribute("value", value))) { }
    }
}
