/*
 * Shows one friend row with a name and a picture downloaded from the friend's picture URL, and
 * hands the friend's data to a callback when the row's action fires.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class FacebookFriend : MonoBehaviour
{
	public UILabel NameLabel;
	public UITexture PictureTexture;
    FacebookFriendData _facebookFriendData;
	Action<FacebookFriendData> _callback;
	bool pictureLoaded = false;
    float _pictureLoadDelay;
	public void Set(FacebookFriendData facebookFriendData, Action<FacebookFriendData> callback, float pictureLoadDelay)
	{
		_facebookFriendData = facebookFriendData;
		_callback = callback;
        _pictureLoadDelay = pictureLoadDelay;
		if(NameLabel != null)
		{
			NameLabel.text = _facebookFriendData.name;
		}

	}
	
	void OnEnable()
	{
		if(PictureTexture != null && _facebookFriendData != null)
		{
			// Loading starts only from OnEnable, so a row enabled before Set gave it data waits
			// for a later enable. pictureLoaded is set only after the texture arrives.
			if(!pictureLoaded)
			{
                StartCoroutine(LoadPicture());
			}
		}
	}

    IEnumerator LoadPicture()
    {
        yield return new WaitForSeconds(_pictureLoadDelay);
        WWW www = new WWW(_facebookFriendData.pictureUrl);

        yield return www;

        PictureTexture.material.mainTexture = www.texture;

        PictureTexture.MakePixelPerfect();

        pictureLoaded = true;
    }

	public void DoAction()
	{
		if(_callback != null)
		{
			_callback(_facebookFriendData);
		}
	}
    
}
