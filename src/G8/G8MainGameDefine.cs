using UnityEngine;

namespace G8
{
    /// <summary>
    /// 定義 constant和enum(主遊戲定義)
    /// </summary>
    public class G8MainGameDefine : MonoBehaviour
    {

        /// <summary>
        /// 拉霸的賠率表(賠率表陣列語法)
        /// </summary>
        [Header("配置賠率表")]
        public float[] OddsTable;

    }
}
