using System;

/// <summary>
/// What a stage sets up on the battle lane; a row holds from its FromStage up to the next row's.
/// </summary>
[Serializable]
public class StageDB
{
    public long FromStage;
    public Unit[] Wrecks;
    public Unit[] Troops;
    public Unit[] Probs;

    /// <summary>
    /// One placed unit: wrecks name their wreck table ID and stats, troops and props their prefab.
    /// </summary>
    [Serializable]
    public class Unit
    {
        public int ID;
        public string Prefab;
        public eLane Lane;
        public float X;
        public float HP;
        public float Def;
        public long Gold;
        public float Power;
        public bool IsBoss;
        public bool IsRock;
        public eTroopRole Role;
    }
}
