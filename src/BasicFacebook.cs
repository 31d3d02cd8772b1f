/*
 * Wraps the Facebook SDK as a lazily created singleton: creating it starts SDK initialization, and
 * Initialized reports when that has completed. Login requests profile, email and friends
 * permissions and passes the outcome to the caller's callback through AuthCallback. Reading status
 * before any login has completed asks the Graph API for the user's profile once the SDK reports a
 * login. The reply fills in the name and sets the status.
 */
using System;
using System.Collections.Generic;
using zenmetor.Telbeto;
using UnityEngine;

public class BasicFacebook : zenmetor.Telbeto.FacebookWrapper
{
    private static BasicFacebook _instance;
    private System.Action<bool> externalLoginCallback;
    private bool _initialized = false;
    private System.Action<bool> loginCallback;
    private string _name = string.Empty;
    /// <summary>
    /// Static while the other fields belong to the instance; Logout resets it to NOT_STARTED so
    /// that status queries the profile again.
    /// </summary>
    private static zenmetor.Telbeto.FacebookStatus _status = zenmetor.Telbeto.FacebookStatus.NOT_STARTED;

    private BasicFacebook()
    {
        Debug.Log("Initializing Facebook Interface");
        FB.Init(OnInitComplete, OnHideUnity);
    }

    public bool Initialized()
    {
        return _initialized;
    }

    /// <summary>
    /// Creates the instance on first access, and that first access is what calls FB.Init.
    /// </summary>
    public static BasicFacebook instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BasicFacebook();
            }

            return _instance;
        }
    }

    private void OnInitComplete()
    {
        Debug.Log("Facebook Init Is Complete");
        _initialized = true;
    }

    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("OnHideUnity: " + isGameShown);
    }

    public void Login(System.Action<bool> callback)
    {
        Debug.Log("Facebook Login Called");
        // Only the latest callback is kept, so a second Login before the first one answers
        // replaces it.
        loginCallback = callback;
        FB.Login("public_profile,email,user_friends", AuthCallback);
    }

    void AuthCallback(FBResult result)
    {
        Debug.Log("AUTH CALLBACK " + result.Text + " " + result.Error);
        if (FB.IsLoggedIn)
        {
            Debug.Log("User logged in: " + FB.UserId);
            _status = zenmetor.Telbeto.FacebookStatus.COMPLETE;
        }
        else
        {
            Debug.Log("User cancelled login");
            _status = zenmetor.Telbeto.FacebookStatus.ERROR;
        }

        if(loginCallback != null)
        {
            loginCallback(_status == zenmetor.Telbeto.FacebookStatus.COMPLETE);
        }
    }

    public void Logout()
    {
        _status = zenmetor.Telbeto.FacebookStatus.NOT_STARTED;
        FB.Logout();
    }

    public string auth
    {
        get
        {
            return FB.AccessToken;
        }
    }

    public string id
    {
        get
        {
            // Gives an empty string rather than null when the SDK has no user ID.
            return (FB.UserId != null) ? FB.UserId.ToString() : string.Empty;
        }
    }

    public string name
    {
        get
        {
            return _name;
        }
    }

    public zenmetor.Telbeto.FacebookStatus status 
    {
        get
        {
            if (_status == zenmetor.Telbeto.FacebookStatus.NOT_STARTED || _status == zenmetor.Telbeto.FacebookStatus.LOGGING_IN)
            {
                if (FB.IsLoggedIn)
                {
                    // Returns before the reply arrives, so the first read may still give
                    // NOT_STARTED; each read made before the reply sends another request.
                    FB.API("me",Facebook.HttpMethod.GET,FacebookStatusCallback);
                }
            }
            return _status;
        }
    }

    private void FacebookStatusCallback(FBResult response)
    {
        var result = Facebook.MiniJSON.Json.Deserialize(response.Text) as Dictionary<string, object>;
        _name = result["name"].ToString();
        if(name == null)
        {
            _status = zenmetor.Telbeto.FacebookStatus.ERROR;
        }
        else
        {
            _status = zenmetor.Telbeto.FacebookStatus.COMPLETE;
        }
    }
}
