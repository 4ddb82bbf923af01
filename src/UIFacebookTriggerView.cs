/*
 * Popup that invites a Facebook login and shows the same configured value that
 * UIFacebookTriggerButton grants as diamonds. It closes on the login event and, in the main menu,
 * resumes the menu's post-close window processing.
 */
using UnityEngine;
using PelviRio;
using UnityEngine.UI;

public class UIFacebookTriggerView : UIMoveAnimationView 
{
	public Text earning;
	
	// Use this for initialization
	void Start () 
	{
		earning.text = "+" + GameValueManager.Instance.GetValue(50).Value;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	void OnEnable()
	{
		CitrusEventManager.instance.AddListener<FacebookLogInEvent>(OnFacebookLogInEvent);
	}
	
	void OnDisable()
	{
		CitrusEventManager.instance.RemoveListener<FacebookLogInEvent>(OnFacebookLogInEvent);
	}

	private void OnFacebookLogInEvent(FacebookLogInEvent e)
	{
		Close();
	}

	public override void PostClose()
	{
		base.PostClose();
		if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
		{
			GameMenuMain.Instance.StartCoroutine(GameMenuMain.Instance.crProcessWindowPostClose(false));
		}
	}
	
	public void LogIn()
	{
        // A player who is already logged in gets no action here.
        if (!Facebook.Unity.FB.IsLoggedIn)
		{
			Singleton<NetworkHost>.Instance.LoginWithFB(FacebookLogInPlace.None, -1);
		}
	}
}
