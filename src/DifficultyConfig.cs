/*
 * Per-level difficulty settings (the mother's speed and entrance delay) and a ScriptableObject
 * asset, created from the Config menu, that holds the list of levels.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DifficultyLevel
{
    public string name;
    public int numberInList;

    public float motherSpd = 1f;
    public float enteranceDelay = 3f;
}

[CreateAssetMenu(fileName = "DifficultyConfig", menuName = "Config/Difficulty config")]
public class DifficultyConfig : ScriptableObject
{
    public List<DifficultyLevel> levelsList;
}
