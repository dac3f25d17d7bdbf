using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The auto merge upgrade: from level 1 on, two lobby beasts of one id become one beast of the
/// next id every AutoUnionTime of the current level.
/// </summary>
public class AutoUnion : MonoBehaviour
{
    public void Initialize()
    {
        if (UserProperty.LobbyFuncLevel[eLobbyStatus.AutoUnion].Value >= 1)
        {
            StartAuto();
        }
    }

    public void StartAuto()
    {
        StopAllCoroutines();
        StartCoroutine(autoUnion());
    }

    /// <summary>
    /// Merges the first pair found, or every pair when unionAll. Locked beasts, battle members and
    /// beasts still in their cage (inactive) are left alone, and nothing merges while one is held.
    /// </summary>
    public void ExecuteAutoUnion(bool unionAll)
    {
        LobbyRuler ruler = GameHost.LobbyRuler;
        if (ruler.IsOnClickBeast)
        {
            return;
        }

        Dictionary<int, BeastSpirit> waiting = new Dictionary<int, BeastSpirit>();
        foreach (BeastSpirit spirit in ruler.GetComponentsInChildren<BeastSpirit>())
        {
            BeastData data = spirit.SelfData;
            if (ruler.IsUnionable(data) == false)
            {
                continue;
            }

            BeastSpirit pair;
            if (waiting.TryGetValue(data.ID, out pair) == false)
            {
                waiting.Add(data.ID, spirit);
                continue;
            }
            waiting.Remove(data.ID);

            ruler.UnionBeasts(pair, spirit);

            if (unionAll == false)
            {
                return;
            }
        }
    }

    private IEnumerator autoUnion()
    {
        while (true)
        {
            int level = UserProperty.LobbyFuncLevel[eLobbyStatus.AutoUnion].Value;
            yield return new WaitForSeconds((float)GameHost.GameDB.GetLobbyStatusRawValue(eLobbyStatus.AutoUnion, level));

            ExecuteAutoUnion(unionAll: false);
        }
    }
}
