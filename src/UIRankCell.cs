/*
 * Fills one leaderboard row in one of three modes: another player, the local player, or a prompt
 * to connect Facebook. Each Update method activates the row and turns on exactly one of the three
 * groups, so a reused cell shows only its latest mode. Pictures start out hidden and are handed to
 * a NetworkHost coroutine only when a URL is present.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class UIRankCell : MonoBehaviour
{
    public GameObject otherGroup;
    public GameObject selfGroup;
    public GameObject connectGroup;
    public List<GameObject> rankBanners;

    public Image otherImage;
    public Text otherName;
    public Text otherSun;
    public Text otherRank;

    public Image selfImage;
    public Text selfRank;
    public Text selfSun;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void UpdateCell(int rank, string name, int sunCount, string imageUrl)
    {
        gameObject.SetActive(true);

        otherGroup.SetActive(true);
        selfGroup.SetActive(false);
        connectGroup.SetActive(false);

        otherName.text = name;
        otherSun.text = sunCount.ToString();

        // Ranks 1 to 3 use a banner and hide the text, and rank 4 or higher shows text such as
        // "4."; a rank of 0 or below shows neither.
        if (rank >= 4)
        {
            otherRank.gameObject.SetActive(true);
            otherRank.text = rank.ToString() + ".";
        }
        else
        {
            otherRank.gameObject.SetActive(false);
        }

        // Exactly one of the first three banners matches ranks 1–3, so rankBanners needs at least
        // three entries.
        for (int i = 0; i < 3; i++)
        {
            rankBanners[i].SetActive((i + 1) == rank);
        }

        // The picture is hidden first and the URL is only passed on, so a missing URL leaves the
        // image hidden.
        otherImage.gameObject.SetActive(false);

        if (!string.IsNullOrEmpty(imageUrl))
        {
            Singleton<NetworkHost>.Instance.StartCoroutine(Singleton<NetworkHost>.Instance.UpdateImage(imageUrl, otherImage, false));
        }
    }

    public void UpdateSelfCell(int rank)
    {
        gameObject.SetActive(true);

        int sunCount = UserStatusManager.Instance.GetTotalSunflower();
        string imageUrl = UserStatusManager.Instance.GetIconUrl();

        otherGroup.SetActive(false);
        selfGroup.SetActive(true);
        connectGroup.SetActive(false);

        // -1 reads "not in the list", 1 to 100 shows the number, and larger ranks such as 150 show
        // "100+"; other negative values print as numbers.
        if (rank == -1)
        {
            selfRank.text = "not in the list";
        }
        else if (rank <= 100)
        {
            selfRank.text = rank.ToString();
        }
        else
        {
            selfRank.text = "100+";
        }

        selfSun.text = sunCount.ToString();

        selfImage.gameObject.SetActive(false);

        if (!string.IsNullOrEmpty(imageUrl))
        {
            Singleton<NetworkHost>.Instance.StartCoroutine(Singleton<NetworkHost>.Instance.UpdateImage(imageUrl, selfImage, false));
        }
    }

    public void UpdateConnectCell()
    {
        gameObject.SetActive(true);

        otherGroup.SetActive(false);
        selfGroup.SetActive(false);
        connectGroup.SetActive(true);
    }

    public void ConnectToFacebook()
    {
        // Starts the Facebook login through NetworkHost, passing FacebookLogInPlace.None.
        Singleton<NetworkHost>.Instance.LoginWithFB(FacebookLogInPlace.None);
    }
}
