/*
 * Serializable editor data for a multiplier state: a glow flag, an integer range defaulting to 1
 * through 3, and ordered nodes, each pairing a position object with a particle effect.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class monsterMultiplierState
{
    public bool monsterDoesGlow = false;
    public bool isDisplayingInEditor = false;
    public int multiplierRangeFloor = 1;
    public int multiplierRangeCeil = 3;
    public List<monsterMultiplierStateNode> stateNodeList = new List<monsterMultiplierStateNode>();
}

[System.Serializable]
public class monsterMultiplierStateNode
{
    public bool isDisplayingInEditor = false;
    public GameObject statePositionNode;
    public ParticleSystem nodeParticleEffect;
}
