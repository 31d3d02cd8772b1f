using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the stack of open dialogs so the device back key closes the topmost one. With no dialog
/// open, the back key goes to the active shell menu, or pauses a game in progress. Created on
/// first use and kept across scene loads.
/// </summary>
public class BackKeyManager : MonoBehaviour
{
	private static BackKeyManager instance = null;

	public static BackKeyManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("BackKeyManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<BackKeyManager>();
			}
			return instance;
		}
	}

	private List<GameObject> stack = new List<GameObject>();
	private GameObject uiReferenceCamera = null;

	/// <summary>
	/// Set by the in-game HUD while its pause dialog is open.
	/// </summary>
	public bool IsPaused { get; set; }

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public void AddToStack(GameObject dialog)
	{
		stack.Remove(dialog);
		stack.Add(dialog);
	}

	public void RemoveFromStack(GameObject dialog)
	{
		stack.Remove(dialog);
	}

	/// <summary>
	/// The camera of the scene's UI. Back key presses are ignored while it is inactive.
	/// </summary>
	public void SetUIReferenceCamera(GameObject camera)
	{
		uiReferenceCamera = camera;
	}

	void Update()
	{
		if (!Input.GetKeyDown(KeyCode.Escape))
		{
			return;
		}
		if (uiReferenceCamera != null && !uiReferenceCamera.activeInHierarchy)
		{
			return;
		}

		// Destroyed dialogs leave null entries; they are dropped before the top is taken.
		stack.RemoveAll(go => go == null);
		if (stack.Count > 0)
		{
			UIDialog dialog = stack[stack.Count - 1].GetComponent<UIDialog>();
			if (dialog != null)
			{
				dialog.Close();
			}
		}
		else if (ShellManager.Instance != null && ShellManager.Instance.ActiveMenu != null)
		{
			ShellManager.Instance.ActiveMenu.OnBack();
		}
		else if (GameplayManager.Instance != null)
		{
			GameplayManager.Instance.OnApplicationPause(true);
		}
	}
}
