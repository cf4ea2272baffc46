/*
 * Moves one falling symbol down a column each frame and keeps its scene object in step with it.
 * G8PoolManager owns the column order and calls run with the seconds since its previous pass. run
 * advances the fall through dropCheck, then updatePostion copies the stored position to the
 * object. That object is only instantiated once the symbol is active, visible and below y 400.
 * dropCheck falls in one of three ways: toward a fixed grid slot with an overshoot-and-return
 * bounce, stacked 118 units above the symbol in front, or freely until it passes -280 and removes
 * itself. On stopping it reports to G8MainGame through notifySymbolDone, after which a countdown
 * can replay its Normal animation.
 */
using UnityEngine;

namespace G8
{
    [System.Serializable]
    public class G8MonsterSprite
    {
        public int type;

        private G8PoolManager _manager;
        private int _index;
        /// <summary>
        /// -1 means the symbol is in no column, so getFrontMonster and getRearMonster find no
        /// neighbour and removeSymbol skips the column lists.
        /// </summary>
        internal int colIndex = -1;
        internal bool isActive;
        internal bool isStatic;
        private float _posX;
        private float _posY;
        /// <summary>
        /// Units moved per 1/60 s; G8PoolManager.run overwrites it with the column speed before
        /// each step.
        /// </summary>
        private float _dropSpeed = 25f;
        private bool _useDropChecked;
        /// <summary>
        /// True while still falling; false means stopped, which isDropStopping and the pool's stop
        /// checks read.
        /// </summary>
        private bool _useIndexChecked;
        private bool _useCollisionChecked;
        /// <summary>
        /// Number of run calls left before lazyRock fires; -1 or 0 means none is pending.
        /// </summary>
        private int _rockDelay = -1;
        private GameObject _gameObject;
        private G8MonsterAnimEvent _animEvent;
        private GameObject _electricObject;

        private Vector3 _targetPos;
        /// <summary>
        /// Set only when setPostionXY changes a coordinate, so updatePostion writes the transform
        /// only after real movement.
        /// </summary>
        private bool _hasMove;
        private bool _visible;
        /// <summary>
        /// Together with _backSpeed this drives the bounce after reaching _targetPos; _backSpeed
        /// starts positive, sinking past the target, and drops every frame until the symbol rises
        /// back.
        /// </summary>
        private bool _runBackMode;
        private float _backSpeed;
        /// <summary>
        /// Object shown in place of the monster while idle and reactivated on removal; lineBoom
        /// hides it again.
        /// </summary>
        private GameObject _bindAnim;
        private bool _isBoom;
        private GameObject _container;

        /// <summary>
        /// Starts in free fall: drop checking on, no slot target and no collision, so the symbol
        /// falls until removed unless a caller sets one of the modes.
        /// </summary>
        public G8MonsterSprite(G8PoolManager manager, int itemType, bool visible)
        {
            this._manager = manager;
            this._visible = visible;
            _useIndexChecked = false;
            _useCollisionChecked = false;
            _useDropChecked = true;
            _backSpeed = 0;
            _runBackMode = false;
            _isBoom = false;
            isStatic = false;
            this.type = itemType;
        }

        public float posX { get { return _posX; } }

        public float posY { get { return _posY; } }

        public int index
        {
            set
            {
                // Keeps the animation handler's copy in step; createMonster copies it again when
                // the object is built later.
                _index = value;
                if (_animEvent != null)
                    _animEvent.index = _index;
            }
            get { return _index; }
        }

        public bool useCollisionChecked
        {
            get { return _useCollisionChecked; }
            set { _useCollisionChecked = value; }
        }

        internal bool isDropStopping { get { return !_useDropChecked; } }

        private G8MainGame mainGame
        {
            get { return G8MainGame.instance; }
        }

        public float dropSpeed
        {
            get { return _dropSpeed; }
            set { _dropSpeed = value; }
        }

        public bool useIndexChecked
        {
            get { return _useIndexChecked; }
            set { _useIndexChecked = value; }
        }

        public bool isBoom
        {
            get { return _isBoom; }
        }

        private void createMonster()
        {
            // Does nothing if the object already exists, the symbol is hidden, or type is outside
            // the prefab list. _container must already be set through addToSlot, since it is
            // dereferenced below.
            if (_gameObject != null || !_visible || type < 0 || type >= mainGame.mainGameUI.SymbolPrefabList.Length)
                return;

            _gameObject = _manager.getMonsterInstantiate(type);

            _animEvent = _gameObject.GetComponent<G8MonsterAnimEvent>();
            _animEvent.index = _index;
            _animEvent.init(this);
            _gameObject.SetActive(true);
            _gameObject.transform.SetParent(_container.transform);
            _gameObject.transform.SetAsFirstSibling();
            _gameObject.transform.localScale = Vector3.one;
            // Enters the idle state, which hides the new object again when a bind object is set.
            idle();
        }

        private void createElectric()
        {
            if (_electricObject != null)
                return;

            // Needs _gameObject, because the effect goes under the same parent at the monster's
            // local position; it stays inactive until lineBoom shows it.
            _electricObject = _manager.getBombInstantiate();
            _electricObject.GetComponent<G8ElectricShockAnimEvent>().setHandler(this);
            _electricObject.transform.SetParent(_gameObject.transform.parent, false);
            _electricObject.SetActive(false);
            _electricObject.transform.localScale = Vector3.one;
            _electricObject.transform.localPosition = _gameObject.transform.localPosition;
        }

        internal void setDropChecked(bool val)
        {
            _useDropChecked = val;
            _backSpeed = 0;
            _runBackMode = false;
        }


        public void removeMonster()
        {
            // Stops falling and cancels any pending rock, then unregisters from the pool, which
            // also clears isActive so updatePostion does nothing afterwards.
            _useDropChecked = false;
            _rockDelay = -1;
            _manager.removeSymbol(this);

            if (_electricObject != null)
            {
                _manager.recycleBombInstantiate(_electricObject);
                _electricObject = null;
            }

            if (_bindAnim != null)
            {
                _bindAnim.SetActive(true);
                _bindAnim = null;
            }

            if (_gameObject != null)
            {
                // Detaches the handler before the object is handed back to the pool.
                _animEvent.init(null);
                _manager.recycleMonsterInstantiate(_gameObject, type);
                _gameObject = null;
                _animEvent = null;
            }
        }

        internal void setPostionXY(float posX, float posY)
        {
            // Unchanged coordinates leave _hasMove alone, so no transform write happens.
            if (_posX == posX && _posY == posY)
                return;

            _posX = posX;
            _posY = posY;
            _hasMove = true;

        }

        internal void updatePostion()
        {
            if (!isActive || !_hasMove)
                return;

            // Lazy creation: the object is built the first time the symbol's y is below 400.
            if (_gameObject == null && _posY < 400)
            {
                createMonster();
            }

            _hasMove = false;
            if (_gameObject == null)
                return;

            var p = _gameObject.transform.localPosition;
            // Floored to whole units, so 10.7 is drawn at 10.
            p.x = Mathf.Floor(_posX);
            p.y = Mathf.Floor(_posY);
            _gameObject.transform.localPosition = p;
        }

        public void reset()
        {
            _isBoom = false;
            stop();
        }

        public void stop()
        {
            idle();
            if (_animEvent != null)
                _animEvent.stop();
        }

        public void idle()
        {
            if (_animEvent != null)
            {
                _animEvent.Play("Normal", false);
            }

            // With a bind object set, the monster object is hidden and the bind object stands in
            // for it.
            if (_bindAnim != null)
            {
                _bindAnim.SetActive(true);
                if (_gameObject != null)
                    _gameObject.SetActive(false);
            }

            if (_electricObject != null)
                _electricObject.SetActive(false);
        }

        public void lazyRock()
        {
            // Clears the countdown so run does not fire it again.
            this._rockDelay = -1;
            if (_animEvent != null)
            {
                _animEvent.Play("Normal", true);
            }
        }

        public void addToSlot(GameObject container)
        {
            _container = container;
        }

        public void run(float offsetTime)
        {
            // While falling the rock countdown is not advanced. Otherwise a delay of 3 set by
            // randomRock fires on the third later call.
            if (_useDropChecked)
            {
                dropCheck(offsetTime);
            }

            else if (_rockDelay > 0)
            {
                _rockDelay--;
                if (_rockDelay == 0)
                    lazyRock();
            }

            updatePostion();
        }

        private float runBack(float offsetTime, float tPosY)
        {
            // Returns the next y during the bounce. While the stepped y stays below the target the
            // step is taken; once a step would reach or pass the target from below, the symbol
            // snaps to it, the bounce ends and the stop is reported.
            float movement = _backSpeed * (offsetTime * 60f);
            if (_targetPos.y > tPosY - movement)
            {
                tPosY -= movement;
            }
            else
            {
                tPosY = _targetPos.y;
                _useDropChecked = false;
                _backSpeed = 0;
                _runBackMode = false;
                stopAtDropBottom();
            }

            return tPosY;
        }

        private void checkAndPlayStopSound()
        {
            _manager.playSoundSymbolInPlace();
        }

        private void dropCheck(float offsetTime)
        {
            float tPosX = _posX;
            float tPosY = _posY;
            // Speed is per 1/60 s, so at 30 fps (offsetTime about 0.033) a speed of 25 moves about
            // 50 units.
            float movement = _dropSpeed * (offsetTime * 60f);

            //Apply fixed position when indexChecked
            if (_useIndexChecked)
            {

                if (_runBackMode)
                {
                    // Steps first, then slows by 1 per 1/60 s, so the sinking shrinks and turns
                    // into a rise.
                    tPosY = runBack(offsetTime, tPosY);
                    _backSpeed -= 1 * (offsetTime * 60f);
                }
                else if (_targetPos.y < tPosY - movement)
                {
                    tPosY -= movement;
                }
                else if (tPosY != _targetPos.y)
                {
                    // Arrival frame: snap to the target, start the bounce at one eighth of the
                    // drop speed and take its first step. With dropSpeed 40, _backSpeed is 5, and
                    // at 60 fps the symbol ends 5 below the target. The sound plays at most once
                    // per pool pass.
                    tPosY = _targetPos.y;
                    _runBackMode = true;
                    _backSpeed = _dropSpeed / 8;
                    tPosY = runBack(offsetTime, tPosY);

                    checkAndPlayStopSound();
                }
                else
                {
                    // Already exactly on the target: stop without bouncing.
                    _useDropChecked = false;
                    stopAtDropBottom();
                }

            }
            //Check collision , stop when top is not null
            else if (_useCollisionChecked)
            {
                var front = getFrontMonster();
                if (front != null && front.useCollisionChecked)
                {
                    // Within one symbol height (118) of the one in front, the symbol is pinned
                    // exactly 118 above it. It only stops once the front one has stopped, so a
                    // column settles from its front outward.
                    if (tPosY - front.posY <= 118f)
                    {
                        if (tPosY != front.posY + 118f)
                        {
                            tPosY = front.posY + 118f;
                        }

                        if (front.isDropStopping)
                        {
                            _useDropChecked = false;
                            stopAtDropBottom();
                        }
                    }
                    else
                    {
                        tPosY -= movement;
                    }
                }
                else if (tPosY - movement <= G8MonsterConst.getRowPositionY(3))
                {
                    // Nothing collidable in front: land on row 3's y.
                    tPosY = G8MonsterConst.getRowPositionY(3);  // row 3
                    _useDropChecked = false;
                    stopAtDropBottom();
                }
                else
                {
                    tPosY -= movement;
                }
            }
            else
            {
                // Free fall ends by removing the symbol once it is below -280; the check uses the
                // position before this step.
                if (tPosY < -280f)
                {
                    removeMonster();
                    return;
                }
                tPosY -= movement;
            }
            setPostionXY(tPosX, tPosY);
            // A symbol still falling cancels any scheduled rock.
            if (_useDropChecked)
            {
                _rockDelay = -1;
            }
        }

        private void stopAtDropBottom()
        {
            // Reached from every stopping branch of dropCheck and runBack.
            mainGame.notifySymbolDone(this);
        }

        public void lineBoom()
        {
            // Marks the symbol as won and cancels rocking. The visuals are only shown when the
            // object exists, and a bind object is hidden so the monster shows through.
            _isBoom = true;
            _rockDelay = -1;
            if (_animEvent != null)
            {
                _gameObject.SetActive(true);
                _animEvent.Play("Win", true);
                createElectric();
                _electricObject.SetActive(true);
                var eleAni = _electricObject.GetComponent<Animator>();
                eleAni.Play("Sb_fx");
                eleAni.enabled = true;

                if (_bindAnim != null)
                {
                    _bindAnim.SetActive(false);
                }
            }
        }

        public void setDropToSlotIndex(int index)
        {
            _index = index;

            // -1 drops slot targeting, so dropCheck falls back to collision or free fall; any
            // other index aims at its grid position.
            if (index == -1)
            {
                _targetPos = Vector3.zero;
                _useIndexChecked = false;
            }
            else
            {
                _targetPos = G8MonsterConst.getIndexGridPosition(index);
                _useIndexChecked = true;
            }
        }

        internal void hideElectric()
        {
            if (_electricObject != null)
                _electricObject.SetActive(false);
        }

        internal G8MonsterSprite getFrontMonster()
        {
            return _manager.getFrontSymbol(this);
        }

        internal G8MonsterSprite getRearMonster()
        {
            return _manager.getRearSymbol(this);
        }

        internal void delayLazyRock(int v)
        {
            _rockDelay = v;
        }

        ~G8MonsterSprite()
        {
        }

        internal void bindAnim(GameObject gameObject)
        {
            this._bindAnim = gameObject;
        }
    }
}
