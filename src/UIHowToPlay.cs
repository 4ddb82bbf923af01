/*
 * Slides MovePart between how-to-play pages; Show returns it to the first page.
 */
using UnityEngine;

using DG.Tweening;

public class UIHowToPlay : UIMoveAnimationView
{
    public Transform MovePart;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public override void Show()
    {
        base.Show();
        MovePart.localPosition = Vector3.zero;
    }

    public void ShowNext(int index)
    {
        ToggleButtonActive(false);
        // Index 2 lands at x -1900; the buttons stay off until the 0.5 s move ends.
        MovePart.DOLocalMove(new Vector3(-950f*index, 0f, 0f), 0.5f, false).OnComplete(() => {
            ToggleButtonActive(true);
        });
    }
}
