/*
 * Runs background upkeep loops on one persistent object. Instance creates a GameObject on first
 * access, and Awake keeps only the first instance alive across scene loads. Start launches two
 * loops that restart themselves after each wait: every 5 seconds one handles a day rollover and
 * the ticket refresh, and every second the other updates stamina when it is not full.
 * UploadDatasImmediately forces an upload now and restarts the periodic upload loop.
 */
using UnityEngine;
using System.Collections;
using PelviRio;
using System;
using UnityEngine.Profiling;
using System.Collections.Generic;

public class SetFriendInfoEvent : CitrusGameEvent { }

public class GameUpdateMain : MonoBehaviourEx
{
    static GameUpdateMain sSelf;
    /// <summary>
    /// Creates the object on demand, so the getter does not hand back null.
    /// </summary>
    public static GameUpdateMain Instance
    {
        get
        {
            if (sSelf == null)
            {
                var self = new GameObject("[GameUpdateMain]");
                sSelf = self.AddComponent<GameUpdateMain>();
            }
            return sSelf;
        }
    }

    /// <summary>
    /// Bytes per megabyte, used by GetMemoryInfo.
    /// </summary>
    public const float m_MBSize = 1024 * 1024;

    // Use this for initialization
    void Awake()
    {
        // A second copy destroys itself so that only one set of loops runs.
        if (sSelf && sSelf != this)
        {
            Destroy(gameObject);
            return;
        }

        sSelf = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        StartCoroutine(CheckUpdateStamina());
        StartCoroutine(CheckUpdateData());
    }

    IEnumerator CheckUpdateData()
    {
        if (UserStatusManager.Instance.IsANewDay())
        {
            UserSocialManager.Instance.UpdatePerDay();
            UserStatusManager.Instance.UpdateCurrentDay();
            UserStatusManager.Instance.UpdateStatusHistory();
        }
        // Runs on every pass, not only on a new day.
        UserStatusManager.Instance.CheckChickTicketRefresh();

        yield return new WaitForSeconds(5);
        // Each pass starts a fresh coroutine after its wait instead of looping, so the chain keeps
        // going until the object is destroyed.
        StartCoroutine(CheckUpdateData());
    }

    IEnumerator CheckUpdateStamina()
    {
        // Skips the stamina check while stamina equals the maximum.
        if (UserItemManager.Instance.GetCount(GameConstant.StaminaItemID) != GameValueManager.Instance.GetValue((int)WaitMinEnum.StaminaMaxCount).Value)
        {
            UserStatusManager.Instance.CheckUpdateStamina();
        }
        yield return new WaitForSeconds(1);
        StartCoroutine(CheckUpdateStamina());
    }

    IEnumerator CheckUpdateCmd()
    {
        UserSocialManager.Instance.FetchWaitingFriendInfos();
        CitrusEventManager.instance.Raise(new SetFriendInfoEvent());
        yield return new WaitForSeconds(10);
        StartCoroutine(CheckUpdateCmd());
    }

    public void UploadDatasImmediately()
    {
        // The loop runs by name, so stopping by name ends the running pass.
        StopCoroutine("UploadAllDatasCmd");
        Singleton<NetworkHost>.Instance.StartNeedCallCmd(CmdType.UploadData);
        Singleton<NetworkHost>.Instance.UploadData();
        Singleton<NetworkHost>.Instance.EndNeedCallCmd(CmdType.UploadData);
        StartCoroutine("UploadAllDatasCmd");
    }

    IEnumerator UploadAllDatasCmd()
    {
        yield return new WaitForSeconds(GameConstant.AutoUploadDataDuration);//check quest and social to update data per 120 seconds
        // Starts an upload only when the stored update ticks fall within the last
        // AutoUploadDataDuration seconds.
        if (System.DateTime.Now.Ticks - UserStatusManager.Instance.GetUpdateTicks() <= GameConstant.AutoUploadDataDuration * System.TimeSpan.TicksPerSecond)
        {
            Singleton<NetworkHost>.Instance.StartNeedCallCmd(CmdType.UploadData);
        }

        // Restarted by name so that StopCoroutine with the same name can stop it.
        StartCoroutine("UploadAllDatasCmd");
    }

    IEnumerator UpdateDataCmd()
    {
        yield return new WaitForSeconds(GameConstant.AutoUploadDataDuration);//check quest and social to update data per 120 seconds

        StartCoroutine(UpdateDataCmd());
    }
    
    public string GetMemoryInfo()
    {
        // Each profiler byte count is divided by 1048576, so 52428800 bytes reads as 50 MB.
        float TotalAllocatedMemory = Profiler.GetTotalAllocatedMemory() / m_MBSize;
        float TotalReservedMemory = Profiler.GetTotalReservedMemory() / m_MBSize;
        float MonoHeapSize = Profiler.GetMonoHeapSize() / m_MBSize;
        float MonoUsedSize = Profiler.GetMonoUsedSize() / m_MBSize;
        return string.Format("chhh:TotalAllocatedMemory：{0}MB， TotalReservedMemory：{1}MB, MonoHeapSize:{2}MB, MonoUsedSize:{3}MB",
            TotalAllocatedMemory, TotalReservedMemory, MonoHeapSize, MonoUsedSize);
    }
}
