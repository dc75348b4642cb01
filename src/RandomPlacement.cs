/*
 * Moves each listed item to one randomly chosen candidate position, at most once per instance. The
 * done flag is saved to and loaded from the scene persist manager, so a restored flag of true
 * skips placement. AutoSet chooses whether placement runs in Awake, in Start, or only when
 * SetPlaces is called.
 */
using System.Collections.Generic;
using UnityEngine;
using Controllers;
using Zenject;
using Managers;

public class RandomPlacement : MonoBehaviour, IPersistController
{
    [System.Serializable]
    public class ItemInfo
    {
        public Transform trItem;
        public List<Transform> randPositions;
    }
    [System.Serializable]
    public enum AutoSet {
        None,
        AtAwake,
        AtStart
    }
    public AutoSet autoSet = AutoSet.None;
    public List<ItemInfo> itemInfos;
    /// <summary>
    /// Set by SetPlaces and restored by Load; while true, SetPlaces does nothing.
    /// </summary>
    bool alredyWasRandomed = false;

    [Inject(Id = "ScenePersistManager")]
    protected IPersistManager _scenePersistManager;

    public string Name => gameObject.name;

    public void SetPlaces() {
        if (alredyWasRandomed) {
            return;
        }
        foreach (ItemInfo info in itemInfos) {
            // The int overload of Random.Range excludes the upper bound, so 3 candidates give an
            // index from 0 to 2. Each item needs at least one candidate.
            int posNum = Random.Range(0,info.randPositions.Count);
            info.trItem.position = info.randPositions[posNum].position;
        }
        alredyWasRandomed = true;
    }

    private void Awake()
    {
        _scenePersistManager.Resolve(this);
        if (autoSet == AutoSet.AtAwake) {
            SetPlaces();
        }
    }
    
    // Start is called before the first frame update
    void Start()
    {
        if (autoSet == AutoSet.AtStart) {
            SetPlaces();
        }
    }

    public Dictionary<string, object> Save() {
        Dictionary<string,object> dict = new Dictionary<string, object>();
        dict.Add("alredyWasRandomed",alredyWasRandomed);
        return dict;
    }

    /// <summary>
    /// On a first load the dictionary is ignored and the current flag is kept; otherwise it must
    /// hold the "alredyWasRandomed" bool.
    /// </summary>
    public void Load(Dictionary<string, object> dictionary, bool firstLoad = false) {
        if (!firstLoad) {
            alredyWasRandomed = (bool)dictionary["alredyWasRandomed"];
        }
    }
}
