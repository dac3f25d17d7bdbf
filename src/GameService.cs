using UnityEngine;

namespace Allanex.Service
{
    /// <summary>
    /// The platform's game service; sign-in stands in as a printed line and never succeeds here.
    /// </summary>
    public class GameService
    {
        public void Initialize()
        {
            Debug.Log("game service: not signed in");
        }
    }
}
