/*
 * Coroutines that show a named image by reading it from a local cache under the files path first,
 * and downloading it from Config.PlayerPhotosURL when that read fails. A successful download is
 * written to the cache under the same name, so the next load of that name is served locally. One
 * Load overload puts the texture on a UITexture and shows or hides it. The other passes the
 * texture, or null on failure, to a callback together with the name. The LoadPlayerImage overloads
 * pass the player's image name through.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ImageLoader
{
	public class ImageInfo
	{
		public string imageName;
		public UITexture target;
	}
	
	public static IEnumerator Load(string imageName, UITexture target)
	{
		string url = Config.PlayerPhotosURL + imageName;
        string localPath = System.IO.Path.Combine(AJavaTools.GameInfo.GetFilesPath(), imageName);
		
		Debug.Log ("Trying to load from local file: " + localPath);
		
		// A missing cache file shows up as an error on this request, and that error is what
		// selects the download path below.
		WWW localWww = new WWW ("file://" + localPath);
		
		yield return localWww;
		
		if (localWww.error == null)
		{
			// Load from cache due to success
			Debug.Log ("Loaded from local path: " + localPath);
			
        	if (target != null)
			{
				target.mainTexture = localWww.texture;
				target.gameObject.SetActive(true);
			}
		}
		else
		{
			// Try to load from the internet chump!!!
			Debug.Log (imageName + " not found in cache, loading from " + url);
		
			WWW www = new WWW (url);
			
			yield return www;
			
			if (string.IsNullOrEmpty(www.error))
			{			
				//Loaded the image successfully from the net
				Debug.Log("Successfully loaded picture from " + url);
                if (target != null)
				{
					target.mainTexture = www.texture;
					target.gameObject.SetActive(true);
				}

			    Debug.Log ("Storing picture locally as " + localPath);
				
                //create the file, save to local cache
    			File.WriteAllBytes(localPath, www.bytes);
				
				if (File.Exists(localPath))
					Debug.Log ("File is in cache now");
			}
			else
			{
				Debug.Log ("Could not load picture.  Showing default.");
                // On a failed download the target is hidden, not left showing whatever texture it
                // had before.
                if (target != null)
					target.gameObject.SetActive(false);
			}	

			www.Dispose();
		}
				
		localWww.Dispose();
	}
	
	public static IEnumerator Load(string imageName, Action<Texture2D, string> LoadCallback)
	{
		string url = Config.PlayerPhotosURL + imageName;
        string localPath = System.IO.Path.Combine(AJavaTools.GameInfo.GetFilesPath(), imageName);
		
		Debug.Log ("Trying to load from local file: " + localPath);
		
		WWW localWww = new WWW ("file://" + localPath);
		
		yield return localWww;
		
		if (localWww.error == null)
		{
			// Load from cache due to success
			Debug.Log ("Loaded from local path: " + localPath);
			
			if (LoadCallback != null)
			{
				LoadCallback(localWww.texture, imageName);
				// Cleared after its single call; it is a local parameter, so this only guards
				// later code in this coroutine.
				LoadCallback = null;
			}
		}
		else
		{
			// Try to load from the internet chump!!!
			Debug.Log (imageName + " not found in cache, loading from " + url);
		
			WWW www = new WWW (url);
			
			yield return www;
			
			if (string.IsNullOrEmpty(www.error))
			{			
                Debug.Log ("Storing picture locally as " + localPath);
				
                //create the file, save to local cache
    			File.WriteAllBytes(localPath, www.bytes);
				
				if (File.Exists(localPath))
					Debug.Log ("File is in cache now");
				
				if (LoadCallback != null)
				{
					LoadCallback(www.texture, imageName);
					LoadCallback = null;
				}
			}
			else
			{
				Debug.Log ("Could not load picture.  Showing default.");
				
				if (LoadCallback != null)
				{
					// A null texture tells the caller that the image came from neither the cache
					// nor the network.
					LoadCallback(null, imageName);
					LoadCallback = null;
				}
			}	

			www.Dispose();
		}
				
		localWww.Dispose();
	}
	
	public static IEnumerator LoadPlayerImage(PlayerData player, UITexture target)
	{
		return ImageLoader.Load(player.ImageName(), target);
	}

	public static IEnumerator LoadPlayerImage(PlayerData player, Action<Texture2D, string> LoadCallback)
	{
		return ImageLoader.Load(player.ImageName(), LoadCallback);
	}	
}
