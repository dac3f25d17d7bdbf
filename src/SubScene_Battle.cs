using UnityEngine;

/// <summary>
/// The battle bind of the world scene: the lane, the stage's spawn area and the battle HUD.
/// </summary>
public class SubScene_Battle : MonoBehaviour
{
    public BattleLaneHandler LaneHandler;
    public SpawnArea SpawnArea;
    public FXDeactiveSelf WreckDamagedByBuildingTypeFX;
    public FXDeactiveSelf WreckDamagedByRockTypeFX;

    public UITimeAttack TimeAttack;
    public UIStageSelector StageSelector;
    public Material HUDMaterial;
}
