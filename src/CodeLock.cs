/*
 * A lock puzzle with CombCount distinct four-digit combinations shown on text meshes. Entering a
 * combination switches its indicator to the positive material, and once all are entered the lock
 * opens and asks the cage door controller to check its locks. On Easy difficulty the object is
 * deactivated and counts as open. Start generates fresh combinations before registering with the
 * scene persist manager. Load, when it is not the first scene load, overwrites the open flag and
 * the combinations with saved values. Interacting shows the CodeLock UI while the lock is closed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Controllers;
using Zenject;
using Unity.ActionObjects;

public class CodeLock : ActionObject, IPersistController
{
    #region constants
    /// <summary>
    /// UpdateText and Test read digits 0-3 by index, so they depend on this being 4.
    /// </summary>
    public const int CombLength = 4;
    /// <summary>
    /// meshIndicators and combTexts are indexed up to this count, so each needs at least that many
    /// entries.
    /// </summary>
    public const int CombCount = 3;
    #endregion

    #region public_fields   
    [Inject]
    protected CageDoorController _cageDoorController;

    [Inject(Id = "ScenePersistManager")]
    protected Managers.IPersistManager _scenePersistManager;


    /// <summary>
    /// Set in Start, so it refers to the last instance that started.
    /// </summary>
    public static CodeLock inst;
    [NonSerialized]
    public bool isOpen = false;

    public Material positiveMeshMaterial;
    public Material negativeMeshMaterial;

    public List<MeshRenderer> meshIndicators;
    public List<TextMesh> combTexts;
    #endregion

    #region private_fields
    #endregion

    #region unity_callbacks
    public string Name => gameObject.name;

    void Start()
    {
        inst = this;

        DifficultyLevel dif = Difficulty.Get();

        // Returns before combinations are generated and before registering with the persist
        // manager.
        if(dif is Difficulty.Easy)
        {            
            JackUtils.ControllActive(this.gameObject, false);

            isOpen = true;
            return;
        }

        GenerateCombinations();
        // Resolved after generation and before the display updates, so any loaded combinations are
        // what gets shown.
        _scenePersistManager.Resolve(this);

        UpdateText();
        UpdateIndicators();
    }
    #endregion    

    #region methods

    public List<Combination> combinations;
    private void GenerateCombinations()
    {
        
        combinations = new List<Combination>( CombCount );
        for (int i = 0; i < CombCount; i++ )
        {
            Combination comb = new Combination();

            // Draws again until the code differs from every earlier combination. Random.Range with
            // int bounds excludes 10, so each digit is 0-9.
            bool isMatches = false;
            do
            {
                for (int ii = 0; ii < CombLength; ii++)
                    comb.code[ii] = UnityEngine.Random.Range(0, 10);

                isMatches = false;
                for (int comb_i = 0; comb_i < combinations.Count; comb_i++)
                {
                    if (combinations[comb_i].IsMatchTo(comb.code))
                    {
                        isMatches = true;
                        break;
                    }
                }
            }
            while (isMatches);

            combinations.Add(comb);
        }
    }

    public void UpdateText()
    {
        for (int i = 0; i < CombCount; i++)
        {
            var comb = combinations[i].code;
            // The leading empty string makes + concatenate: code [0,4,7,2] shows as "0472" rather
            // than the integer sum 13.
            combTexts[i].text = "" + comb[0] + comb[1] + comb[2] + comb[3];
        }
    }

    public void UpdateIndicators()
    {
        for (int i = 0; i < CombCount; i++)
        {
            meshIndicators[i].sharedMaterial = combinations[i].isEntered ? positiveMeshMaterial : negativeMeshMaterial;
        }
    }

    [ContextMenu("Test()")]
    public void Test()
    {
        for (int i = 0; i < CombCount; i++)
        {
            var comb = combinations[i].code;
            var isEnt = combinations[i].isEntered;
            Debug.Log("comb" + i + " [" + comb[0] + "," + comb[1] + "," + comb[2] + "," + comb[3] + "]  " + isEnt );
        }
    }

    public void OnEnterTrueCombination(Combination comb)
    {
        Debug.Log("OnEnterTrueCombination()");
        // comb must be one of the instances in combinations, because CheckAndUnlock reads the
        // flags on that list.
        comb.isEntered = true;
        UpdateIndicators();

        CheckAndUnlock();
    }

    public void CheckAndUnlock()
    {
        Debug.Log("CheckAndUnlock()");

        // Opens only when every combination is marked entered.
        if (combinations.TrueForAll(a => a.isEntered))
        {
            isOpen = true;
            _cageDoorController.CheckForLocksOpening();
            Debug.Log("IsAllSlotsUnlocked !!!");
        }
    }

    public void Load(Dictionary<string, object> dictionary, bool firstSceneLoad)
    {
        if (!firstSceneLoad)
        {
            // Keys follow Save's format, such as "comb0 code". A missing key throws
            // KeyNotFoundException and a wrong type throws InvalidCastException.
            isOpen = (bool)dictionary["isOpen"];
            Debug.Log("Load() for(;;)");
            combinations = new List<Combination>(CombCount);
            for (int i = 0; i < CombCount; i++)
            {
                Combination comb = new Combination();
                var key = "comb" + i + " code";

                comb.code = (List<int>)dictionary[key];

                key = "comb" + i + " isEntered";
                comb.isEntered = (bool)dictionary[key];

                combinations.Add(comb);
            }
        }
    }

    public Dictionary<string, object> Save()
    {
        var dict = new Dictionary<string, object>();
        dict.Add("isOpen", isOpen);

        for (int i = 0; i < CombCount; i++)
        {
            var comb = combinations[i];

            var key = "comb" + i + " code";
            dict.Add( key, comb.code );

            key = "comb" + i + " isEntered";
            dict.Add(key, comb.isEntered);
        }
        
        return dict;
    }

    public override void Interact()
    {     

        if (!isOpen)
        {
            ViewController.ShowViewItem("UI/CodeLock");                      
        }
    }

    /// <summary>
    /// Read from the InGameUi singleton on every access.
    /// </summary>
    Unity.ActionObjects.ActionBtn _actionBtn { get { return InGameUi.inst.actionBtn; } }
    public override void Execute()
    {
        // The action button is offered only while the lock is closed.
        if (!isOpen)                     
            _actionBtn.Enable();
    }

    #endregion

    #region private_methods
    #endregion

    #region supporting_classes

    public class Combination
    {
        public List<int> code;
        public bool isEntered;
        public Combination()
        {
            code = new List<int>();
            for (int i = 0; i < CombLength;i++ )
                code.Add(0);

            isEntered = false;
        }

        /// <summary>
        /// intArr needs at least CombLength entries; any extra entries are ignored.
        /// </summary>
        public Combination(int[] intArr)
        {
            code = new List<int>();
            for (int i = 0; i < CombLength; i++)
                code.Add(intArr[i]);

            isEntered = false;
        }

        /// <summary>
        /// Compares element by element; lists of different lengths never match.
        /// </summary>
        public bool IsMatchTo(List<int> bComb)
        {
            var aComb = code;
            if (aComb.Count == bComb.Count)
            {
                bool isMatches = true;
                for (int i = 0; i < aComb.Count; i++)
                {
                    if (aComb[i] != bComb[i])
                    {
                        isMatches = false;
                        break;
                    }
                }
                return isMatches;
            }
            else return false;
        }
    }
    #endregion
}
