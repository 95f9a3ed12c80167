/*
 * Serializable record pairing a location with enemies and their spawn positions.
 */
using UnityEngine;

[System.Serializable]
public struct checkpoint
    {
    public float location;
    public GameObject[] enemies;
    public Vector3[] spawnLocations;
    }
