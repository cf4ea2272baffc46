/*
 * Sends numbered commands to a server as form posts and passes the replies on through events. send
 * builds a request with the account fields, a timestamp, a hash and the JSON data, and refuses a
 * command already pending. It records the command in postDict and postList before posting. Update
 * ages pending commands and handles those older than TIME_OUT. WaitForRequest parses the reply,
 * clears the matching pending entries and raises onEvent with each result and its command number.
 * URL is protected and set outside this class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class WebService : MonoBehaviour 
{
	/// <summary>
	/// Seconds a command may stay pending.
	/// </summary>
	public const float TIME_OUT = 30;
	protected string URL;
	/// <summary>
	/// Maps each pending command to seconds since it was sent; postList holds the same commands so
	/// Update can iterate them.
	/// </summary>
	public Dictionary<string,float> postDict = new Dictionary<string, float>();
	public List<string> postList = new List<string>();
	public delegate void PostEvent(object data,long comm);
	public delegate void RemoveCommEvent(string comm);
	public event PostEvent onEvent;
	public event RemoveCommEvent onRemoveComm;

	protected void send(int comm,Dictionary<string,string> dataDict){

		string data = Json.Serialize(dataDict);
		Dictionary<string,string> reqDict = new Dictionary<string, string>();
		// Whole seconds since the Unix epoch in UTC, also part of the hash.
		string time = ((int)System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1,0,0,0,System.DateTimeKind.Utc)).TotalSeconds).ToString();
		
		string strComm = comm.ToString();
		// Only one request per command number can be pending.
		if(postDict.ContainsKey(strComm)||postList.Contains(strComm)){
			return;
		}

		string lang = Fantasy.instance.data.language;
		// Hashes the account fields, timestamp, token, a fixed string, command, language and data
		// into one value sent as Key5.
		string key = GoldenUtility.getHashStr (Fantasy.instance.data.account+Fantasy.instance.data.password+time+Fantasy.instance.data.token+"HASH_SALT_PLACEHOLDER"+strComm+lang+data);
		
		reqDict.Add ("Key1",Fantasy.instance.data.account);
		reqDict.Add ("Key2",Fantasy.instance.data.password);
		reqDict.Add ("Key3",time);
		reqDict.Add ("Key4",Fantasy.instance.data.token);
		reqDict.Add ("Key5",key);
		reqDict.Add ("Language", lang);
		reqDict.Add ("Comm",strComm);
		reqDict.Add ("Data",data);
		reqDict.Add ("Ver",GoldenUtility.getAppVersion().ToString());
		
		Debug.Log ("Send Command : " + strComm);
		postDict.Add (strComm,0);
		postList.Add(strComm);
		Post(reqDict,URL);
	}


	void Update(){
		if(postDict.Count>0){
			foreach(string comm in postList){
				postDict[comm] += Time.deltaTime;
				// Outside gamescene, and for command "10000", an expired command is logged,
				// dropped and reported through onRemoveComm. Otherwise a message box clears every
				// pending command.
				if(postDict[comm]>TIME_OUT){
					if(Fantasy.instance.getSceneName() == "gamescene" && comm != "10000") {
						Layer.instance.messageBox.setMessageBox(Tables.instance.stringTable.getString("100") +"Error :" + comm, false, Fantasy.instance.enterStartScene, true);
						postDict.Clear();
						postList.Clear();
						return;
					}
					Debug.LogWarning("Lose Command : " + comm);
					if(postDict.ContainsKey(comm)){
						postDict.Remove(comm.ToString());
					}
					if(postList.Contains(comm)){
						postList.Remove(comm.ToString());
						
						if(onRemoveComm!=null){
							onRemoveComm(comm);
						}
					}
					// Returns right after the list changes, because continuing the foreach would
					// throw; at most one command expires per frame.
					return;
				}
			}
		}
	}

	protected WWW Post(Dictionary<string,string> post,string url){
		WWWForm form = new WWWForm();
		foreach(KeyValuePair<string,string> key in post){
			form.AddField(key.Key,key.Value);
		}
		// Supplying a form makes WWW send a POST.
		WWW www = new WWW (url,form);
		StartCoroutine (WaitForRequest(www));
		return www;
	}

	private IEnumerator WaitForRequest(WWW www){

			yield return www;
			// An empty reply shows a message and stops.
			if(www.text == string.Empty) {
				Layer.instance.messageBox.setMessageBox(Tables.instance.stringTable.getString("100"), false, Fantasy.instance.enterStartScene, true);
				yield break;
			}

			// A reply whose URL no longer matches the current URL is ignored.
			if(www.url != URL){
				yield break;
			}
			object retDeserialize = Json.Deserialize(www.text);
			List<object> Result = (List<object>)retDeserialize;


			// A reply that doesn't parse to a list is treated as an error string; only the two
			// texts below show a message.
			if(Result == null) {
				string errorMsg = www.text;
				Debug.LogWarning (errorMsg);

				if (errorMsg == "Error -4") {
					Layer.instance.messageBox.setMessageBox(Tables.instance.stringTable.getString("100"), false, Fantasy.instance.enterStartScene, true);
				}
				else if (errorMsg == "Error -3") {
					Layer.instance.messageBox.setMessageBox(Tables.instance.stringTable.getString("145"), false, Fantasy.instance.enterStartScene, true);
				}

				yield break;

			}

			foreach(Dictionary<string,object> val in Result){
				string valStr = string.Empty;
				object Data = val["Data"];
				// MiniJSON parses integers as long, hence the cast.
				long comm = (long)val["Comm"];
				
				if(postDict.ContainsKey(comm.ToString())){
					postDict.Remove(comm.ToString());
				}
				if(postList.Contains(comm.ToString())){
					postList.Remove(comm.ToString());
				}
				
				Debug.Log ("GetCommand : " + comm);
				Debug.Log ("CommandData : " + Data);

				// Data is either a JSON string needing a second parse or an already parsed object.
				if(valStr.GetType() == Data.GetType()){
					valStr = (string)val["Data"];
					object ret = Json.Deserialize(valStr);
					Dictionary<string,object> dict = (Dictionary<string,object>)ret;

					// An Error key shows a message, but onEvent is still raised.
					if(dict.ContainsKey("Error")){
						Layer.instance.messageBox.setMessageBox(Tables.instance.stringTable.getString("100"), false, Fantasy.instance.enterStartScene, true);
					}
					
					if (onEvent != null) {
						onEvent (ret,comm);
					}
				}else{
					
					Dictionary<string,object> dict = (Dictionary<string,object>)Data;
					if(dict.ContainsKey("Error")){
						Layer.instance.messageBox.setMessageBox(Tables.instance.stringTable.getString("100"), false, Fantasy.instance.enterStartScene, true);
					}
					
					if (onEvent != null) {
						onEvent (Data,comm);
					}
				}
				
			}
	}
	
}
