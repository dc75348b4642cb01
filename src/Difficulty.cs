/*
 * Holds the game's difficulty presets and the chosen one. The level list is built once, on first
 * access, with four presets in a fixed order, and each preset is tagged with its index. levelNum
 * is read lazily from PlayerPrefs and written back on each set, and Get returns the preset at that
 * index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Difficulty
{
    public static List<DifficultyLevel> levelsList
    {
        get
        {
            if (_levelsList == null)
            {
                _levelsList = new List<DifficultyLevel>();
                _levelsList.Add(new Ghost());
                _levelsList.Add(new Easy());
                _levelsList.Add(new Normal());
                _levelsList.Add(new Hard());
                // numberInList matches the list index: Ghost 0, Easy 1, Normal 2, Hard 3.
                var num = 0;
                foreach (var difficultyLevel in _levelsList)
                {
                    difficultyLevel.numberInList = num++;
                }
            }
            return _levelsList;
        }
    }

    private static List<DifficultyLevel> _levelsList = null;

    public class Ghost: DifficultyLevel
    {
        public Ghost()
        {
            motherSpd = 0.75f;
            enteranceDelay = 4.5f;
        }

    }

    public class Easy : DifficultyLevel
    {
        public Easy()
        {
            motherSpd = 0.75f;
            enteranceDelay = 4.5f;
        }
        
    }

    public class Normal : DifficultyLevel
    {
        public Normal()
        {
            motherSpd = 1.0f;
            enteranceDelay = 3f;
        }
    }


    public class Hard : DifficultyLevel
    {
        public Hard()
        {
            motherSpd = 1.5f;
            enteranceDelay = 1.5f;
        }
    }

    private static Dictionary<Type, DifficultyLevel> _levelsDict = null;

    /// <summary>
    /// -1 marks a value not yet loaded; the first read of levelNum replaces it with the saved
    /// value.
    /// </summary>
    private static int _levelNum = -1;

    public static DifficultyLevel Get()
    {
        // levelNum has to lie within 0 to 3, the range of the four presets, or the list indexer
        // throws.
        return levelsList[levelNum];
    }
    
    public static int levelNum
    {
        get
        {
            if (_levelNum == -1)
            {
                // With nothing saved, the default 2 selects Normal.
                _levelNum = PlayerPrefs.GetInt($"diffLvlNum_c1", 2);
            }
            return _levelNum;
        }

        set
        {
            _levelNum = value;
            PlayerPrefs.SetInt($"diffLvlNum_c1", _levelNum);
        }
    }
}
