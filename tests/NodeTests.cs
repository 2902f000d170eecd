/*
 * These tests build neuron types from markup with Neuron.generate and check how each behaves.
 * Encrypted stats are read back by their declared type. An encrypted neuron keeps its plain value
 * out of its child's text. A vector neuron stays in step with its x, y and z children. Transform
 * neurons find a scene object by the name in their value attribute and move it. The constructor
 * registers the factories by element name, and the initialised helper sends an initialise message
 * before any scene assertion.
 */
using DeepThought;
using GlobalDefines.Loading;
using UnityEngine;
using Xunit;

// Facades, the factory store and the scene are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class NodeTests
{
    /// <summary>
    /// xUnit makes a new instance for every test, so these registrations run again before each one.
    /// Without them, the markup element names would not map to these types.
    /// </summary>
    public NodeTests()
    {
        NeuronFactoryStore.add<VectorNeuron>("VectorNeuron");
        NeuronFactoryStore.add<TransformNeuron>("TransformNeuron");
        NeuronFactoryStore.add<EncryptedStatNeuron>("EncryptedStatNeuron");
    }

    /// <summary>
    /// The transform tests depend on this helper, because the object only moves once a neuron has
    /// received the initialise message.
    /// </summary>
    static Neuron initialised(string markup)
    {
        Neuron node = Neuron.generate(markup, null);
        node.onMessage(Extensions.CreateNode(NeuronEx.INITIALISE_STRING, "message", null, string.Empty), null);
        return node;
    }

    [Fact]
    public void EncryptedStatsReadBackByType()
    {
        // Each stat is found by its name attribute through getChild. The three stats cover the
        // number, bool and text types.
        Neuron stats = Neuron.generate("<stats><EncryptedStatNeuron name=\"coins\" type=\"number\" value=\"10\"/>"
            + "<EncryptedStatNeuron name=\"done\" type=\"bool\" value=\"true\"/><EncryptedStatNeuron name=\"hero\" type=\"text\" value=\"Hero\"/></stats>", null);
        var coins = (EncryptedStatNeuron)stats.getChild("coins");
        Assert.Equal(10, coins.GetSafeInt());
        // A number stat can be read as either an int or a float, and both reads give 10.
        Assert.Equal(10f, coins.GetSafeFloat());
        Assert.True(((EncryptedStatNeuron)stats.getChild("done")).GetSafeBool());
        Assert.Equal("Hero", ((EncryptedStatNeuron)stats.getChild("hero")).GetSafeString());
    }

    [Fact]
    public void TextStatWithMarkupCharactersReadsBackWhole()
    {
        // The markup parser decodes the entities once. GetSafeString must then return the whole
        // decoded value, including the ampersand, the quotes and the less-than sign.
        var stat = (EncryptedStatNeuron)Neuron.generate("<EncryptedStatNeuron type=\"text\" value=\"Tom &amp; &quot;Jerry&quot; &lt;3\"/>", null);
        Assert.Equal("Tom & \"Jerry\" <3", stat.GetSafeString());
    }

    [Fact]
    public void EncryptedNeuronHoldsItsDataEncrypted()
    {
        var secret = (EncryptedNeuron)Neuron.generate("<EncryptedNeuron data=\"secret\"/>", null);
        // The value is stored in a child named data. That child's Text must not contain the plain
        // value, yet getData still returns the value after setData.
        Assert.DoesNotContain("secret", secret.getChild("data").Text);
        secret.setData("other");
        Assert.Equal("other", secret.getData());
    }

    [Fact]
    public void VectorNeuronFollowsItsChildren()
    {
        var vector = (VectorNeuron)Neuron.generate("<VectorNeuron name=\"position\" x=\"1\" y=\"2\" z=\"3\"/>", null);
        // No w attribute is given, so w reads as 0.
        Assert.Equal(new Vector4(1, 2, 3, 0), vector.vector);
        // Setting the whole vector writes back to the children. Setting one component updates both
        // that child's text and the vector, so w keeps 7.
        vector.vector = new Vector4(4, 5, 6, 7);
        Assert.Equal("5", vector.getChild("y").Text);
        vector.x = 9;
        Assert.Equal("9", vector.getChild("x").Text);
        Assert.Equal(new Vector4(9, 5, 6, 7), vector.vector);
    }

    [Fact]
    public void TransformNeuronMovesItsObjectOnInitialiseAndOnChildChanges()
    {
        var cube = new GameObject("PositionCube");
        Neuron hero = initialised("<TransformNeuron value=\"PositionCube\"><VectorNeuron name=\"position\" x=\"1\" y=\"2\" z=\"3\"/></TransformNeuron>");
        Assert.Equal(new Vector3(1, 2, 3), cube.transform.localPosition);
        // Only the child text changes here, yet the cube moves with no second initialise message.
        hero.getChild("position").getChild("y").Text = "5";
        Assert.Equal(new Vector3(1, 5, 3), cube.transform.localPosition);
    }

    [Fact]
    public void OffsetAddsToTheFirstFoundPositionAndPositionWinsOverIt()
    {
        var offsetCube = new GameObject("OffsetCube");
        offsetCube.transform.localPosition = new Vector3(10, 0, 0);
        // The offset adds to the object's existing position: (10,0,0) plus (1,2,0) gives (11,2,0).
        // The missing z counts as 0.
        Neuron moved = initialised("<TransformNeuron value=\"OffsetCube\"><VectorNeuron name=\"offset\" x=\"1\" y=\"2\"/></TransformNeuron>");
        Assert.Equal(new Vector3(11, 2, 0), offsetCube.transform.localPosition);
        ((VectorNeuron)moved.getChild("offset")).x = 3;
        // The result is 13, not 14, so the offset is applied to the position before the first
        // offset was added. It does not stack on top of the earlier result.
        Assert.Equal(new Vector3(13, 2, 0), offsetCube.transform.localPosition);

        var bothCube = new GameObject("BothCube");
        initialised("<TransformNeuron value=\"BothCube\"><VectorNeuron name=\"position\" x=\"1\"/><VectorNeuron name=\"offset\" x=\"5\"/></TransformNeuron>");
        // When both children exist, the position (1,0,0) is used and the offset of 5 is ignored.
        Assert.Equal(new Vector3(1, 0, 0), bothCube.transform.localPosition);
    }
}
