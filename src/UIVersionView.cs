/*
 * A move-animated view whose LoadThemeView action only closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using BestHTTP;
using PelviRio;

public class UIVersionView : UIMoveAnimationView {

	void Start () {
    }

    void Update()
    {
    }
    public void LoadThemeView()
    {
        Close();
    }
}
