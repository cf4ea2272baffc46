using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 建立網站帳號: account, password and its confirmation. Sends CreateWebSiteAccount with the
/// account as BindID and the password hashed as LoginMgr.loginAccount does; the raw password is
/// never sent or kept.
/// </summary>
public class CreateAccount : MonoBehaviour {

	private InputField accountInput;
	private InputField passwordInput;
	private InputField confirmInput;

	private string account;
	private string passwordHash;

	void Awake(){
		accountInput = transform.Find("InAccount").GetComponent<InputField>();
		passwordInput = transform.Find("InPassword").GetComponent<InputField>();
		confirmInput = transform.Find("InConfirm").GetComponent<InputField>();
		transform.Find("CreateBtn").GetComponent<Button>().onClick.AddListener(onClickCreate);
		transform.Find("Button_x").GetComponent<Button>().onClick.AddListener(closeUI);
	}

	public void openCreateAccountUI(){
		gameObject.SetActive(true);
		transform.SetAsLastSibling();
		accountInput.text = string.Empty;
		passwordInput.text = string.Empty;
		confirmInput.text = string.Empty;
	}

	private void onClickCreate(){
		// An empty field or a confirmation that differs sends nothing.
		if(accountInput.text == string.Empty || passwordInput.text == string.Empty || passwordInput.text != confirmInput.text){
			TopLayer_AudioPool.instance.Wronging();
			return;
		}
		TopLayer_AudioPool.instance.PlatformStandard_Click();

		account = accountInput.text;
		passwordHash = GoldenUtility.getHashStr(passwordInput.text);

		Dictionary<string, string> d = new Dictionary<string, string>();
		d["BindID"] = account;
		d["Password"] = passwordHash;
		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.CreateWebSiteAccount, d);
	}

	/// <summary>
	/// The account was created: it is saved for the next login, the profile's lock button goes
	/// away, and on the login screen the game logs in with it.
	/// </summary>
	public void createAccountCB(){
		Fantasy.instance.data.account = account;
		Fantasy.instance.data.password = passwordHash;
		Fantasy.instance.playerData.isCreatedWebSiteAccount = 1;
		// The profile's lock button goes away when the profile is open; a closed one reads the
		// account state when it opens.
		if(Layer.instance.playerInfo.gameObject.activeSelf){
			Layer.instance.setAccountPwd();
		}
		gameObject.SetActive(false);

		if(LoginMgr.instance != null){
			LoginMgr.instance.loginLobby();
		}
	}

	private void closeUI(){
		TopLayer_AudioPool.instance.Exit_Click();
		gameObject.SetActive(false);
	}
}
