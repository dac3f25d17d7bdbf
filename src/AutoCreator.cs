using System.Collections;
using UnityEngine;

/// <summary>
/// The auto summon upgrade: from level 1 on, the creator summons by itself every AutoCreateTime
/// of the current level.
/// </summary>
public class AutoCreator : MonoBehaviour
{
    public void Initialize()
    {
        if (UserProperty.LobbyFuncLevel[eLobbyStatus.AutoCreate].Value >= 1)
        {
            StartAuto();
        }
    }

    public void StartAuto()
    {
        StopAllCoroutines();
        StartCoroutine(autoCreate());
    }

    private IEnumerator autoCreate()
    {
        while (true)
        {
            int level = UserProperty.LobbyFuncLevel[eLobbyStatus.AutoCreate].Value;
            yield return new WaitForSeconds((float)GameHost.GameDB.GetLobbyStatusRawValue(eLobbyStatus.AutoCreate, level));

            SubScene_Lobby lobby = GameHost.Bind.Lobby;
            lobby.BeastCreator.SummonBeast(lobby.GetRandomPosInsideFence(3f));
        }
    }
}
