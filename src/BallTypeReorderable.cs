/*
 * Concrete serializable subclass that lets Unity store a reorderable BallType list.
 */
using GarnoNo;
using UnityEngine;
using System;

[Serializable]
public class BallTypeReorderable : ReorderableList<BallType> { }
