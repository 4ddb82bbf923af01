/*
 * Facebook sign-in popup: if the player is already logged in it closes, otherwise it starts the
 * login, and on the login event it disables its buttons and closes once the network host reports
 * the login finished.
 */
using UnityEngine;
using System.Collections;
using PelviRio;
using Facebook.Unity;

public class UIFBConnectView : UIMoveAnimationView 
{
	// Use this for initialization
	void Start () 
	{
	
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

	public void SignIn()
	{
		if (FB.IsLoggedIn)
		{
			Close();
		}
		else
		{
			Singleton<NetworkHost>.Instance.LoginWithFB(FacebookLogInPlace.None, -1);
		}
	}

	private void OnFacebookLogInEvent(FacebookLogInEvent e)
	{
		StartCoroutine(crLogIn());
	}

	private IEnumerator crLogIn()
	{
		ToggleButtonActive(false);
		yield return new WaitForSeconds(0.2f);
		// Polls every frame; if HaveFinishLogIn never turns true, the popup stays open with
		// buttons disabled.
		while(!Singleton<NetworkHost>.Instance.HaveFinishLogIn())
		{
			yield return null;
		}
		yield return new WaitForSeconds(0.2f);
		Close();
	}
}
