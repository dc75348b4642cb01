/*
 * Keeps one GameObject per key alive across scene loads. The first Awake for a key registers it in
 * the static dictionary, marks it DontDestroyOnLoad, and calls OnPersistInit on its IPersistAwake
 * components. Later copies with the same key destroy themselves.
 */
using System.Collections.Generic;
using UnityEngine;

// Этот компонент просто сохраняет GameObject при перезагрузке сцены.
public class PersistGameObject : MonoBehaviour
{
    //Interface not allow inspector editing
    [SerializeField]
    private string _key = "";
    public string key {
        get {
            // An empty key falls back to the GameObject's name, and that name is then stored as
            // the key.
            if (_key == "") {
                _key = name;
            }
            return _key;
        }
        set {
            _key = value;
        }
    }

    public interface IPersistAwake {
        void OnPersistInit(PersistGameObject persist);
    }
    public static Dictionary<string,PersistGameObject> persists = new Dictionary<string, PersistGameObject>();

    [ContextMenu("Test()")]
    public void Test() {
        Debug.Log("key " + key);
    }
    void Awake()
    {
        if (persists.ContainsKey(key)==false) {
            DontDestroyOnLoad(gameObject);
            persists.Add(key,this);

            // Only the instance that survives gets OnPersistInit; a duplicate is destroyed before
            // any of its components are told.
            Component[] comps = GetComponents<Component>();
            foreach (var c in comps) {
                IPersistAwake po = c as IPersistAwake;
                if (po != null) {
                    po.OnPersistInit(this);
                }
            }
        } else {
            Destroy(gameObject);
        }
    }
}
