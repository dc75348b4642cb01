using UnityEngine;

/// <summary>
/// A screen or overlay that ViewController shows one per group. OnReset runs through
/// ForceAwakeCaller for every item, hidden ones too, before any of them is shown.
/// </summary>
public class ViewItemBehaviour : MonoBehaviour, IForcedAwakeReceiver
{
    public virtual void OnReset() { }

    public virtual void OnShow() { }

    public virtual void OnHide() { }

    public void ForcedAwake()
    {
        OnReset();
    }
}
