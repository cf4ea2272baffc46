/*
 * Keeps the symbols of four columns in order and drives them once per call to run. Each column
 * list runs from its front, which later symbols stack 118 units above, to its rear.
 * addToSlotColumn appends new symbols behind the last one, and removeSymbol, called from
 * G8MonsterSprite.removeMonster, takes them out again. run measures the time since its previous
 * call, gives every symbol its column's current speed and accelerates columns toward their
 * maximum. Grid indices are row*4 + column, as getSymbolByIndex and resetColumnIndex use them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace G8
{
    public class G8PoolManager
    {
        /// <summary>
        /// One list per column with index 0 as the front; getFrontSymbol and getRearSymbol find
        /// neighbours by list position.
        /// </summary>
        private System.Collections.Generic.List<G8MonsterSprite>[] _slotList;
        /// <summary>
        /// Every registered symbol across all columns, used by randomRock.
        /// </summary>
        private System.Collections.Generic.List<G8MonsterSprite> _allSymbol;

        /// <summary>
        /// Current and maximum drop speed per column, in units per 1/60 s.
        /// </summary>
        private float[] _dropSpeedList = new float[4];
        private float[] _dropMaxSpeedList = new float[4];

        private float _delayStarted;
        /// <summary>
        /// Counts run calls; _lastPlayTime holds the count at the last in-place sound.
        /// </summary>
        private long _loopCount;
        private long _lastPlayTime;


        public G8PoolManager()
        {
            _slotList = new List<G8MonsterSprite>[4];
            _allSymbol = new List<G8MonsterSprite>();
            for (int i = 0; i < 4; i++)
            {
                _slotList[i] = new List<G8MonsterSprite>();
            }
        }

        /// <summary>
        /// Shared instance; the public constructor still allows separate ones.
        /// </summary>
        public static G8PoolManager inst { get { return _inst; } } static G8PoolManager _inst = new G8PoolManager();

        public void init()
        {
            clearAllSymbol();
            _loopCount = 0;
            // Restarts the clock so the first run's offsetTime does not include time spent before
            // init.
            _delayStarted = Time.time;
        }

        public void run()
        {
            float currentTime = Time.time;
            float offsetTime = currentTime - _delayStarted;
            for (int j = 0; j < 4; j++)
            {
                var list = _slotList[j];
                var v = _dropSpeedList[j];
                for (int i = 0; i < list.Count; i++)
                {
                    var m = list[i];
                    // Overwrites each symbol's speed with the column speed before it steps.
                    m.dropSpeed = v;
                    m.run(offsetTime);
                }

                // update drop speed of column
                if (v > 0 && v < _dropMaxSpeedList[j])
                    _dropSpeedList[j] += 0.5f * (offsetTime * 60f);
            }

            _delayStarted = currentTime;
            _loopCount++;
        }

        public void setColumnSpeed(int column, float speed, float maxSpeed)
        {
            _dropSpeedList[column] = speed;
            _dropMaxSpeedList[column] = maxSpeed;
        }

        public void setAllSpeed(float speed, float maxSpeed)
        {
            for (int i = 0; i < 4; i++)
            {
                _dropSpeedList[i] = speed;
                _dropMaxSpeedList[i] = maxSpeed;
            }
        }

        public void clearAllSymbol()
        {
            for (int i = 0; i < 4; i++)
            {
                var list = _slotList[i];
                // Goes backwards, because removeMonster removes the symbol from this same list.
                for (int j = list.Count - 1; j >= 0; j--)
                {
                    var m = list[j];
                    m.removeMonster();
                }
                _slotList[i].Clear();
            }

            _allSymbol.Clear();
        }

        public G8MonsterSprite getSymbolSprite(int type, bool visible = true)
        {
            // New symbol in no column yet: index -1 and active.
            return new G8MonsterSprite(this, type, visible) { index = -1, isActive = true };
        }

        public void addToSlotColumn(G8MonsterSprite monster, int column, bool useCollisionChecked, int offset = 0)
        {
            var list = _slotList[column];

            float posx = G8MonsterConst.getColumnPositionX(column);
            // Spawn y is that of row -(1 + offset); offset 0 uses row -1.
            float posy = G8MonsterConst.getRowPositionY((1 + offset) * -1);
            monster.colIndex = column;
            monster.useCollisionChecked = useCollisionChecked;
            // An empty column takes the spawn point. If the last symbol is more than 118 below it,
            // the newcomer also spawns there and copies its speed. Otherwise it is stacked 118
            // above the last: last at 450 with spawn 500 gives 568.
            if (list.Count == 0)
            {
                monster.setPostionXY(posx, posy);
            }
            else if (list[list.Count - 1].posY < posy - 118f)
            {
                monster.setPostionXY(posx, posy);
                monster.dropSpeed = list[list.Count - 1].dropSpeed;
            }
            else
            {
                monster.setPostionXY(posx, list[list.Count - 1].posY + 118f);
            }

            list.Add(monster);
            _allSymbol.Add(monster);
            // May create the scene object at once, so the symbol's container should already be
            // set.
            monster.updatePostion();
        }


        internal void addToSlotColumnAndIndex(G8MonsterSprite monster, int column, int index, int offset = 0)
        {
            addToSlotColumn(monster, column, false, offset);
            // Collision off, then a slot target, so the symbol falls toward its grid position.
            monster.setDropToSlotIndex(index);
        }

        internal void removeSymbol(G8MonsterSprite monster)
        {
            // Cleared first so updatePostion skips the symbol from now on, even when it is in no
            // column.
            monster.isActive = false;
            if (monster.colIndex != -1)
            {
                var list = _slotList[monster.colIndex];
                if (!list.Remove(monster))
                    Debug.Log("[G51PoolManager] removeMonster fail " + monster.colIndex);
            }

            _allSymbol.Remove(monster);
        }

        internal G8MonsterSprite getFrontSymbol(G8MonsterSprite monster)
        {
            if (monster.colIndex == -1)
                return null;
            var list = _slotList[monster.colIndex];
            int i = list.IndexOf(monster);
            // The first entry, and a symbol not found, have no front.
            return i > 0 ? list[i - 1] : null;
        }

        internal G8MonsterSprite getRearSymbol(G8MonsterSprite monster)
        {
            if (monster.colIndex == -1)
                return null;
            var list = _slotList[monster.colIndex];
            int i = list.IndexOf(monster);
            return (i >= 0 && i + 1 < list.Count) ? list[i + 1] : null;
        }

        internal int getColumnCount(int i)
        {
            return _slotList[i].Count;
        }

        internal List<G8MonsterSprite> getColumnList(int i)
        {
            return _slotList[i];
        }

        internal bool checkAllSymbolStop()
        {
            for (int i = 0; i < 4; i++)
            {
                if (!checkColumnSymbolStop(i))
                    return false;
            }
            return true;
        }

        internal bool checkColumnSymbolStop(int i)
        {
            // A column counts as stopped when each symbol still falling has neither collision nor
            // index checking; free-falling symbols do not hold it up.
            var list = _slotList[i];
            for (int j = 0; j < list.Count; j++)
            {
                var m = list[j];
                if (!m.isDropStopping)
                    if (m.useCollisionChecked || m.useIndexChecked)
                        return false;
            }
            return true;
        }

        internal G8MonsterSprite getSymbolByIndex(int index)
        {
            // The column is index % 4, so index must not be negative.
            var list = _slotList[index % 4];
            for (int i = 0; i < list.Count; i++)
            {
                var m = list[i];
                if (m.index == index)
                    return m;
            }
            return null;
        }

        internal void randomRock()
        {
            if (_allSymbol.Count > 0)
            {
                // Picks any symbol; only a stopped one gets a rock, three run calls later.
                var m = _allSymbol[Random.Range(0, _allSymbol.Count)];
                if (m.isDropStopping)
                    m.delayLazyRock(3);
            }
        }

        internal void playSoundSymbolInPlace()
        {
            // At most one sound per run pass, however many symbols arrive during it.
            if (_lastPlayTime == _loopCount)
                return;
            _lastPlayTime = _loopCount;
            Audio.inst.playSound(Audio.Sound_Type.SymbolInPlace);
        }

        internal void resetAllIndex(bool dropAll = true)
        {
            for (int i = 0; i < 4; i++)
            {
                resetColumnIndex(i, dropAll);
            }
        }

        internal void resetColumnIndex(int i, bool dropAll = true)
        {
            var list = _slotList[i];
            int changed = 0;
            int staticCount = 0;
            for (int j = 0; j < list.Count; j++)
            {
                var m = list[j];
                if (m.isStatic == true)
                    continue;
                // Rows are handed out from 3 downward as row*4 + column, so column 2 gets 14, then
                // 10, 6 and 2. Static symbols keep their index.
                int newIndex = (4 - changed - 1) * 4 + i;

                // Moves the candidate to the next lower row while it is not below the index at
                // list[staticCount]. With list[0] static at 14 in column 2, the next symbol is
                // bumped from 14 to 10.
                while (changed < j && newIndex >= list[staticCount].index)
                {
                    changed++;
                    newIndex = (4 - changed - 1) * 4 + i;

                    while (staticCount + 1 < j && list[staticCount + 1].isStatic == false)
                        staticCount++;
                }

                m.index = newIndex;

                // With dropAll the symbol falls again toward its new slot, with collision on;
                // without it only the index changes.
                if (dropAll)
                {
                    m.useCollisionChecked = true;
                    m.setDropToSlotIndex(m.index);
                    m.setDropChecked(true);
                }
                m.stop();
                changed++;
            }

            // Highest index first, restoring the front-to-rear order the collision checks rely on.
            list.Sort(delegate (G8MonsterSprite a, G8MonsterSprite b)
            {
                return b.index - a.index;
            });
        }

        internal GameObject getMonsterInstantiate(int type)
        {
            
            // Each call builds a new object from the prefab; recycling destroys it again.
            GameObject obj = GameObject.Instantiate(G8MainGame.instance.mainGameUI.SymbolPrefabList[type]);
            return obj;
        }

        internal void recycleMonsterInstantiate(GameObject monster, int type)
        {
            GameObject.Destroy(monster);
        }

        internal GameObject getBombInstantiate()
        {
            // The effect comes from entry 6 of the same prefab list.
            GameObject obj = GameObject.Instantiate(G8MainGame.instance.mainGameUI.SymbolPrefabList[6]);
            return obj;
        }

        internal void recycleBombInstantiate(GameObject obj)
        {
            GameObject.Destroy(obj);
        }
    }
}
