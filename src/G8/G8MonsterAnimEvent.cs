/*
 * Drives the Animator on one symbol image and puts back the image's first sprite when animation is
 * turned off. init must run before Play or stop, since both use the Animator it caches. Play
 * switches and restarts states. onEndOfAnimation and stop record that the clip has finished.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G8
{
    /// <summary>
    /// 符號動畫事件控制
    /// </summary>
    public class G8MonsterAnimEvent : MonoBehaviour 
    {
        public const string ANIMATION_STATUS_WIN = "Win";
        public const string ANIMATION_STATUS_NORMAL = "Normal";


        public int index = 0;


        private Animator _monsterAnim = null;
        private string _lastState = null;
        private bool _isPlaying = false;
        private bool _isPlayFinish = false;

        private Sprite _imageSprite = null;

        public bool isPlaying { get { return _isPlaying; } }

        /// <summary>
        /// Marks the clip finished so that the next enabled Play restarts from time 0. Before init
        /// it replays the object's own Animator from the start; after the Normal state it disables
        /// the Animator and restores the cached sprite.
        /// </summary>
        public void onEndOfAnimation()
        {
            _isPlaying = false;
            _isPlayFinish = true;

            if (_monsterAnim == null)   // 自己沙盒模式
            {
                this.gameObject.GetComponent<Animator>().Play(0, -1, 0);
            }
            else
            {
                if (_lastState == ANIMATION_STATUS_NORMAL)
                {
                    _monsterAnim.enabled = false;
                    resetToDefaultImage();
                }
            }
        }

        public void closeSelf()
        {
            this.gameObject.SetActive(false);
        }

        internal void init(G8MonsterSprite monster)
        {
            _monsterAnim = this.gameObject.GetComponent<Animator>();

            // The first init caches the Image's current sprite as the default; later calls restore
            // that cached sprite instead.
            if (this._imageSprite == null)
            {
                _imageSprite = this.gameObject.GetComponent<Image>().sprite;
            }
            else
            {
                resetToDefaultImage();
            }
        }

        internal void Play(string stateName, bool enabled)
        {
            // The clip restarts from normalized time 0 when the state changes, or when a finished
            // clip is enabled again; otherwise Play continues the current state without resetting
            // its time.
            if (_lastState != stateName || (enabled && _isPlayFinish))
            {
                _lastState = stateName;
                if (enabled)
                {
                    _isPlayFinish = false;
                }
                else
                {
                    // Playing with enabled false shows the default sprite, and the Animator is
                    // disabled below.
                    resetToDefaultImage();
                }

                _monsterAnim.Play(stateName, -1, 0);
            }
            else
            {
                _monsterAnim.Play(stateName);
            }

            _isPlaying = enabled;
            _monsterAnim.enabled = enabled;
        }

        private void resetToDefaultImage()
        {
            Image img = this.gameObject.GetComponent<Image>();
            img.sprite = this._imageSprite;
        }

        /// <summary>
        /// Records Normal as finished, so any later enabled Play restarts from time 0.
        /// </summary>
        public void stop()
        {
            _lastState = ANIMATION_STATUS_NORMAL;
            this._isPlaying = false;
            this._isPlayFinish = true;
            _monsterAnim.enabled = false;
            resetToDefaultImage();
        }
    }
}
