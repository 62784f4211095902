/*
 * Asset types for each level's look: LevelSettings holds an ordered list of LevelSetup assets,
 * each with colours and a time speed.
 */
using GarnoNo;
using System;
using UnityEngine;

[Serializable]
public class ReorderableLevelSetup : ReorderableList<LevelSetup>
{
}

public class LevelSettings : ScriptableObject
{
	public ReorderableLevelSetup Levels;
}

public class LevelSetup : ScriptableObject
{
	public Color BackgroundColor;
	public Color BallColor;
	public Color RoadColor;
	public Color TopBarColor;
	public Color TopBarColor2;
	public Color RingColor;
	public float TimeSpeed = 1f;
}
