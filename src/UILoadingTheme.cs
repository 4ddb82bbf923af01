using UnityEngine;
using UnityEngine.UI;
using PelviRio;

/// <summary>
/// Spawns the loading backdrop and the logo as children each time the object is enabled.
/// </summary>
public class UILoadingTheme : MonoBehaviour
{
    private GameObject instance;
    private GameObject logo;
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
        UpdateImage();
    }

    void UpdateImage()
    {
        // The backdrop and logo of an earlier enable are destroyed, so each enable leaves one of each.
        if (instance != null)
        {
            Destroy(instance);
            instance = null;
        }
        if (logo != null)
        {
            Destroy(logo);
            logo = null;
        }
        GameObject prefab = Resources.Load<GameObject>("Classic/DefaultLoading");
        GameObject prefabLogo = Resources.Load<GameObject>("Effect/prefab/Board");
        instance = Instantiate(prefab, transform, false);
        logo = Instantiate(prefabLogo, transform, false);
		instance.GetComponent<Animator>().SetTrigger("Second");
		logo.GetComponent<Animator>().SetTrigger("Normal");
		prefab = null;
        prefabLogo = null;
    }

	/// <summary>
	/// Sends the same animator trigger to both spawned objects; either one may be missing.
	/// </summary>
	public void SetThemeTrigger(string trigger)
	{
		if(instance != null)
		{
			instance.GetComponent<Animator>().SetTrigger(trigger);
		}
		if(logo != null)
		{
			logo.GetComponent<Animator>().SetTrigger(trigger);
		}
	}
}
