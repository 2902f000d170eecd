// Stand-in for the game's GUI layer: the facade that its layouts read their strings through.
using UnityEngine;

public class GUILayoutFacade
{
    public virtual void OnLocalisationLoaded(bool value)
    {
        Debug.Log("GUI layouts read their strings");
    }
}
