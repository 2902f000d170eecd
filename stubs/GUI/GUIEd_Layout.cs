// Stand-in for the game's GUI layer: a layout being edited outside play mode.
using UnityEngine;

public class GUIEd_Layout
{
    public virtual void OnLocalisationLoaded()
    {
        Debug.Log("GUI editor layout reads its strings");
    }
}
