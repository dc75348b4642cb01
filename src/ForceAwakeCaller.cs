/*
 * Calls ForcedAwake on IForcedAwakeReceiver components, first on this object and then on each
 * listed object, all during this object's Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IForcedAwakeReceiver
{
    void ForcedAwake();
}

public class ForceAwakeCaller : MonoBehaviour
{
    public bool callForThis = true;
    public List<GameObject> callFor;
 
    /// <summary>
    /// Calls every MonoBehaviour on obj that implements the interface, in the order GetComponents
    /// returns them.
    /// </summary>
    public void CallForGameObject(GameObject obj)
    {
        var comps = obj.GetComponents<MonoBehaviour>();
        foreach (var comp in comps)
        {
            if (comp is IForcedAwakeReceiver receiver)
            {
                receiver.ForcedAwake();
            }
        }
    }

	// Use this for initialization
	void Awake ()
    {
        if (callForThis)
            CallForGameObject(gameObject);

        foreach(var target in callFor)
        {
            CallForGameObject(target);
        }
	}
}
