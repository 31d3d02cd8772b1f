/*
 * Drives the settings screen. Awake removes the debug section and builds extra buttons from
 * prefabs. When Android game services are supported, it adds a Google+ button and a Play Services
 * button in the places of the email and Facebook buttons and hides the email button; it always
 * adds a notification toggle. Every frame, Update refreshes the labels and the blue, red or green
 * button variants from the current login type, the sound and notification PlayerPrefs,
 * configuration and the support badge count. The public methods are click handlers, and the
 * created buttons send their click messages to this menu.
 */
using UnityEngine;
using zenmetor;
using zenmetor.Telbeto;

public class SettingsMenu : ShellMenu
{
    public UILabel statusLabel;
    public UILabel facebookButtonLabel;
    public UILabel emailButtonLabel;
    public UILabel soundButtonLabel;
    public UILabel buildNumberLabel;
    public UILabel aboutButtonLabel;
    public UILabel termsButtonLabel;

    public GameObject DebugRoot;
    public GameObject FacebookButton;
    public GameObject FacebookButtonBlue;
    public GameObject FacebookButtonRed;
    public GameObject EmailButton;
    public GameObject EmailButtonBlue;
    public GameObject EmailButtonRed;
    public GameObject EmailIcon;
    public GameObject SoundButtonRed;
    public GameObject SoundButtonGreen;
    public GameObject WelcomeCodeButton;
    public BadgeItem CustomerCareBadge;

    public GameObject PlayServicesButton;
    public GameObject GooglePlusButton;

    public UILabel notificationButtonLable;
    public GameObject NotificationButton;
    public GameObject NotificationButtonRed;
    public GameObject NotificationButtonGreen;

    public void Awake()
    {
        // Destroyed outright rather than only hidden, so the debug section does not remain in the
        // hierarchy.
        if (DebugRoot != null)
        {
            DebugRoot.SetActive(false);
            DestroyImmediate(DebugRoot);
        }

        // The supported branch creates two buttons and hides the email button. Without support the
        // email button is shown instead, and the Google+ and Play Services buttons are not created
        // here.
        if (ASocial_Wrapper.Instance.AndroidGameServices.IsPgsSupported)
        {
            InitGooglePlusButton();
            InitPlayServicesButton();
            EmailButton.SetActive(false);
        }
        else
        {
            ADebug.Log("QXT --> no pgs --> setting up email button"); 
            EmailButton.SetActive(true);
        }

        InitNotificationButton();

    }

    /// <summary>
    /// Creates the Google+ button from a Resources prefab and places it at the Panel's EmailButton,
    /// which Awake hides. It expects a child named "Panel" that contains "EmailButton".
    /// </summary>
    private void InitGooglePlusButton()
    {
        Transform panel = transform.FindChild("Panel");
        Transform fbButton = panel.FindChild("EmailButton");

        GooglePlusButton = (GameObject)Instantiate(Resources.Load("Android/AndroidGooglePlusButton"));
        GooglePlusButton.name = "AndroidGooglePlusButton";
        GooglePlusButton.layer = this.gameObject.layer;
        GooglePlusButton.transform.parent = panel;
        GooglePlusButton.transform.position = fbButton.position;

        // Removing the prefab's own UIPanel lets its widgets be drawn by the menu's panel.
        Component panelComponent = GooglePlusButton.GetComponent<UIPanel>();
        if (panelComponent != null)
        {
            Destroy(panelComponent);
        }
        // Replaces the layer set above with the layer of the reference button.
        GooglePlusButton.layer = fbButton.gameObject.layer;
        UIButtonMessage buttonMessage = GooglePlusButton.GetComponent<UIButtonMessage>();
        // The button's click message is sent to this menu, so it is handled by one of this class's
        // public methods.
        buttonMessage.target = this.gameObject;

    }

    /// <summary>
    /// Follows the same steps as InitGooglePlusButton but is placed on the Facebook button. The
    /// button starts hidden, and Update shows it only during an email login with services
    /// supported.
    /// </summary>
    private void InitPlayServicesButton()
    {
        Transform panel = transform.FindChild("Panel");
        Transform fbButton = panel.FindChild("FacebookButton");

        PlayServicesButton = (GameObject)Instantiate(Resources.Load("Android/AndroidGooglePlayServicesButton"));
        PlayServicesButton.name = "AndroidGooglePlayServicesButton";
        PlayServicesButton.layer = this.gameObject.layer;
        PlayServicesButton.transform.parent = panel;
        PlayServicesButton.transform.position = fbButton.position;

        Component panelComponent = PlayServicesButton.GetComponent<UIPanel>();
        if (panelComponent != null)
        {
            Destroy(panelComponent);
        }
        PlayServicesButton.layer = fbButton.gameObject.layer;
        UIButtonMessage buttonMessage = PlayServicesButton.GetComponent<UIButtonMessage>();
        buttonMessage.target = this.gameObject;

        PlayServicesButton.SetActive(false);

    }

    /// <summary>
    /// Builds the notification toggle and caches its label and green and red children, which Update
    /// switches using the "notifications" preference. It is placed at a fixed position, and only
    /// its layer comes from the AboutButton.
    /// </summary>
    private void InitNotificationButton()
    {
        Transform panel = transform.FindChild("Panel");
        Transform fbButton = panel.FindChild("AboutButton");

        NotificationButton = (GameObject)Instantiate(Resources.Load("Android/NotificationButton"));
        NotificationButton.name = "NotificationButton";
        NotificationButton.layer = this.gameObject.layer;
        NotificationButton.transform.parent = panel;
        NotificationButton.transform.position = new Vector3(3, -300, 0);

        notificationButtonLable = NotificationButton.transform.FindChild("Label").GetComponent<UILabel>();
        NotificationButtonGreen = NotificationButton.transform.FindChild("ButtonGreen").gameObject;
        NotificationButtonRed = NotificationButton.transform.FindChild("ButtonRed").gameObject;

        Component panelComponent = NotificationButton.GetComponent<UIPanel>();
        if (panelComponent != null)
        {
            Destroy(panelComponent);
        }
        NotificationButton.layer = fbButton.gameObject.layer;
        UIButtonMessage buttonMessage = NotificationButton.GetComponent<UIButtonMessage>();
        buttonMessage.target = this.gameObject;

        NotificationButton.SetActive(true);
    }

    /// <summary>
    /// Runs every frame so that login, sound and notification changes appear without reopening the
    /// menu.
    /// </summary>
    public void Update()
    {
        if (statusLabel != null)
        {
            statusLabel.text = AppManager.Instance.StorageManager.LoginStatus();
        }

        if (facebookButtonLabel != null)
        {
            // When logged in through Facebook, the other sign-in button is hidden: Google+ when
            // services are supported, email otherwise. The Facebook button also switches to its
            // red logout state.
            if (Telbeto.Instance.loginType == LoginType.FACEBOOK)
            {
                if (ASocial_Wrapper.Instance.AndroidGameServices.IsPgsSupported)
                {
                    if (GooglePlusButton != null)
                    {
                        GooglePlusButton.SetActive(false);
                    }
                }
                else
                {
                    if (EmailButton != null)
                    {
                        EmailButton.SetActive(false);
                    }
                }

                facebookButtonLabel.text = Zenmetor.Localization.Strings.GetString("Logout From Facebook");
                FacebookButtonBlue.SetActive(false);
                FacebookButtonRed.SetActive(true);
            }
            else
            {
                if (ASocial_Wrapper.Instance.AndroidGameServices.IsPgsSupported)
                {
                    if (GooglePlusButton != null)
                    {
                        GooglePlusButton.SetActive(true);
                    }
                }
                else
                {
                    if (EmailButton != null)
                    {
                        EmailButton.SetActive(true);
                    }
                }

                facebookButtonLabel.text = Zenmetor.Localization.Strings.GetString("Connect With Facebook");
                FacebookButtonBlue.SetActive(true);
                FacebookButtonRed.SetActive(false);
            }
        }

        if(emailButtonLabel != null)
        {
            if (Telbeto.Instance.loginType == LoginType.EMAIL)
            {
                if(FacebookButton != null)
                {
                    FacebookButton.SetActive(false);
                }

                // With services supported and a Google+ button present, an email-type login is
                // shown on the service buttons. The Play Services button shows the services
                // display name, and the Google+ button becomes a logout button without its check
                // mark.
                if (ASocial_Wrapper.Instance.AndroidGameServices.IsPgsSupported && GooglePlusButton != null)
                {
                    PlayServicesButton.gameObject.SetActive(true);

                    UILabel fblabel = PlayServicesButton.transform.FindChild("Label").GetComponent<UILabel>();
                    fblabel.text = ASocial_Wrapper.Instance.AndroidGameServices.DisplayName;

                    UILabel pgslabel = GooglePlusButton.transform.FindChild("Label").GetComponent<UILabel>();
                    pgslabel.text = Zenmetor.Localization.Strings.GetString("Logout");

                    GameObject checkMark = GooglePlusButton.transform.FindChild("Sprite (button_pgs_controller_pressed)").gameObject;
                    checkMark.SetActive(false);

                }
                else
                {
                    // Otherwise the email button becomes a red logout button that names the
                    // logged-in address.
                    emailButtonLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("Logout: {0}"), AppManager.Instance.StorageManager.GetLoggedInEmailAddress());

                    EmailButtonBlue.SetActive(false);
                    EmailButtonRed.SetActive(true);
                    EmailIcon.SetActive(false);
                }
            }
            else
            {
                if (FacebookButton != null)
                {
                    FacebookButton.SetActive(true);
                }

                if (ASocial_Wrapper.Instance.AndroidGameServices.IsPgsSupported && GooglePlusButton != null)
                {
                    PlayServicesButton.gameObject.SetActive(false);

                    UILabel pgslabel = GooglePlusButton.transform.FindChild("Label").GetComponent<UILabel>();
                    pgslabel.text = Zenmetor.Localization.Strings.GetString("Sign in with Google");

                    GameObject checkMark = GooglePlusButton.transform.FindChild("Sprite (button_pgs_controller_pressed)").gameObject;
                    checkMark.SetActive(true);
                }
                else
                {
                    emailButtonLabel.text = Zenmetor.Localization.Strings.GetString("Email");

                    EmailButtonBlue.SetActive(true);
                    EmailButtonRed.SetActive(false);
                    EmailIcon.SetActive(true);
                }
            }
        }

        // Applies the same visibility rules as the Facebook block above, and runs even when
        // facebookButtonLabel is unassigned.
        if (EmailButton != null)
        {
            if (Telbeto.Instance.loginType == LoginType.FACEBOOK)
            {
                if (ASocial_Wrapper.Instance.AndroidGameServices.IsPgsSupported)
                {
                    if (GooglePlusButton != null)
                    {
                        GooglePlusButton.SetActive(false);
                    }
                }
                else
                {
                    EmailButton.SetActive(false);
                }
            }
            else
            {
                if (ASocial_Wrapper.Instance.AndroidGameServices.IsPgsSupported)
                {
                    if (GooglePlusButton != null)
                    {
                        GooglePlusButton.SetActive(true);
                    }
                }
                else
                {
                    EmailButton.SetActive(true);
                }
            }
        }

        if (soundButtonLabel != null)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so sound counts as off until the
            // preference is set to 1.
            if (PlayerPrefs.GetInt("sound") == 1)
            {
                soundButtonLabel.text = Zenmetor.Localization.Strings.GetString("Turn Off Sounds");
                SoundButtonGreen.SetActive(false);
                SoundButtonRed.SetActive(true);
            }
            else
            {
                soundButtonLabel.text = Zenmetor.Localization.Strings.GetString("Turn On Sounds");
                SoundButtonGreen.SetActive(true);
                SoundButtonRed.SetActive(false);
            }
        }

        if (notificationButtonLable != null)
        {
            if (PlayerPrefs.GetInt("notifications") == 1)
            {
                notificationButtonLable.text = Zenmetor.Localization.Strings.GetString("Turn Off Notifications");
                NotificationButtonGreen.SetActive(false);
                NotificationButtonRed.SetActive(true);
            }
            else
            {
                notificationButtonLable.text = Zenmetor.Localization.Strings.GetString("Turn On Notifications");
                NotificationButtonGreen.SetActive(true);
                NotificationButtonRed.SetActive(false);
            }
        }

        if (WelcomeCodeButton != null)
        {
            bool bActive = AppManager.Instance.StorageManager.Configuration.MiscAppConfig.WelcomePackCodeActive;
            // The welcome code button needs both the configuration flag and a user who has tried
            // the tutorial.
            bActive = bActive && AppManager.Instance.StorageManager.UserData.UserStatData.HasTriedTutorial;
            WelcomeCodeButton.SetActive(bActive);
        }

        if (aboutButtonLabel != null)
        {
            aboutButtonLabel.text = Zenmetor.Localization.Strings.GetString("About");
        }

        if (termsButtonLabel != null)
        {
            termsButtonLabel.text = Zenmetor.Localization.Strings.GetString("Privacy/Terms");
        }

        if (buildNumberLabel != null)
        {
            buildNumberLabel.text = Zenmetor.UnityBuildSystem.BuildInfo.buildTag;
        }

        if (CustomerCareBadge != null)
        {
            // The badge shows the customer support notification count and is refreshed every
            // frame.
            CustomerCareBadge.Set(ACS_Wrapper.Instance.NotificationCount);
        }
    }
	
	public void ShowChangeNicknameDialog()
	{
        ShellManager.Instance.ShowChangeNicknameDialog();
	}
	
	public void ShowEmailDialog()
	{
        ShellManager.Instance.ShowEmailRegistrationDialog();
	}


    /// <summary>
    /// Logs out when the current login is Facebook; otherwise it starts a Facebook connect.
    /// </summary>
    public void FacebookAction()
    {
        if (Telbeto.Instance.loginType == LoginType.FACEBOOK)
        {
            ShellManager.Instance.FacebookLogout();
        }
        else
        {
            ShellManager.Instance.FacebookConnect(false);
        }
    }

    public void EmailAction()
    {
        if (Telbeto.Instance.loginType == LoginType.EMAIL)
        {
            ShellManager.Instance.EmailLogout();
        }
        else
        {
            ShowEmailDialog();
        }
    }

    /// <summary>
    /// Logs out when the current login type is email, which is the type Update shows on the service
    /// buttons. Otherwise it starts a game services sign-in.
    /// </summary>
    public void GooglePlusAction()
    {
        if (Telbeto.Instance.loginType == LoginType.EMAIL)
        {
            ShellManager.Instance.EmailLogout();
        }
        else
        {
            ASocial_Wrapper.Instance.AndroidGameServices.SignIn();
        }
    }

    /// <summary>
    /// Opens the services dialog only when the user is signed in; otherwise the press does nothing.
    /// </summary>
    public void PlayServicesAction()
    {
        if (ASocial_Wrapper.Instance.AndroidGameServices.IsSignedIn)
        {
            ShellManager.Instance.ShowAndroidGameServicesDialog();
        }
    }

    /// <summary>
    /// Any stored value other than 1, including a missing key, becomes 1, so the first press turns
    /// notifications on. AppManager then applies the new setting.
    /// </summary>
    public void UpdateNotificationAction()
    {
        if (PlayerPrefs.GetInt("notifications") == 1)
        {
            PlayerPrefs.SetInt("notifications", 0);
        }
        else
        {
            PlayerPrefs.SetInt("notifications", 1);
        }

        AppManager.Instance.UpdateNotificationStatus();
        ADebug.Log("KPW - Notifications are enabled : " + zenmetor.ANotificationManager.IsEnabled());

    }

    /// <summary>
    /// Toggles the "sound" preference in the same way, then lets AppManager apply it. Update
    /// relabels the button on the next frame.
    /// </summary>
    public void SoundPressed()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            PlayerPrefs.SetInt("sound", 0);
        }
        else
        {
            PlayerPrefs.SetInt("sound", 1);
        }
        AppManager.Instance.UpdateSoundStatus();
    }

    public void DebugPressed()
    {
        ShellManager.Instance.DebugPressed();
    }
	
	public void WelcomeCodeAction()
	{	
	    ShellManager.Instance.WelcomeCodePressed();
	}

	public void AboutPressed()
	{
        // ProposeClick can refuse the click, in which case neither the sound nor the About screen
        // runs.
        if (!ShellManager.Instance.ProposeClick(this.gameObject.collider))
        {
            return;
        }
        
        AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);
        ShellManager.Instance.AboutPressed();
	}
	
	/// <summary>
	/// Opens the legal page in the external browser.
	/// </summary>
	public void TermsPressed()
	{
        Application.OpenURL("http://www.studio-games.example/legal");
	}
	
	public void HelpPressed()
	{
        // The user ID is set before launching so that the support session is tied to this user.
        ACS_Wrapper.Instance.SetUserId(AppManager.Instance.StorageManager.UserData.ID);
        ACS_Wrapper.Instance.LaunchCustomerSupport();
	}
}
