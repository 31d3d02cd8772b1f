/*
 * Keeps this component in the shell manager's shared help-item list while a watched sprite's
 * offset centre lies inside the UI camera's orthographic view, and drops it when the centre moves
 * outside. Start finds the camera and caches its bounds once. After that, Update measures the
 * sprite each frame and adds or removes this component. Disabling or destroying the component also
 * removes it.
 */
using UnityEngine;

public class HelpItemVisibilityManager : MonoBehaviour
{
	public UISprite sprite;
	public float xOffset = 0f;
	public float yOffset = 0f;
	
	private Camera orthoRenderCamera;
	private Bounds cameraBounds;
	
	public void Start()
	{
		UICamera uiCamera = UICamera.FindCameraForLayer(gameObject.layer);
        orthoRenderCamera = (uiCamera != null) ? uiCamera.cachedCamera : NGUITools.FindCameraForLayer(gameObject.layer);
		
		// The bounds are cached only here, so a camera that moves or resizes after Start is still
		// tested against its old view.
		cameraBounds = orthoRenderCamera.OrthographicBounds();
	}
	
	/// <summary>
	/// Called when the script is disabled
	/// </summary>
	public void OnDisable()
	{
		TryRemove();
	}
	
	/// <summary>
	/// Called when the script is destroyed
	/// </summary>
	public void OnDestroy()
	{
		TryRemove();
	}
	
	public void Update()
	{
		// While the sprite is missing or inactive, list membership is left as it was.
		if (sprite != null && sprite.cachedGameObject.activeInHierarchy)
		{
			Bounds absoluteBounds = NGUIMath.CalculateAbsoluteWidgetBounds(sprite.gameObject.transform);

			Vector3 adjustedCenter = new Vector3(absoluteBounds.center.x + xOffset,
			                                     absoluteBounds.center.y + yOffset,
			                                     absoluteBounds.center.z);
			
			// Only x and y are tested, so the sprite's depth never affects visibility.
			if (cameraBounds.Contains2D(adjustedCenter))
			{
				TryAdd();
			}
			else
			{
				TryRemove();
			}
		}
	}
	
	private void TryAdd()
	{
		// The Contains check stops this component from being added again on every frame it stays
		// visible.
		if (ShellManager.Instance != null && !ShellManager.Instance.helpItemVisibilityList.Contains(this))
		{
			ShellManager.Instance.helpItemVisibilityList.Add(this);
		}
	}
	
	private void TryRemove()
	{
		if (ShellManager.Instance != null && ShellManager.Instance.helpItemVisibilityList.Contains(this))
		{
			ShellManager.Instance.helpItemVisibilityList.Remove(this);
		}
	}
}
