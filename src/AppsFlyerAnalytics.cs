using System;
using UnityEngine;

namespace Allanex.Service
{
    /// <summary>
    /// The game's analytics; the SDK's send stands in as one printed line per event.
    /// </summary>
    public class AppsFlyerAnalytics
    {
        private const string lastPlayKey = "LastPlayTime";

        public void SendEvent(eAnalyticsEventType type)
        {
            this.send(type.ToString(), "");
        }

        /// <summary>
        /// Sends the minutes since the previous start and remembers this one.
        /// </summary>
        public void SendGameRePlayIntervalTimeEvent()
        {
            DateTime now = DateTime.UtcNow;
            string last = PlayerPrefs.GetString(lastPlayKey, "");
            if (last.Length > 0)
            {
                double minutes = (now - DateTime.FromBinary(long.Parse(last))).TotalMinutes;
                this.send("RePlayInterval", ((int)minutes).ToString());
            }
            PlayerPrefs.SetString(lastPlayKey, now.ToBinary().ToString());
        }

        public void SendBeastChangeToMutantEvent(int mutantID)
        {
            this.send("BeastChangeToMutant", mutantID.ToString());
        }

        private void send(string name, string value)
        {
            Debug.Log("analytics: " + name + " " + value);
        }
    }
}
