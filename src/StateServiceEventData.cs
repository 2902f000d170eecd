using System.Xml;
using System.Xml.Linq;
using DeepThought;

/// <summary>
/// A service reply: Text is the status ("OK", another HTTP status name, or the error) and the
/// attributes of a &lt;response .../&gt; reply become children.
/// </summary>
public class StateServiceEventData : Neuron
{
    public bool responseIsDeepThoughtXML;

    public StateServiceEventData(Neuron parent, string response, string status)
        : this(parent, parse(response), status) { }

    private StateServiceEventData(Neuron parent, XElement reply, string status)
        : base(parent, new CreationParameters(new XElement("StateServiceEventData", new XAttribute("value", status), reply == null ? null : reply.Attributes())))
    {
        responseIsDeepThoughtXML = reply != null;
    }

    private static XElement parse(string response)
    {
        try { return XElement.Parse(response); }
        catch (XmlException) { return null; }
    }
}
