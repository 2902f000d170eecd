// Plays the engine's part: the scene object the data names, the GUI layer, and a GameObject whose
// DeepThoughtRoot is started; then saves and loads progress through the state service.
using System;
using System.IO;
using DeepThought;
using UnityEngine;

class Program
{
    static void Main()
    {
        var cube = new GameObject("Cube");
        Facades<GUILayoutFacade>.Register(new GUILayoutFacade());

        var root = new GameObject("DeepThought").AddComponent<DeepThoughtRoot>();
        root.dataPath = Path.Combine(AppContext.BaseDirectory, "Resources", "DeepThought.xml");
        root.localisationPath = Path.Combine(AppContext.BaseDirectory, "Resources", "Localisation.xml");
        root.Start();

        Console.WriteLine("Cube position: " + cube.transform.localPosition);
        Console.WriteLine("menu/title: " + Facades<LocalisationFacade>.Instance.GetString("menu/title"));
        Console.WriteLine("coins: " + ((EncryptedStatNeuron)root.Root.getChild("stats").getChild("coins")).GetSafeInt());

        var config = (LUFConfig)root.Root.getChild("stateService");
        var save = new SaveState(config, "level 3", 3, 2);
        save.setListeners(Listener("SaveState success"), Listener("SaveState failure"), null, Listener("SaveState not signed in"));
        save.execute();

        // Emptied so that GetState reads the saved text back from the service.
        StateService.clearCache();
        var load = new GetState(config, 3, 2);
        load.setListeners(Listener("GetState success"), Listener("GetState failure"), null, Listener("GetState not signed in"));
        load.execute();
        Console.WriteLine("Loaded: '" + load.GetStateString + "', signed in as '" + StateService.Username + "'");
    }

    static StateServiceEvent Listener(string label)
    {
        return eData => Console.WriteLine(label + ": " + eData.serialize(Neuron.SerializationFormatting.Compact));
    }
}
