/*
 * Plays the level-target intro banner. Play starts the show animation and stores a callback;
 * OnTargetInComplete hides the banner and triggers Jump 0.4 s later; OnTargetOutComplete fades the
 * mask and calls the callback after 0.3 s. A game reset clears the target grid.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

using PelviRio;

public class UIGameTargeting : MonoBehaviour
{
    private Animator anim;
    public RectTransform BG;

    [SerializeField] private Image Mask;
    private Callback OnComp;
    public Animator mTargetAnim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void Update ()
    {
        // Scrolls the background right by 2 units every frame, with no limit.
        BG.anchoredPosition = new Vector2 (BG.anchoredPosition.x + 2, BG.anchoredPosition.y);
    }

    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<GameMain.GameResetEvent>(Reset);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<GameMain.GameResetEvent>(Reset);
    }

    public void Reset(GameMain.GameResetEvent e)
    {
        // Destroy is deferred to the end of the frame, so childCount stays constant during this
        // loop; Grid is looked up again on each access.
        for (int i = 0; i < Grid.transform.childCount; ++i) {
            Destroy (Grid.transform.GetChild (i).gameObject);
        }
    }

    public void Play(Callback onComplete)
    {
        anim.SetBool("bShow", true);
        OnComp = onComplete;
    }

    public GridLayoutGroup Grid {
        get {
            return GetComponentInChildren<GridLayoutGroup> ();
        }
    }

    public void OnTargetInComplete()
    {
        StartToHide();

        Singleton<UnityTimer>.Instance.StartTimer (0.4f, () => {
            mTargetAnim.SetTrigger("Jump");
        });
    }

    public void OnTargetOutComplete()
    {
        Mask.DOFade (0f, 0.3f);
        StartCoroutine(StartCompleteCallBack());
    }

    IEnumerator StartCompleteCallBack()
    {
        // Waits for the 0.3 s mask fade before disabling the mask and calling the callback stored
        // by Play.
        yield return new WaitForSeconds (0.3f);
        Mask.enabled = false;
        OnComp ();
    }

    public void StartToHide()
    {
        anim.SetBool("bShow", false);
    }
}
