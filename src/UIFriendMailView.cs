/*
 * Shows the player's pending requests as mail rows, or an empty-state group when there are none.
 * It redraws when enabled and on each UpdateMailEvent while enabled. UpdateGrid also deletes
 * requests that lack a sender, both through the network host and from the saved list.
 */
using UnityEngine;
using System.Collections.Generic;

using PelviRio;

public class UIFriendMailView : MonoBehaviour
{
    public GameObject nonEmptyGroup;
    public GameObject emptyGroup;
    public GameObject mailItemPrefab;
    public Transform grid;

    void Start()
    {

    }

    void Update()
    {

    }

    void OnEnable()
    {
        UpdateView();
        PelviRio.CitrusEventManager.instance.AddListener<UpdateMailEvent>(OnUpdateMailEvent);
    }

    void OnDisable()
    {
        PelviRio.CitrusEventManager.instance.RemoveListener<UpdateMailEvent>(OnUpdateMailEvent);
    }

    void OnUpdateMailEvent(UpdateMailEvent e)
    {
        UpdateView();
    }

    void UpdateView()
    {
        var bEmpty = UserSocialManager.Instance.SocialSave.RequestsList.Count == 0;
        // UpdateGroup runs first, and the grid is touched only when there is something to show.
        UpdateGroup(bEmpty);
        if(!bEmpty)
        {
            UpdateGrid();
        }
    }

    public void UpdateGroup(bool bEmpty)
    {
        nonEmptyGroup.SetActive(!bEmpty);
        emptyGroup.SetActive(bEmpty);
    }

    void UpdateGrid()
    {
        int childCount = grid.childCount;
        // The count is taken before pruning, so row indices follow the unpruned list.
        int numMailItems = UserSocialManager.Instance.SocialSave.RequestsList.Count;
        List<object> toRemoveMails = new List<object> ();
        for(int i = 0; i < numMailItems; i++)
        {
            object anObject = UserSocialManager.Instance.SocialSave.RequestsList[i];
            Dictionary<string, object> aRequest = anObject as Dictionary<string, object>;
            //check if aRequest includes field "from"
            if (!aRequest.ContainsKey ("from")) {
                string id = aRequest ["id"] as string;
                Singleton<NetworkHost>.Instance.DeleteMessage (id);
                toRemoveMails.Add (anObject);
                if (i < childCount) {
                    grid.GetChild (i).gameObject.SetActive (false);
                }
                continue;
            }

            UIMailItem mailItem;
            // Rows are matched to list indices, so a skipped entry hides its row rather than
            // compacting the list.
            if (i < childCount) {
                mailItem = grid.GetChild (i).GetComponent<UIMailItem> ();
                mailItem.gameObject.SetActive (true);
            } else {
                GameObject gobj = GameObject.Instantiate (mailItemPrefab);
                TransformUtility.SetParent (gobj.transform, grid, false);
                mailItem = gobj.GetComponent<UIMailItem> ();
            }
            mailItem.UpdateInformation (anObject);
        }
        // Removal waits until after the loop so the indices used above stay valid while iterating.
        for (int j = 0; j < toRemoveMails.Count; j++) {
            UserSocialManager.Instance.SocialSave.RequestsList.Remove (toRemoveMails[j]);
        }
        toRemoveMails.Clear (); 

        // Rows beyond the original count are hidden but kept for reuse.
        for (int i = numMailItems; i < childCount; i++) {
            grid.GetChild (i).gameObject.SetActive (false);
        }
    }
}
