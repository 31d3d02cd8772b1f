using System.Collections;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Driver of the Boot scene. Runs AppManager's start-up steps in order, shows each step on the
/// loading label, and loads the menu scene once the storage manager has logged in and loaded the
/// user. A server or game status that reports an error, or a failed config download, stops the
/// boot on the maintenance dialog, whose button reboots.
/// </summary>
public class Loading : MonoBehaviour
{
	// The scene names appear nowhere in the code (only "Boot" does); these are the names the menu
	// and game scenes are given in the build.
	public const string MENU_SCENE = "Menu";
	public const string GAMEPLAY_SCENE = "Gameplay";

	public LoadingStatus loadingStatus;
	public GameObject maintenanceModeDialogPrefab;
	public Transform popupsRoot;

	private bool gameStatusOk = false;

	IEnumerator Start()
	{
		AppManager app = AppManager.Instance;

		SetStatus("Checking server status...");
		yield return StartCoroutine(app.CheckTelbetoStatus());
		// Retry is set when the status file could not be read at all.
		if (app.TelbetoStatus.Retry || app.TelbetoStatus.ErrorCode != (int)zenmetor.Telbeto.TelbetoErrors.NOERROR)
		{
			ShowMaintenanceMode(app.TelbetoStatus.ErrorDescription);
			yield break;
		}

		SetStatus("Checking game status...");
		yield return StartCoroutine(app.CheckGameStatus(OnGameStatusChecked));
		if (!gameStatusOk)
		{
			ShowMaintenanceMode(app.GameStatus.ErrorDescription);
			yield break;
		}

		SetStatus("Downloading game data...");
		SimpleClass<bool> downloadError = new SimpleClass<bool>();
		downloadError.Value = false;
		yield return StartCoroutine(app.InitConfigBundle(downloadError));
		if (downloadError.Value)
		{
			ShowMaintenanceMode(Strings.GetString("The game data could not be downloaded. Please check your connection and try again."));
			yield break;
		}

		SetStatus("Loading fonts...");
		yield return StartCoroutine(app.InitLocalization());

		SetStatus("Loading sounds...");
		yield return StartCoroutine(app.InitSoundManager());

		SetStatus("Loading uniforms...");
		yield return StartCoroutine(app.InitOutfitManager());

		SetStatus("Logging in...");
		yield return StartCoroutine(app.InitStorageManager());

		SetStatus("Loading store...");
		yield return StartCoroutine(app.InitializeIAP());

		SetStatus("Starting...");
		LoadMenu();
	}

	void OnGameStatusChecked()
	{
		gameStatusOk = AppManager.Instance.GameStatus != null && AppManager.Instance.GameStatus.ErrorCode == (int)GameErrors.NOERROR;
	}

	void SetStatus(string text)
	{
		Debug.Log("Loading: " + text);
		if (loadingStatus != null)
		{
			loadingStatus.Set(Strings.GetString(text));
		}
	}

	void ShowMaintenanceMode(string description)
	{
		SetStatus("Server maintenance");
		if (maintenanceModeDialogPrefab == null)
		{
			return;
		}
		GameObject dlgObj = (GameObject)Instantiate(maintenanceModeDialogPrefab);
		dlgObj.transform.parent = popupsRoot;
		dlgObj.transform.localPosition = Vector3.zero;
		dlgObj.transform.localRotation = Quaternion.identity;
		dlgObj.transform.localScale = Vector3.one;
		DialogMaintenanceMode dlg = dlgObj.GetComponent<DialogMaintenanceMode>();
		if (dlg != null)
		{
			if (string.IsNullOrEmpty(description))
			{
				description = Strings.GetString("The game is down for maintenance. Please try again later.");
			}
			dlg.Set(description, Strings.GetString("Maintenance"));
		}
	}

	public static void LoadMenu()
	{
		Application.LoadLevel(MENU_SCENE);
	}

	public static void LoadGameplay()
	{
		Application.LoadLevel(GAMEPLAY_SCENE);
	}
}
