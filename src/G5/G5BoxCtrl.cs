/*
 * Wraps one clickable box. It forwards clicks to its G5BoxChose, shows the reward text and opening
 * animation when given a reward, and can be locked or greyed out; isOpen is what the chooser reads
 * to skip boxes that are already open.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G5 {
    public class G5BoxCtrl : MonoBehaviour {

        G5BoxChose _parent;
        Animator _animator;
        Text _rewardTxt;
        Button _button;

        const string STEATE_OPEN = "open";
        const string STEATE_OPENING = "opening";
        const string STEATE_CLOSE = "close";

        public bool isOpen {
            get;
            private set;
        }

        void Awake() {
            _button = gameObject.GetComponent<Button>();
            _button.onClick.AddListener(onClickBox);

            _animator = gameObject.GetComponent<Animator>();

            _rewardTxt = transform.Find("Text01").GetComponent<Text>();
        }

        void Start() {

        }

        void Update() {

        }

        /// <summary>
        /// The index argument is not stored.
        /// </summary>
        internal void setParent(G5BoxChose parent, int index) {

            _parent = parent;
        }

        /// <summary>
        /// Resets the box for a new round: closed, clickable, reward text hidden and colours
        /// restored.
        /// </summary>
        internal void showBox() {
            isOpen = false;
            gameObject.SetActive(true);
            _button.interactable = true;
            _animator.SetTrigger(STEATE_CLOSE);
            _rewardTxt.gameObject.SetActive(false);
            setGrey(false);
        }

        private void onClickBox() {
            // The pick sound plays even when the chooser rejects the click.
            _parent.onClickBox(this);
            _parent._gameCtrl.mainGame.gameAudio.playSound(G5Audio.Sound_Type.Pick, true); //2016-04-10 按下音效
        }

        internal void setReward(string txt, Color color) {
            // Marks the box open and disables its button so it cannot be clicked again; this is
            // used both for picked boxes and for boxes revealed at the end.
            isOpen = true;
            _rewardTxt.text = txt;
            _rewardTxt.color = color;
            _animator.enabled = true;
            _button.interactable = false;
            _animator.SetTrigger(STEATE_OPENING);
        }


        internal void lockBox() {
            _button.interactable = false;
        }

        internal void setGrey(bool isGrey) {
            // Only direct children that have an Image are tinted; grandchildren keep their colour.
            for (int i = 0; i < transform.childCount; i++) {
                Transform child = transform.GetChild(i);
                Image img = child.GetComponent<Image>();
                if (img != null) {
                    img.color = isGrey ? new Color(0.15f, 0.15f, 0.15f, 1f) : Color.white;
                }
            }
        }
    }
}
