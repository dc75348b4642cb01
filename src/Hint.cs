/*
 * Checks whether the player stands inside a box area and tells the HintGui singleton when that
 * changes. It also saves whether the hint still needs showing and still needs a video. Update runs
 * Check at most once per checkTime seconds of game time. Check compares the new result with
 * isInside, notifies the GUI, then stores the result. The GUI later reads cam, destCamPos,
 * destCamRot, hintInstalation and projections to play the hint.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Initial Hint script for showing available pointers in Front of Doors. Front Of Doors was replaced by Holders!
/// </summary>
public class Hint : MonoBehaviour, Controllers.IPersistController
{
    public enum HintId { Screwdriver, Hammer, Key, Saw, Pliers, Boy }

    public HintId id;

    /// <summary>
    /// Game-time seconds between checks; because the field is NonSerialized, the inspector cannot
    /// override the 0.1.
    /// </summary>
    [System.NonSerialized] public float checkTime = 0.1f;
    [System.NonSerialized] public bool isNeedToShow = true;
    [System.NonSerialized] public bool isNeedVideo = true;
    [System.NonSerialized] public float checkLast;
    [System.NonSerialized] public bool isInside;

    public BoxCollider boxArea;
    public GameObject hintInstalation;
    public Camera cam;
    private Vector3 _destCamPos = Vector3.zero;
    /// <summary>
    /// The first read stores cam's pose at that moment and keeps it. HintGui reads it before its
    /// first write to cam, so the target is where the hint camera stood before the opening move.
    /// </summary>
    public Vector3 destCamPos {get { if (!_destCamInited) InitDestCam(); return _destCamPos; }}

    private Quaternion _destCamRot = Quaternion.Euler(0,0,0);
    public Quaternion destCamRot { get { if (!_destCamInited) InitDestCam(); return _destCamRot; } }

    [System.Serializable]
    public class Projection
    {
        public GameObject gm;
        public Animator anim;

        public ProjAnimStart animStart;
    }
    public enum ProjAnimStart { AtProjectionShow, AtCamReady}

    public List<Projection> projections;

    bool _destCamInited = false;

    // Access to single player controller (only one controller in scene allowed)
    [Zenject.Inject]
    protected PlayerController _pCon;

    [Zenject.Inject(Id = "ScenePersistManager")]
    protected Managers.IPersistManager _scenePersistManager;

    void InitDestCam()
    {
        _destCamPos = cam.transform.position;
        _destCamRot = cam.transform.rotation;
        _destCamInited = true;    //запрещаем вызов InitDestCam
    }

    public string Name { get { return gameObject.name; } }

    void Awake()
    {
        _scenePersistManager.Resolve(this);
    }

    // Use this for initialization
    void Start ()
    {
        if(hintInstalation != null)
            hintInstalation.SetActive(false);
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Time.time is scaled, so no checks run while timeScale is 0 during an open hint.
        float now = Time.time;
        if (now > checkLast + checkTime)
        {
            checkLast = now;
            Check();
        }
	}

    public virtual void Check()
    {
        bool pInside = JackUtils.PointInsideBox(_pCon.transform.position, boxArea);
        // The player counts as outside when isNeedToShow is false or the player object is
        // inactive.
        pInside = pInside && isNeedToShow && _pCon.gameObject.activeInHierarchy;

        HintGui gui = HintGui.inst;

        if (pInside != isInside)
        {
            if (pInside && gui != null)
            {
                gui.OnHintAreaEnter(this);
            }
            if (!pInside && gui != null)
            {
                gui.OnHintAreaExit(this);
            }
        }


        if (pInside != isInside)
        {
            if (pInside && isNeedToShow && gui != null)
            {
                gui.OnHintAreaEnter(this);
            }
        }

        // OnHintAreaExit clears the GUI only when this hint is its currentHint, so an extra exit
        // call changes nothing.
        if ((pInside != isInside && !pInside) || (!isNeedToShow && isInside))
        {
            if (gui != null)
            {
                gui.OnHintAreaExit(this);
            }
        }

        isInside = pInside;
    }

    public Dictionary<string, object> Save()
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("isNeedToShow", isNeedToShow);
        dictionary.Add("isNeedVideo", isNeedVideo);
        return dictionary;
    }

    /// <summary>
    /// On a first load the stored values are ignored and both flags keep their true defaults;
    /// otherwise both keys must be present and hold bools.
    /// </summary>
    public void Load(Dictionary<string, object> dictionary, bool firstLoad = false)
    {
        if (!firstLoad)
        {
            isNeedToShow = (bool)dictionary["isNeedToShow"];
            isNeedVideo = (bool)dictionary["isNeedVideo"];
        }
    }
}
