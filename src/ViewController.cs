using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the canvas. Its direct children are groups ("UI", "Over", ...) and each group's direct
/// children are the items; one item per group is shown at a time.
/// </summary>
public class ViewController : MonoBehaviour
{
    public static ViewController inst;

    private readonly Dictionary<string, GameObject> _shown = new Dictionary<string, GameObject>();

    private void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// path is "Group/Item". The group's shown item gets OnHide and is deactivated, then the new
    /// one is activated and gets OnShow.
    /// </summary>
    public static void ShowViewItem(string path)
    {
        if (inst == null)
        {
            Debug.LogError("ViewController: no view controller to show " + path);
            return;
        }
        inst.Show(path);
    }

    /// <summary>
    /// Name of the item shown in the group, or null.
    /// </summary>
    public static string CurrentItem(string group)
    {
        if (inst == null)
            return null;
        var groupTr = FindChild(inst.transform, group);
        if (groupTr == null)
            return null;
        var shown = inst.GetShown(groupTr);
        return shown != null ? shown.name : null;
    }

    private void Show(string path)
    {
        int slash = path.IndexOf('/');
        var groupTr = slash > 0 ? FindChild(transform, path.Substring(0, slash)) : null;
        var itemTr = groupTr != null ? FindChild(groupTr, path.Substring(slash + 1)) : null;
        if (itemTr == null)
        {
            Debug.LogError("ViewController: no view item " + path);
            return;
        }

        var item = itemTr.gameObject;
        var current = GetShown(groupTr);
        if (current == item)
            return;

        if (current != null)
        {
            var currentView = current.GetComponent<ViewItemBehaviour>();
            if (currentView != null)
                currentView.OnHide();
            current.SetActive(false);
        }

        _shown[groupTr.name] = item;
        item.SetActive(true);
        var view = item.GetComponent<ViewItemBehaviour>();
        if (view != null)
            view.OnShow();
    }

    /// <summary>
    /// The item last shown here if it is still active, else the group's first active child.
    /// </summary>
    private GameObject GetShown(Transform groupTr)
    {
        if (_shown.TryGetValue(groupTr.name, out var shown) && shown != null && shown.activeSelf)
            return shown;

        for (int i = 0; i < groupTr.childCount; i++)
        {
            var child = groupTr.GetChild(i).gameObject;
            if (child.activeSelf)
                return child;
        }
        return null;
    }

    private static Transform FindChild(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            var child = parent.GetChild(i);
            if (child.name == name)
                return child;
        }
        return null;
    }
}
