/*
 * Fills a log line with text and an echo copy of it, stretches its background to the text height,
 * and shows a player panel with name and photo only when batter data is passed.
 */
using UnityEngine;

public class LogEntry : MonoBehaviour
{
	public GameObject Background;
	public UILabel TextLabel;
	public UILabel TextEchoLabel;
	
	public GameObject PlayerInfo;
	public UITexture PictureTexture;
	public UILabel PlayerNameLabel;
	
	public void Setup(string text, PlayerData batterData = null)
	{
		if (TextLabel != null) {
			TextLabel.text = text;
		}
		
		if (TextEchoLabel != null) {
			TextEchoLabel.text = text;
		}
		
		if (Background != null) {
			Vector3 scale = Background.transform.localScale;
			// The scale is multiplied onto the current value, so a label two lines tall
			// (relativeSize.y 2) doubles the height, and each further Setup call multiplies again.
			scale.y *= TextLabel.relativeSize.y;
			Background.transform.localScale = scale;
		}
		
		if (PlayerInfo != null)
		{
			if (batterData != null)
			{
				PlayerInfo.SetActive ( true );
				
				if ( PictureTexture != null )
				{
					// The photo loads as a coroutine on this component and fills the texture when
					// it finishes.
					StartCoroutine( ImageLoader.LoadPlayerImage ( batterData, PictureTexture ) );
				}
				if ( PlayerNameLabel != null )
				{
					PlayerNameLabel.text = string.Format("{0} {1}",batterData.Firstname,batterData.Lastname);
				}
			}
			else
			{
				PlayerInfo.SetActive ( false );
			}
		}
	}
}
