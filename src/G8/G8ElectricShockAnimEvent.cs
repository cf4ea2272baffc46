using UnityEngine;

namespace G8
{
    /// <summary>
    /// Sits on a symbol's electric shock effect; the symbol it shocks is its handler.
    /// </summary>
    public class G8ElectricShockAnimEvent : MonoBehaviour
    {
        private G8MonsterSprite _monster;

        internal void setHandler(G8MonsterSprite monster)
        {
            _monster = monster;
        }
    }
}
