/*
 * This test calls DeepThoughtRoot.Start on the data and localisation XML files from the test
 * output folder. It then checks the scene, the localisation lookup and the type of a child in the
 * root tree.
 */
using System;
using System.Globalization;
using System.IO;
using DeepThought;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartBuildsTheShippedTreeAndLoadsTheLocalisation()
    {
        // Setting the UI culture makes the localisation result independent of the machine running
        // the test.
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        // The cube must exist before Start, because the tree finds it by name and moves it to
        // (1,2,3).
        var cube = new GameObject("Cube");
        var root = new GameObject("DeepThought").AddComponent<DeepThoughtRoot>();
        root.dataPath = Path.Combine(AppContext.BaseDirectory, "Resources", "DeepThought.xml");
        root.localisationPath = Path.Combine(AppContext.BaseDirectory, "Resources", "Localisation.xml");
        root.Start();

        Assert.Equal(new Vector3(1, 2, 3), cube.transform.localPosition);
        Assert.True(root.LocalisationLoaded);
        Assert.Equal("Play", Facades<LocalisationFacade>.Instance.GetString("menu/title"));
        Assert.IsType<LUFConfig>(root.Root.getChild("stateService"));
    }
}
