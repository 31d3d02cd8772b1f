/*
 * Loads the player data list from an XML text asset in the asset bundles and stores it on the
 * storage manager. It makes no server call, yet it still requires a login.
 */
using UnityEngine;
using zenmetor.Telbeto;
using System.Xml.Serialization;
using System.IO;
using Zenmetor.AssetBundles;

public class LoadPlayerDataListAction : GameAction
{
	public LoadPlayerDataListAction() { }

	public override void Start()
	{
		base.Start();

		Debug.Log ("Loading player list");
		
		if (Telbeto.Instance.loginType == LoginType.NONE) {
			Terminate();
			return;
		}

		string path = string.Format("Assets/Configs/XML/PlayerDataList.xml");
		TextAsset textAsset = AssetBundles.Load(path) as TextAsset; 
		// A missing asset still finishes the action and leaves PlayerDataList as it was.
		if (textAsset != null) {
			MemoryStream stream = new MemoryStream(textAsset.bytes, false);
			var xmlSerializer = new XmlSerializer(typeof(PlayerDataList));
			PlayerDataList playerDataList = xmlSerializer.Deserialize(stream) as PlayerDataList;
			AppManager.Instance.StorageManager.PlayerDataList = playerDataList;
			stream.Close();
		}

		Finish();
	}
}
