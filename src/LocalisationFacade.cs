/*
 * The top-level localisation node. Initialise reads its settings children and sets the language.
 * An xmlLoadComplete message that carries xml becomes the localisation data. The facade then
 * registers itself, fires the optional onLocalisationLoaded synapse and has the GUI layouts fetch
 * their strings. In play mode it marks the DeepThoughtRoot as loaded; in the editor it notifies
 * the layout given to StaticInitialise.
 */
using UnityEngine;

using DeepThought;

using GlobalDefines;
using GlobalDefines.Loading;

/// <summary>
/// A neuron with helper functions for extracting pieces of text
/// </summary>
public sealed class LocalisationFacade : LocalisationNode
{
    private DeepThought.Synapse _onLocalisationLoaded;
    /// <summary>
    /// Static, so the layout passed to StaticInitialise is shared by every facade instance.
    /// </summary>
    private static GUIEd_Layout _layout;
    
    public LocalisationFacade(Neuron parent, CreationParameters parameters)
        : base(parent, parameters)
    {
        Initialise();
    }
    
    void Initialise()
    {
        _currentLanguage = getChild("currentLanguage");
        _useWarnings = getChild("useWarnings");
        _useDoubleText = getChild("useDoubleText");
        _onLocalisationLoaded = tryGetChild("onLocalisationLoaded") as Synapse;
        // Fontsets must be read before Language is set, because the Language setter scans them.
        _fontsets = getChild("fontsets");

        Language = _currentLanguage.Text;
        // Overwrites the stored language with the code mapped from the system language. The
        // earlier assignment is kept only briefly.
        Language = GameDefines.LookUp_OUR_LocalisationLanguageCode(Application.systemLanguage);
    }

    public override void onMessage(Neuron messageItem, Neuron resultItem)
    {
        base.onMessage(messageItem, resultItem);
        string name = messageItem.getName();
        switch (name)
        {
            case "xmlLoadComplete":
                Neuron localisationData = messageItem.getNeuronRef("xml");
                if(localisationData == null)
                {
                    Debug.LogWarning("XML loading problem");
                    break;
                }

                localisationLoadComplete(localisationData);
                break;
        }
    }

    void localisationLoadComplete(Neuron localisation)
    {
        _localisation = localisation;

        // Runs Initialise again if the settings children were not picked up at construction.
        if (_currentLanguage == null)
        {
            Initialise();
        }

        if (ApplicationSettings.DO_DEBUG)
        {
            Debug.Log("Localisation XML loaded: " + _localisation.serialize(Neuron.SerializationFormatting.Compact));
        }
        
        Facades<LocalisationFacade>.Register(this);
        
        if (_onLocalisationLoaded != null)
        {
            _onLocalisationLoaded.Send();
        }

        //SUPER HACK to get guiLayouts to get the strings
        if(Facades<GUILayoutFacade>.Instance != null)
        {
            Facades<GUILayoutFacade>.Instance.OnLocalisationLoaded(false);
        }
        else
        {
            Debug.LogWarning("GUI LAYOUT FACADE NOT FOUND!");
        }

        if(Application.isPlaying)
        {
            // In play mode, loading is reported to the root facade. Outside play mode, the static
            // layout is notified instead.
            Facades<DeepThoughtRoot>.Instance.LocalisationLoaded = true;        
        }
        else
        {
            //The editor way
            if(_layout != null)
            {
                _layout.OnLocalisationLoaded();                
            }
        }
    }
    
    /// <summary>
    /// Registers factories for both node types under their class names and keeps the optional
    /// editor layout.
    /// </summary>
    public static void StaticInitialise(GUIEd_Layout layout = null)
    {
        NeuronFactoryStore.add<LocalisationFacade>("LocalisationFacade");
        NeuronFactoryStore.add<LocalisationNode>("LocalisationNode");

        _layout = layout;
    }
}
