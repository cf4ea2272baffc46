/*
 * Animates one reel cell. While it spins, each run call moves it by a speed that grows per frame.
 * Each time the position passes a multiple of the 150-unit image height, the two child images pass
 * their sprites along, so the strip looks endless. After stopSpin, the next two wraps bring in the
 * final symbol and then start a short overshoot that ends with the cell snapped to 0 and reported
 * to its G5SymbolSlotCtrl. The cell also shows and clears its symbol's win animation and its
 * listen and special frames.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace G5
{
    public class G5SymbolCell : MonoBehaviour
    {
        public int index { get { return _index; } }
        public int symbolId { get; private set; }
        public bool isPlay { get; private set; }
        public bool isListening { get; private set; }
        public bool isSpecialMode { get; private set; }


        private const float IMAGE_HEIGHT = 150f;
        /// <summary>
        /// The spin starts at -5, so the cell first rises a little, then speeds up by 1 per frame
        /// to 30 as it moves down.
        /// </summary>
        private const float SPEED_DROP_Y_BEGIN = -5f;
        private const float SPEED_DROP_Y_MAX = 30f;
        private const float SPEED_DROP_ACCELERATION_Y = 1f;
        private const float SPEED_BACK_BEGIN = 5f;
        private const float SPEED_BACK_ACCELERATION_Y = 1f;

        private RectTransform _rectTransform;
        private int _index;

        /// <summary>
        /// Accumulated scroll distance; _showY is the local y actually shown, -(posY % 150).
        /// </summary>
        private float _posY;

        private float _showY;

        private float _curSpeed;

        private bool _moveFlag;
        private bool _randFlag;
        private bool _stopFlag;
        /// <summary>
        /// 0 means stop requested, 1 final symbol loaded, 2 overshooting back, 3 settled.
        /// </summary>
        private int _stopStep;
        Image[] _imageList;

        private G5SymbolSlotCtrl _control;

        /// <summary>
        /// Read through _control, so setControl must run before Start, which already needs it for a
        /// random sprite.
        /// </summary>
        private G5MainGame mainGame
        {
            get
            {
                return _control.mainGame;
            }
        }

        Transform _animTrans;

        private float posY
        {
            get
            {
                return _posY;
            }
            set
            {
                // Equal values return early, so no redraw is flagged and no wrap is tested.
                if (_posY == value)
                {
                    return;
                }
                _posY = value;

                _moveFlag = true;
                // Example: posY 148 shows -148; moving to 152 shows -2, which is greater than
                // -148, so a wrap is detected. A negative posY such as -5 shows +5.
                float check = - (_posY % IMAGE_HEIGHT);
                // Requiring positive speed keeps the brief upward start and the return of the
                // overshoot from triggering sprite swaps.
                if (check > _showY && _curSpeed > 0)
                {
                    onSymbolOutOfRange();
                }
                _showY = check;
            }
        }

        GameObject _listenFrame;
        GameObject _specialFrame;

        void Start()
        {
            _rectTransform = gameObject.GetComponent<RectTransform>();
            _imageList = new Image[2];
            // Children named "0" and "1" must exist; image 1 stays hidden until a spin starts.
            for (int i = 0; i < 2; i++) // 上個, 原始
            {
                _imageList[i] = transform.Find(i.ToString()).GetComponent<Image>();
            }
            _imageList[1].gameObject.SetActive(false);
            _imageList[1].sprite = getRandomSymbolSprite();
        }

        internal void setListenFrame(GameObject listenFrame)
        {
            _listenFrame = listenFrame;
        }
        internal void setSpecialFrame(GameObject specialFrame)
        {
            _specialFrame = specialFrame;
        }
        internal void run()
        {
            if (!isPlay)
            {
                return;
            }
            // Normalizes the per-frame constants: at the target frame rate this is 1, and at half
            // that rate each step counts double.
            float deltaTime = Time.deltaTime * Application.targetFrameRate;

            if (_stopFlag)
            {
                // Once the final symbol has passed (step 2), the speed drops by 1 per frame from 5
                // down through 0 to negative values, so the cell moves on and then comes back.
                if (_stopStep > 1)
                {
                    _curSpeed -= SPEED_DROP_ACCELERATION_Y * deltaTime;
                }
                else if (_curSpeed < SPEED_DROP_Y_MAX)
                {
                    _curSpeed += SPEED_DROP_ACCELERATION_Y * deltaTime;
                }
            }
            else
            {
                if (_curSpeed < SPEED_DROP_Y_MAX)
                {
                    _curSpeed += SPEED_DROP_ACCELERATION_Y * deltaTime;
                }
            }

            float diffY = _curSpeed * deltaTime;
            // When the next step would go below 0 on the way back, the cell snaps to exactly 0 and
            // the spin ends.
            if (_stopStep > 1 && diffY < 0f && posY + diffY < 0f)
            {
                _stopStep++;
                posY = 0f;
                stopEnd();
            }
            else
            {
                posY += diffY;
            }
            updateView();
        }

        /// <summary>
        /// Writes the transform only when posY changed since the last draw.
        /// </summary>
        private void updateView()
        {
            if (!_moveFlag)
            {
                return;
            }
            _moveFlag = false;
            Vector2 pos = _rectTransform.localPosition;
            pos.y = _showY;
            _rectTransform.localPosition = pos;
        }

        /// <summary>
        /// showSymbolAnim stops any pending hide before this new one starts, so only the latest
        /// timer runs.
        /// </summary>
        internal void showSymbolAnimInTime(float time)
        {
            showSymbolAnim();
            StartCoroutine("delayHideAnim", time);
        }

        IEnumerator delayHideAnim(float time)
        {
            yield return new WaitForSeconds(time);
            clearSymbolAnim();
        }

        internal void showSymbolAnim()
        {
            clearSymbolAnim();
            StopCoroutine("delayHideAnim");
            // The prefab is picked by symbolId, so setFinalSymbolId must have been called with an
            // id inside symbolAnimList.
            GameObject symbolAnim = Instantiate(mainGame.mainGameUI.symbolAnimList[symbolId]);
            symbolAnim.transform.SetParent(_animTrans);
            symbolAnim.transform.localPosition = Vector3.zero;
            symbolAnim.transform.localScale = Vector3.one;
            _imageList[0].gameObject.SetActive(false);
        }

        internal void clearSymbolAnim()
        {
            showSpecialFrame(false);
            _imageList[0].gameObject.SetActive(true);
            if (_animTrans == null)
            {
                return;
            }
            // Destroys every animation instance under the anim parent, from the last child to the
            // first.
            for (int i = _animTrans.childCount - 1; i >= 0; i--)
            {
                Object.Destroy(_animTrans.GetChild(i).gameObject);
            }
        }

        internal void showListenFrame(bool show)
        {
            if (_listenFrame != null)
            {
                _listenFrame.SetActive(show);
            }
            // isListening is tracked even when no frame object is set; showing it also plays the
            // Tin sound.
            isListening = show;
            if (show)
            {
                mainGame.gameAudio.playSound(G5Audio.Sound_Type.Tin, true);
            }
        }

        internal void showSpecialFrame(bool show)
        {
            if (_specialFrame != null)
            {
                _specialFrame.SetActive(show);
            }
            isSpecialMode = show;
        }

        internal void setControl(G5SymbolSlotCtrl control, int index)
        {
            _index = index;
            _control = control;
        }
        internal void startSpin()
        {
            // Resets all stop state and starts at the initial negative speed; random sprites keep
            // flowing until the stop sequence.
            _randFlag = true;
            isPlay = true;
            _stopFlag = false;
            _curSpeed = SPEED_DROP_Y_BEGIN;
            _stopStep = 0;
            isListening = false;
            _imageList[1].gameObject.SetActive(true);
        }

        internal void stopSpin()
        {
            // Only arms the stop; the real change happens on the next two wraps in
            // onSymbolOutOfRange.
            _stopFlag = true;
            _stopStep = 0;
        }

        private Sprite getSymbolSprite(int symbolId)
        {
            // Ids beyond the sprite list log a warning and yield a null sprite.
            if (symbolId >= mainGame.mainGameUI.symbolList.Count)
            {
                Debug.LogWarning("undefined symbolId " + symbolId);
                return null;
            }
            return mainGame.mainGameUI.symbolList[symbolId];
        }

        private Sprite getRandomSymbolSprite()
        {
            // The integer overload of Random.Range excludes its upper bound, giving 0 to
            // maximumSymbol - 1.
            return getSymbolSprite(Random.Range(0, mainGame.gameRunData.maximumSymbol));
        }

        /// <summary>
        /// Must be set before the first wrap after stopSpin, which loads this id's sprite.
        /// </summary>
        internal void setFinalSymbolId(int symbolId)
        {
            this.symbolId = symbolId;
        }

        internal void setAnimTrans(Transform animTrans)
        {
            this._animTrans = animTrans;
        }

        /// <summary>
        /// Hides the incoming image and the listen frame, marks the cell idle so run does nothing
        /// more, and notifies the controller.
        /// </summary>
        private void stopEnd()
        {
            showListenFrame(false);
            _imageList[1].gameObject.SetActive(false);
            _randFlag = false;
            isPlay = false;
            _control.notifyStopEnd(this, true);
        }

        /// <summary>
        /// Image 0 always takes image 1's sprite. On stop step 0, image 1 gets the final symbol; on
        /// step 1 that symbol reaches image 0 and the overshoot begins.
        /// </summary>
        private void onSymbolOutOfRange(int front = 0, int after = 1)
        {
            if (_stopFlag)
            {
                if (_stopStep == 0)
                {
                    _imageList[front].sprite = _imageList[after].sprite;
                    _imageList[after].sprite = getSymbolSprite(symbolId);
                    _stopStep++;
                }
                else if (_stopStep == 1)
                {
                    _imageList[front].sprite = _imageList[after].sprite;
                    _imageList[after].sprite = getRandomSymbolSprite();
                    _curSpeed = SPEED_BACK_BEGIN;
                    // Assigns the field directly, bypassing the setter, so this reset into 0–150
                    // triggers no wrap or redraw. For example, 302 becomes 2.
                    _posY %= IMAGE_HEIGHT;
                    _stopStep++;
                    mainGame.gameAudio.playSound(G5Audio.Sound_Type.SymbolInPlace, true);
                }
            }
            else
            {
                _imageList[front].sprite = _imageList[after].sprite;
                if (_randFlag)
                {
                    _imageList[after].sprite = getRandomSymbolSprite();
                }
            }
        }
    }
}
