/*
 * Each public method sends its own message name upward to this object and its parents, where Unity
 * logs an error if nothing handles it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossGeneralAnimationEvent : MonoBehaviour {

	public void FireMainArmament1(){
		transform.SendMessageUpwards ("FirstFire");
	}
	public void FireMainArmament2(){
		transform.SendMessageUpwards ("SecondFire");
	}
	public void FireMainArmament3(){
		transform.SendMessageUpwards ("ThirdFire");
	}
	public void FireMissile(){
		transform.SendMessageUpwards ("OnMissileLauncher");
	}
}
