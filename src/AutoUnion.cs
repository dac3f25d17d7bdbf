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
            int nextID = getNextID(data.ID);
            if (data.IsLock || data.IsBattleMember || nextID == 0)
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

            // Merge luck: at its chance the merge jumps one grade further.
            double jumpChance = GameHost.GameDB.GetLobbyStatusRawValue(eLobbyStatus.UnionUpgradeChance, UserProperty.LobbyFuncLevel[eLobbyStatus.UnionUpgradeChance].Value);
            if (Random.value < jumpChance && getNextID(nextID) != 0)
            {
                nextID = getNextID(nextID);
            }

            Vector3 pos = pair.transform.position;
            ruler.RemoveBeastBaby(pair);
            ruler.RemoveBeastBaby(spirit);
            ruler.AddNewBeastSpirit(nextID, pos, 1f, ePawnState.Lobby_Spawn);
            ruler.RequestAnnounceNewBeast(nextID);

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

    // The next grade is the lowest table id above the beast's mutant, which is its id + 1; 0 when
    // the beast is the last grade.
    private static int getNextID(int id)
    {
        int next = 0;
        foreach (int key in GameHost.GameDB.BeastDic.Keys)
        {
            if (key > id + 1 && (next == 0 || key < next))
            {
                next = key;
            }
        }
        return next;
    }
}
