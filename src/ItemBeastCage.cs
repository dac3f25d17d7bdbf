using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The cage a summoned beast arrives in: it falls to the spawn point, lets the beast out and goes
/// back to its pool through OnFinish.
/// </summary>
public class ItemBeastCage : MonoBehaviour
{
    public float FallSpeed = 30f;

    public Action<ItemBeastCage> OnFinish;

    public void DropCage(BeastSpirit spirit, Vector2 landPos)
    {
        StopAllCoroutines();
        StartCoroutine(drop(spirit, landPos));
    }

    private IEnumerator drop(BeastSpirit spirit, Vector2 landPos)
    {
        Vector2 pos = this.transform.position;
        while (pos.y > landPos.y)
        {
            yield return null;
            pos.y = Mathf.Max(landPos.y, pos.y - FallSpeed * Time.unscaledDeltaTime);
            this.transform.position = pos;
        }

        // The beast may have left the lobby while the cage fell.
        if (spirit != null)
        {
            spirit.transform.position = landPos;
            spirit.gameObject.SetActive(true);
            // The summon's lock holds only while it is caged.
            spirit.SelfData.IsLock = false;
            spirit.DisplayLockInfo();
            spirit.SetCurrentState(ePawnState.Lobby_Idle);
        }

        if (OnFinish != null)
        {
            OnFinish(this);
        }
    }
}
