/*
 * Fixed layout and rule data for a 4x4 symbol grid: cell size and origin, out-of-range bounds,
 * locked cells, ten pay lines listed as grid indices (four rows, four columns, two diagonals),
 * symbol ids and spin speeds. The static helpers turn a column and row, or a flat row-major index,
 * into a cell position, with x growing to the right and y falling downward.
 */
using UnityEngine;

namespace G8
{
    /// <summary>
    /// Monster Slot 的共同變數定義
    /// </summary>
    public class G8MonsterConst
    {
        public const int SLOT_MAX_COLUMN = 4;   // 最多欄數
        public const int SLOT_MAX_ROW = 4;      // 最多列數
        public const int SLOT_MAX_LINE = 10;    // 最多可能中間規則數
        
        public const float SYMBOL_WIDTH = 127.0f;       // 符號寬度
        public const float SYMBOL_HEIGHT = 118.0f;      // 符號高度

        public const float SLOT_STAGE_BASE_X = -168.0f;    // 初始位置 X
        public const float SLOT_STAGE_BASE_Y = 232.0f;     // 初始位置 Y

        /// <summary>
        /// Row 3 sits at y -122, so -280 lies below the grid and 400 lies above row 0 at 232.
        /// </summary>
        public const float SLOT_STAGE_OUTSIDE_BOTTOM_Y = -280.0f; // 超出使用範圍 Y - 底端
        public const float SLOT_STAGE_OUTSIDE_TOP_Y = 400.0f;  // 超出使用範圍 Y - 頂端

        /// <summary>
        /// In row-major order, indices 0, 3, 12 and 15 are the four corners of the 4x4 grid.
        /// </summary>
        public readonly static int[] BONUS_LOCK_INDEX_LIST = new int[] { 0, 3, 12, 15 }; // 老虎機 Bonus Game 鎖定位子

        /// <summary>
        /// 拉霸的賠率表符號號碼(賠率表陣列語法宣告方法)
        /// </summary>
        public readonly static int[][] LINE_SYMBOL_LIST = new int[][]{
            new int[]{      0,1,2,3     },
            new int[]{      4,5,6,7     },
            new int[]{      8,9,10,11   },
            new int[]{      12,13,14,15 },
            new int[]{      0,4,8,12    },
            new int[]{      1,5,9,13    },
            new int[]{      2,6,10,14   },
            new int[]{      3,7,11,15   },
            new int[]{      0,5,10,15   },
            new int[]{      12,9,6,3    }
        }; // 線路規則

        
		// 拉霸的賠率表上的符號號碼
		public const int SLOT_BAR_SYMBOL_NONE = -1;		// 保留格
		public const int SLOT_BAR_SYMBOL_WILD = 0;		// W百搭(小鎮符)
        public const int SLOT_BAR_SYMBOL_1 = 1;			// ex:荷魯斯，中間範圍牌剩下
        public const int SLOT_BAR_SYMBOL_2 = 2;			// ex:貓，最上面牌剩下
        public const int SLOT_BAR_SYMBOL_3 = 3;			// ex:甲蟲，中下牌剩下
        public const int SLOT_BAR_SYMBOL_4 = 4;			// ex:鷹，最外圍牌剩下
        public const int SLOT_BAR_SYMBOL_JP = 5;		// JP大blank(jp小gift)
        public const int SLOT_BAR_SYMBOL_KIND = 6;		// ex:symbol_card/STAR/GOLD(特殊symbol)

        /// <summary>
        /// Shares the value 6 with SLOT_BAR_SYMBOL_KIND, so a symbol id compared against either
        /// constant matches the same symbols.
        /// </summary>
        public const int SLOT_ELECTRIC = 6;				// 電(跟之前的民族版不同定義)

        public const float SYMBOL_SPEED_BEGIN = 0f;			// 開始轉動符號的速度
        public const float SYMBOL_SPEED_PATCH = 10f;		// 轉動符號補齊的速度
        public const float SYMBOL_SPEED_BONUS_PATCH = 15f;	// 轉動符號補齊的速度(BonusGame)
        public const float SYMBOL_SPEED_NORMAL = 50f;		// 轉動符號的速度(一般主遊戲)
        public const float SYMBOL_SPEED_BONUS = 45f;			// 轉動符號的速度(免費遊戲)
        public const float SYMBOL_SPEED_ACCELERATE = 0.5f;	// 拉霸延緩停止所需要累積的速度

        public const float SYMBOL_BACKMODE_ACCELERATE = 1.0f;    //背景播放速度

        // 取得依序的 Symbol 位子
        public static Vector3 getIndexGridPosition(int index)
        {
            // Column = index % 4 and row = index / 4. Example: index 6 gives column 2, row 1, so x
            // = -168 + 127*2 = 86 and y = 232 - 118 = 114.
            return getGridPosition((index % SLOT_MAX_COLUMN), (index / SLOT_MAX_ROW));
        }

        //Symbol列補間
        public static Vector3 getGridPosition(int column, int row)
        {
            // Row 0 is the top row at y 232, and each later row is one symbol height lower; column
            // 3 lands at x 213.
            Vector3 result = new Vector3(
                SLOT_STAGE_BASE_X + SYMBOL_WIDTH * column,
                SLOT_STAGE_BASE_Y - SYMBOL_HEIGHT * row
                );
            return result;
        }

        public static float getColumnPositionX(int column)
        {
            return SLOT_STAGE_BASE_X + SYMBOL_WIDTH * column;
        }

        public static float getRowPositionY(int row)
        {
            return SLOT_STAGE_BASE_Y - SYMBOL_HEIGHT * row;
        }
    }
}
