using UnityEngine;
using System.Collections;

/// <summary>
/// One friend entry: name, lazily loaded picture, and either a button or a checkbox callback.
/// </summary>
public class FacebookFriendCheckbox : MonoBehaviour {
	public UILabel NameLabel;
	public UITexture PictureTexture;
	
	FacebookFriendData _facebookFriendData;
	System.Action<FacebookFriendData> _callback;	//not used for checkboxes
	System.Action<FacebookFriendData, bool> _checkboxClickedCallback;	//for checkboxes
	bool pictureLoaded;
	float _pictureLoadDelay;
	
	/// <summary>
	/// pictureLoadDelay is in seconds; the picture is not requested here but when the object
	/// becomes enabled.
	/// </summary>
	public void Set( FacebookFriendData facebookFriendData, System.Action<FacebookFriendData> callback, System.Action<FacebookFriendData,bool> checkboxClickedCallback, float pictureLoadDelay ){
		_facebookFriendData = facebookFriendData;
		_callback = callback;
		_checkboxClickedCallback = checkboxClickedCallback;
		_pictureLoadDelay = pictureLoadDelay;
		
		if( NameLabel != null ){
			NameLabel.text = _facebookFriendData.name;
		}
	}
	
	//Can be fired by a UIButton (not for checkbox)
	public void DoAction(){
		if( _callback != null ) _callback( _facebookFriendData );
	}
	
	void OnEnable(){
		// Set must be called before enabling or no load starts. Once a picture is loaded it is not
		// fetched again; disabling midway stops the coroutine, so the next enable retries.
		if( ( PictureTexture != null ) && ( _facebookFriendData != null) && (!pictureLoaded) ){
			StartCoroutine( LoadPicture() );
		}
	}
	
	IEnumerator LoadPicture(){
		yield return new WaitForSeconds( _pictureLoadDelay );	//this delay gives the screen animation time to play; if we attempt to load while animating the animation is choppy
		WWW www = new WWW( _facebookFriendData.pictureUrl );
		yield return www;
		PictureTexture.material.mainTexture = www.texture;
		PictureTexture.MakePixelPerfect();
		pictureLoaded = true;
	}
	
	//Can be fired by a UIButton (for checkboxes)
	public void OnCheckboxActivate( bool active ){
		if( _checkboxClickedCallback != null ) _checkboxClickedCallback( _facebookFriendData, active );
	}
	
	public FacebookFriendData GetFacebookFriendData(){
		return _facebookFriendData;
	}
}
