/*
 * Shows a contest invitation banner with the inviter's picture and text, and lets the player join
 * or dismiss it. openUI reads a list where index 0 is the head ID, 1 the Facebook ID, 2 the
 * leading text and 4 the contest type, and then starts loading the picture. Once the picture is
 * set, showUI moves the banner into view, unless the contest screen is active, and schedules
 * exitUI after five seconds. Follow sends EnterContest with the stored contest type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Contest 招待メッセージ
/// </summary>
public class ContestInviteUI : MonoBehaviour {

	[SerializeField]
	private Image headImg = null;
	[SerializeField]
	private Text inviteTxt = null;

	private string contestType;

	// Use this for initialization
	private void Start () {
		// inviteTxt is assigned here, so openUI only works after Start has run.
		inviteTxt = transform.Find ("Text").GetComponent<Text> ();
		transform.Find ("Button_follow").GetComponent<Button> ().onClick.AddListener (onClickFollow);
		transform.Find ("Button_x").GetComponent<Button> ().onClick.AddListener (onClickX);
	}

	public void openUI(List<object> _data) {
		// _data[0] must be a boxed long. It is unboxed first and then narrowed to int.
		StartCoroutine(setHeadImg(headImg.gameObject,_data[1].ToString(),(int)(long)_data[0]));
		inviteTxt.text =  (_data[2].ToString () + Tables.instance.stringTable.getString("3000023"));
		contestType = _data [4].ToString ();
	}

	/// <summary>
	/// Sets the head image and shows the UI.
	/// </summary>
	private IEnumerator setHeadImg(GameObject headObj,string fbID,int headID) {
		Image headImg = headObj.GetComponent<Image> ();
		// An empty Facebook ID falls back to the built-in head sprite at index headID.
		if (fbID != string.Empty) {
			WWW img = new WWW (GoldenUtility.getFaceBookPictureURL (fbID));
			yield return img;
			headImg.sprite = Sprite.Create (img.texture, new Rect (0, 0, img.texture.width, img.texture.height), Vector2.zero);
		} else {
			headImg.sprite = Fantasy.instance.headImgList [headID];
		}
		showUI ();
	}

	private void showUI(){
		// When the contest screen is active, the banner is neither moved nor scheduled to hide.
		if (!FantasyLobby.instance.contest.isActiveAndEnabled) {
			transform.localPosition = new Vector3 (0, -284, 0);
			Invoke ("exitUI", 5.0f);
		}
	}

	private void onClickFollow(){
		TopLayer_AudioPool.instance.PlatformStandard_Click ();
		transform.localPosition = new Vector3 (0, -584, 0);
		var kv = new Dictionary<string, string> ();
		kv.Add ("ContestType", contestType);
		FantasyService.intstance.sendCommand (FantasyEnum.eC2S.EnterContest, kv);
	}

	private void onClickX(){
		TopLayer_AudioPool.instance.Exit_Click ();
		exitUI ();
	}

	/// <summary>
	/// UIを退出
	/// </summary>
	private void exitUI(){
		transform.localPosition = new Vector3 (0, -584, 0);
	}

	public void OnDestroy() {
		// Cancels the auto-hide that showUI may have scheduled.
		CancelInvoke ("exitUI");
	}
}
