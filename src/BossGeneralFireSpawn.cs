/*
 * Holds two public transform lists and has no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossGeneralFireSpawn : MonoBehaviour {


	public List<Transform> BindLauncherFireSpawns;

	public List<Transform> BindMainArmamentsFireSpawns;

}
