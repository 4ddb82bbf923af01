/*
 * Read once at Start: weekly card type 1 shows Group1, type 2 shows Group2, and any other value
 * hides both.
 */
using PelviRio;
using UnityEngine;

public class UIWeeklyCardUpdate : MonoBehaviour
{
    public GameObject Group1;
    public GameObject Group2;

    void Start()
    {
        int status = UserStatusManager.Instance.GetWeeklyCardType();
        Group1.SetActive(status == 1);
        Group2.SetActive(status == 2);
    }
}
