/*
 * Shows a color-picker panel. The bottom object's first DOTweenAnimation slides the panel in (id
 * "1") and its second slides it out (id "2"). Picking a color raises PalleteColorPickedEvent with
 * the value, the close button raises PalleteCancelEvent, and both then play the slide-out. End
 * destroys the panel.
 */
using UnityEngine;
using PelviRio;
using DG.Tweening;
using UnityEngine.UI;

public class UIPuzzlePallete : MonoBehaviour {
    [SerializeField] private Button Close;

    [SerializeField]
    private string OnShowSFXName;

    public GameObject bottom;

    DOTweenAnimation MoveInAnimation;
    DOTweenAnimation MoveOutAnimation;

    private void Awake()
    {
        Close.onClick.AddListener(() =>
        {
            CitrusEventManager.instance.Raise(new PalleteCancelEvent());
            MoveOutAnimation.DORestartById("2");
        });
    }

    public void End()
    {
        Destroy(gameObject);
    }

    private void OnEnable()
    {
        if(MoveInAnimation == null)
        {
            // The two animations are told apart only by component order, so bottom needs at least
            // two DOTweenAnimation components, with the slide-in first.
            MoveInAnimation = bottom.GetComponents<DOTweenAnimation>()[0];
        }
        if(MoveOutAnimation == null)
        {
            MoveOutAnimation = bottom.GetComponents<DOTweenAnimation>()[1];
        }
    }
    
    public void Show()
    {
        MoveInAnimation.DORestartById("1");
        GameSoundManager.Instance.PlaySFX(OnShowSFXName);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnColorPicked(PuzzleNodeInstance.NodeValue val)
    {
        // Picks that arrive while the panel is inactive raise no event and play no animation.
        if(gameObject.activeSelf)
        {
            var e = new PalleteColorPickedEvent();
            e.Value = val;
            CitrusEventManager.instance.Raise(e);
            MoveOutAnimation.DORestartById("2");
        }
    }

    public class PalleteColorPickedEvent : CitrusGameEvent
    {
        public PuzzleNodeInstance.NodeValue Value;
    }

    public class PalleteCancelEvent : CitrusGameEvent
    {
    }
}
