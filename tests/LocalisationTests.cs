/*
 * Tests the localisation facade by building a small game tree and sending it "xmlLoadComplete",
 * with or without the text tree. The tests then check the lookups and who gets told. Recording
 * subclasses count the GUI notifications, and a Receiver node logs the names of the messages that
 * reach it.
 */
using System.Collections.Generic;
using System.Globalization;
using DeepThought;
using GlobalDefines.Loading;
using UnityEngine;
using Xunit;

public class LocalisationTests
{
    /// <summary>
    /// Counts calls instead of logging, so a test can check that the GUI layer was told exactly
    /// once.
    /// </summary>
    class RecordingLayouts : GUILayoutFacade
    {
        public int told;
        public override void OnLocalisationLoaded(bool value) { told++; }
    }

    class RecordingEditorLayout : GUIEd_Layout
    {
        public int told;
        public override void OnLocalisationLoaded() { told++; }
    }

    /// <summary>
    /// Records the name and stops the broadcast here, because the base forwarding to children is
    /// never called.
    /// </summary>
    class Receiver : Neuron
    {
        public readonly List<string> received = new List<string>();
        public Receiver(Neuron parent, CreationParameters parameters) : base(parent, parameters) { }
        public override void onMessage(Neuron messageItem, Neuron resultItem) { received.Add(messageItem.getName()); }
    }

    /// <summary>
    /// Attributes become child nodes, so the language settings, the font lists and the Synapse
    /// target are all children. From the Synapse, ../../gui climbs to localisation, then to game,
    /// then finds the Receiver.
    /// </summary>
    const string Game = "<game><LocalisationFacade name=\"localisation\" currentLanguage=\"en\" useWarnings=\"true\" useDoubleText=\"false\">"
        + "<fontsets latin=\"en,fr,de\" cyrillic=\"ru\"/><Synapse name=\"onLocalisationLoaded\" value=\"localisationLoaded\" target=\"../../gui\"/>"
        + "</LocalisationFacade><Receiver name=\"gui\"/></game>";
    const string Texts = "<localisation><menu><title en=\"Play\" fr=\"Jouer\" description=\"Main menu title\"/></menu></localisation>";

    /// <summary>
    /// Never started; it only serves as the registered DeepThoughtRoot whose LocalisationLoaded
    /// flag the tests read.
    /// </summary>
    readonly DeepThoughtRoot _deepThought = new GameObject().AddComponent<DeepThoughtRoot>();
    Neuron _game;

    public LocalisationTests()
    {
        // xUnit makes a new instance for each test, but these registrations are static, so they
        // are redone each time. Clearing the facade keeps one test's facade from satisfying the
        // next test.
        LocalisationFacade.StaticInitialise();
        NeuronFactoryStore.add<Receiver>("Receiver");
        Facades<DeepThoughtRoot>.Register(_deepThought);
        Facades<LocalisationFacade>.Register(null);
    }

    LocalisationFacade load(string culture = "en-US", bool withData = true)
    {
        // Set before the build, because Application.systemLanguage reads this culture, and
        // SystemLanguageSetsTheLanguage expects the language to follow it.
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        _game = Neuron.generate(Game, null);
        Neuron message = Extensions.CreateNode("xmlLoadComplete", "message", null, string.Empty);
        if (withData)
        {
            message.setNeuronRef("xml", Neuron.generate(Texts, null));
        }
        _game.onMessage(message, null);
        return (LocalisationFacade)_game.getChild("localisation");
    }

    [Fact]
    public void LoadedFacadeLooksUpTextAndTellsEveryone()
    {
        var layouts = new RecordingLayouts();
        Facades<GUILayoutFacade>.Register(layouts);
        LocalisationFacade facade = load();

        Assert.Same(facade, Facades<LocalisationFacade>.Instance);
        Assert.Contains("localisationLoaded", ((Receiver)_game.getChild("gui")).received);
        Assert.Equal(1, layouts.told);
        Assert.True(_deepThought.LocalisationLoaded);
        Assert.Equal("Play", facade.GetString("menu/title"));
        Assert.Equal("Jouer", facade.GetStringOrEmpty("menu/title", "fr"));
        Assert.Equal("Main menu title", facade.GetStringDescription("menu/title"));
        Assert.Equal("menu/title/en", facade.GetFullStringPath("menu/title"));
        Assert.Equal("Play", facade.GetMetadata("menu/title", "en").Text);
        Assert.Null(facade.GetMetadata("menu/title", "missing"));
    }

    [Fact]
    public void MissingTextIsMarkedOnlyWithWarningsAndDoubledTextRepeatsEachCharacter()
    {
        LocalisationFacade facade = load();
        // With warnings on, a missing string comes back as its full path in brackets.
        Assert.Equal("[menu/none/en]", facade.GetString("menu/none"));
        facade.UseWarnings = false;
        Assert.Null(facade.GetString("menu/none"));
        facade.UseDoubleText = true;
        // Doubled text repeats each character: Play gives PPllaayy.
        Assert.Equal("PPllaayy", facade.GetString("menu/title"));
    }

    [Fact]
    public void FontSetIsTheFirstListingTheLanguage()
    {
        LocalisationFacade facade = load();
        facade.Language = "fr";
        // fr appears in the latin list en,fr,de; ja appears in no list and gets "default".
        Assert.Equal("latin", facade.CurrentFontSet);
        facade.Language = "ru";
        Assert.Equal("cyrillic", facade.CurrentFontSet);
        facade.Language = "ja";
        Assert.Equal("default", facade.CurrentFontSet);
    }

    [Fact]
    public void GetNodeLooksUpRelativeToItsPath()
    {
        LocalisationFacade facade = load();
        LocalisationNode menu = facade.GetNode("menu");
        Assert.Equal("Play", menu.GetString("title"));
        Assert.Null(facade.GetNode("nowhere"));
    }

    [Fact]
    public void InTheEditorTheLayoutGivenToStaticInitialiseIsTold()
    {
        var layout = new RecordingEditorLayout();
        LocalisationFacade.StaticInitialise(layout);
        // A static flag, reset in finally so that a throw from load cannot leave later tests
        // outside play mode.
        Application.isPlaying = false;
        try
        {
            load();
        }
        finally
        {
            Application.isPlaying = true;
        }
        Assert.Equal(1, layout.told);
        Assert.False(_deepThought.LocalisationLoaded);
    }

    [Fact]
    public void WithoutLoadedDataNothingIsRegistered()
    {
        load(withData: false);
        Assert.Null(Facades<LocalisationFacade>.Instance);
        Assert.DoesNotContain("localisationLoaded", ((Receiver)_game.getChild("gui")).received);
    }

    [Fact]
    public void SystemLanguageSetsTheLanguage()
    {
        Assert.Equal("fr", load("fr-FR").Language);
        // ja-JP maps to Unknown in the language enum here, and the expected fallback is en.
        Assert.Equal("en", load("ja-JP").Language);
    }
}
