/*
 * Persists whether its GameObject is active, under saveName, through the scene persist manager:
 * Save records activeSelf and Load applies it.
 */
using System.Collections.Generic;
using UnityEngine;
using Controllers;
using Zenject;
using Managers;

public class SavableGameObject : MonoBehaviour, IPersistController {
    public string saveName;
    [Inject(Id = "ScenePersistManager")]
    protected IPersistManager _scenePersistManager;

    public string Name => saveName;

    /// <summary>
    /// A first load leaves the object as it is. Otherwise the dictionary must hold an "active"
    /// bool, or the lookup or cast throws.
    /// </summary>
    public void Load(Dictionary<string,object> dictionary, bool firstLoad = false) {
        if (!firstLoad) {
            JackUtils.ControllActive(gameObject,(bool)dictionary["active"]);
        }
    }
    public Dictionary<string,object> Save() {
        Dictionary<string,object> dict = new Dictionary<string,object>();
        dict.Add("active",gameObject.activeSelf);
        return dict;
    }

    private void Awake()
    {
        _scenePersistManager.Resolve(this);
    }
}
