/*
 * Loops an Animator on request and lets it stop at the end of a cycle instead of partway through
 * the clip.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G5 {
    public class G5DragonAnimCtrl : MonoBehaviour {
        
        bool _stopFlag;
        Animator _animator;

        void Start() {
            _stopFlag = true;
            _animator = gameObject.GetComponent<Animator>();
            _animator.enabled = false;
        }

        void Update() {

        }

        public void onEndOfAnimFrame() {
            if (_stopFlag) {
                _animator.enabled = false;
            } else {
                _animator.Play(0);
            }
        }

        /// <summary>
        /// Hiding only sets the stop flag, so the running cycle finishes; showing starts playback
        /// only if it had stopped. Start must have run first.
        /// </summary>
        public void setShowAnim(bool show) {
            if (show) {
                _animator.enabled = true;
                if (_stopFlag) {
                    _animator.Play(0);
                }
            }
            _stopFlag = !show;
        }
    }
}
