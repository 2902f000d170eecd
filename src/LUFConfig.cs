using DeepThought;

/// <summary>
/// Where the state service is: url is host, port and path without the scheme, e.g.
/// &lt; LUFConfig name="stateService" url="127.0.0.1:8090/state/" iv_ID="game" encryption="false" /&gt;
/// </summary>
public class LUFConfig : Neuron
{
    public LUFConfig(Neuron parent, CreationParameters parameters)
        : base(parent, parameters) { }

    public string url { get { return getChild("url").Text; } }
    public string iv_ID { get { return getChild("iv_ID").Text; } }
    public bool encryption { get { return getChild("encryption").Boolean; } }
}
