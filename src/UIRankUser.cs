/*
 * Fills one friend-leaderboard entry from a FriendScore: score, rank as text or as a medal sprite,
 * name and picture. The entry stores the row's UDID, and while enabled it listens for
 * UpdateSelfImageEvent, so the local player's row picks up the cached picture when that event
 * arrives. OnlyShowBackground hides everything except the background and the rank image slot's
 * parent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;
using Facebook.Unity;

public class UIRankUser : MonoBehaviour
{
    public Text scoreText;
    public Image userImage;
    public Sprite defaultSprite;

    public Image mask;

    public Text nameText;
    public Text rankText;
    public Image background;

    public Image rankImage;
    public List<Sprite> rankSprite;

	private string udid;
    private bool bOnlyBackground = false;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
		
	}

	void OnEnable()
	{
		CitrusEventManager.instance.AddListener<UpdateSelfImageEvent>(OnUpdateSelfImageEvent);
	}

	void OnDisable()
	{
		CitrusEventManager.instance.RemoveListener<UpdateSelfImageEvent>(OnUpdateSelfImageEvent);
	}

	private void OnUpdateSelfImageEvent(UpdateSelfImageEvent e)
	{
		// Only the row whose UDID equals the current Facebook ID reacts; other rows ignore the
		// event.
		if (udid == UserStatusManager.Instance.GetCurrentUserFBId()) 
		{
			Texture2D image = Singleton<NetworkHost>.Instance.GetSelfImageTexture ();
			if (image != null) 
			{
				// The sprite covers the whole texture with its pivot at the bottom-left corner (0,
				// 0).
				userImage.sprite = Sprite.Create(image, new Rect(0, 0, image.width, image.height), new Vector2(0, 0));
			}		
		}	
	}	

    public void UpdateUserInformation()
    {

    }

    public void OnlyShowBackground(int rank)
    {
        bOnlyBackground = true;
        SetAllUI(false);
    }

    public void UpdateInformation(FriendScore score, int rank, bool isLast)
    {
        bOnlyBackground = false;
        SetAllUI(true);

        // Only the background is hidden for the last row; SetAllUI does not touch it.
        if(isLast)
        {
            background.gameObject.SetActive(false);
        }

		udid = score.UDID;

		scoreText.text = score.Score.ToString();
		rankText.text = rank.ToString();

		// Ranks 1 to 3 index rankSprite at rank-1, so rankSprite needs three entries; rank 2, for
		// example, uses rankSprite[1].
		if (rank <= 3)
        {
            rankText.gameObject.SetActive(false);
            rankImage.gameObject.SetActive(true);

            rankImage.sprite = rankSprite[rank-1];
        }
        else
        {
            rankText.gameObject.SetActive(true);
            rankImage.gameObject.SetActive(false);
        }
            
        // The local player's row reads "Me" and uses the cached texture. If there is none and
        // Facebook is logged in, it asks NetworkHost for the player's information, and the picture
        // is set later by OnUpdateSelfImageEvent.
        if (udid == UserStatusManager.Instance.GetCurrentUserFBId())
        {
            nameText.text = "Me";
			Texture2D image = Singleton<NetworkHost>.Instance.GetSelfImageTexture ();
			if (image != null) 
			{    
				userImage.sprite = Sprite.Create(image, new Rect(0, 0, image.width, image.height), new Vector2(0, 0));
			}
            else
            {
                if(FB.IsLoggedIn)
                {
                    Singleton<NetworkHost>.Instance.GetSelfInformation();
                }
            }
        }
        else
        {
            nameText.text = score.Name;
            // For other players the image URL is handed to a NetworkHost coroutine only when it is
            // not empty.
            if(!string.IsNullOrEmpty(score.Image))
            {
                Singleton<NetworkHost>.Instance.StartCoroutine(Singleton<NetworkHost>.Instance.UpdateImage(score.Image, userImage, false));
            }
        }
    }

    void SetAllUI(bool active)
    {
        scoreText.gameObject.SetActive(active);
        userImage.gameObject.SetActive(active);
        nameText.gameObject.SetActive(active);
        rankText.gameObject.SetActive(active);
        rankImage.gameObject.SetActive(active);
        mask.gameObject.SetActive(active);
    }

    public void ResetSprite()
    {
        // Puts back the placeholder picture; UpdateInformation never does this itself.
        userImage.sprite = defaultSprite;
    }
}
