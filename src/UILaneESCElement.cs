/*
 * Holds the icon image of one pooled entry that UILaneESCPool fills and shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILaneESCElement : MonoBehaviour {
    public Image Icon;
}
