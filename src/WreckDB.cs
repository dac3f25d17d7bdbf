/*
 * Holds a wreck's prefab as a plain public field.
 */
using UnityEngine;

public class WreckDB
{
    public GameObject Prefab;
}
