/*
 * Returns the current world position of the listed transform at an index, which must be in range
 * or the list throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossFireSpawn : MonoBehaviour {

	public List<Transform> BindFireSpawns;


	public Vector3 this[int index] {
		get {
			var pos = BindFireSpawns [index].position;
			return pos;
		}
	}
}
