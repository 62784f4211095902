/*
 * Gives the generic ReorderableList a concrete, serializable type for BaseDifficultyScript
 * entries.
 */
using System;
using GarnoNo;
using UnityEngine;

[System.Serializable]
public class ReorderableBaseDifficultyScript : ReorderableList<BaseDifficultyScript>
{
    
}
