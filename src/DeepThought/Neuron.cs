using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace DeepThought
{
    /// <summary>
    /// A named node with text and ordered children, built from markup: the tag is the node type,
    /// "name" and "value" give name and Text, and every other attribute becomes a plain child.
    /// </summary>
    public class Neuron : IEnumerable<Neuron>
    {
        public enum SerializationFormatting { Compact }

        private readonly Neuron _parent;
        private readonly string _type;
        private readonly string _name;
        private string _text;
        private readonly List<Neuron> _children = new List<Neuron>();
        private Dictionary<string, Neuron> _refs;

        public Neuron(Neuron parent, CreationParameters parameters)
        {
            XElement markup = parameters.markup;
            _parent = parent;
            _type = markup.Name.LocalName;
            _name = (string)markup.Attribute("name") ?? _type;
            _text = (string)markup.Attribute("value") ?? string.Empty;
            if (parent != null)
            {
                parent._children.Add(this);
            }
            // Children exist before a derived constructor runs; building sends no change notices.
            foreach (XAttribute attribute in markup.Attributes().Where(a => a.Name != "name" && a.Name != "value"))
            {
                addChild(attribute.Name.LocalName, attribute.Value);
            }
            foreach (XElement element in markup.Elements())
            {
                NeuronFactoryStore.create(this, new CreationParameters(element));
            }
        }

        public static Neuron generate(string markup, Neuron parent)
        {
            return NeuronFactoryStore.create(parent, new CreationParameters(XElement.Parse(markup)));
        }

        public string getName() { return _name; }

        public string getPath() { return _parent == null ? _name : _parent.getPath() + "/" + _name; }

        /// <summary>
        /// Setting it tells each ancestor in turn, with the path relative to it, until one returns true.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                string path = _name;
                for (Neuron n = _parent; n != null && !n.onChange(path); path = n._name + "/" + path, n = n._parent) { }
            }
        }

        public bool Boolean
        {
            get { return new Value(_text).Bool; }
            set { Text = value ? "true" : "false"; }
        }

        public Neuron addChild(string name, string text)
        {
            return new Neuron(this, new CreationParameters("node", name, text));
        }

        public Neuron tryGetChild(string name) { return _children.Find(c => c._name == name); }

        public Neuron getChild(string name)
        {
            Neuron child = tryGetChild(name);
            if (child == null)
            {
                throw new KeyNotFoundException("No child '" + name + "' under '" + getPath() + "'");
            }
            return child;
        }

        public Neuron getChild(string name, bool create)
        {
            return tryGetChild(name) ?? (create ? addChild(name, string.Empty) : getChild(name));
        }

        /// <summary>"/"-separated names below this node; ".." is the parent.</summary>
        public Neuron tryGetNeuron(string path)
        {
            Neuron n = this;
            foreach (string part in path.Split('/'))
            {
                n = part == ".." ? n._parent : n.tryGetChild(part);
                if (n == null)
                {
                    return null;
                }
            }
            return n;
        }

        public double getNumber(string name)
        {
            double value;
            Neuron child = tryGetChild(name);
            return child != null && double.TryParse(child._text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public void setValue(string name, double value)
        {
            getChild(name, true).Text = value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>The i-th comma-separated entry of Text, or null past the end.</summary>
        public Value tryGetValue(int i)
        {
            string[] entries = _text.Split(',');
            return i < entries.Length ? new Value(entries[i]) : null;
        }

        public Neuron getNeuronRef(string name)
        {
            Neuron n = null;
            return _refs != null && _refs.TryGetValue(name, out n) ? n : null;
        }

        public void setNeuronRef(string name, Neuron n)
        {
            (_refs ??= new Dictionary<string, Neuron>())[name] = n;
        }

        /// <summary>Passes the message on to each child, so one sent to the root reaches every node.</summary>
        public virtual void onMessage(Neuron messageItem, Neuron resultItem)
        {
            foreach (Neuron child in _children.ToArray())
            {
                child.onMessage(messageItem, resultItem);
            }
        }

        /// <summary>A descendant's Text changed; returning true stops the notice going further up.</summary>
        public virtual bool onChange(string changePath) { return false; }

        public string serialize(SerializationFormatting formatting)
        {
            return toMarkup().ToString(SaveOptions.DisableFormatting);
        }

        XElement toMarkup()
        {
            return new XElement(_type,
                _name == _type ? null : new XAttribute("name", _name),
                string.IsNullOrEmpty(_text) ? null : new XAttribute("value", _text),
                _children.Select(c => c.toMarkup()));
        }

        public IEnumerator<Neuron> GetEnumerator() { return _children.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
