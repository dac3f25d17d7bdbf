using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Puts the beasts of the lane slots on the battle lane, the first slot in front.
/// </summary>
public class BattleBeastGenerator
{
    private const float BEAST_GAP_X = 3f;

    public List<Beast> GenerateBeasts { get; private set; }
    public BeastFinder Finder { get; private set; }

    public BattleBeastGenerator()
    {
        GenerateBeasts = new List<Beast>();
        Finder = new BeastFinder(GenerateBeasts);
    }

    public void Generate(Transform parent)
    {
        GenerateBeasts.Clear();
        var scaler = new BattleBeastScaler();
        var groundY = GameHost.BattleLaneHandler[eLane.Ground].y;

        foreach (var slot in UserProperty.BeastSlots.OrderBy(pair => pair.Key))
        {
            var data = slot.Value;
            var beast = Object.Instantiate(Resources.Load<Beast>("BattleBeast/" + data.ID), parent);
            beast.transform.position = new Vector3(-slot.Key * BEAST_GAP_X, groundY, 0f);
            beast.transform.localScale = scaler.FindBeastScale(data.ID, data.Role);
            beast.StaminaGauge.transform.localScale = scaler.FindBeastGaugeScale(data.ID, data.Role);
            beast.Initialize(data, slot.Key);
            // Beasts joining while an affect is on get it too.
            InGameAffect.Instance.ApplyAffect(beast);
            GenerateBeasts.Add(beast);
        }
        GameHost.ReloadBattleBeastStamina();
    }

    public class BeastFinder
    {
        private List<Beast> beasts;

        public BeastFinder(List<Beast> _beasts)
        {
            beasts = _beasts;
        }

        /// <summary>
        /// Null when no beast stands on the lane in the range.
        /// </summary>
        public List<Beast> FindBeastsInRange(float startX, float endX)
        {
            var found = beasts.FindAll(beast => !beast.PlayStatus.IsStandBy && startX <= beast.transform.position.x && beast.transform.position.x <= endX);
            return found.Count > 0 ? found : null;
        }

        /// <summary>
        /// The front beast in the range, the one closest to the wrecks.
        /// </summary>
        public Beast FindClosestBeast(float startX, float endX)
        {
            var found = FindBeastsInRange(startX, endX);
            if (found == null)
                return null;
            return found.OrderByDescending(beast => beast.transform.position.x).First();
        }
    }
}
