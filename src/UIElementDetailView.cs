using UnityEngine;
using PelviRio;

/// <summary>
/// Popup with no behaviour beyond its base view.
/// </summary>
public class UIElementDetailView : UIMoveAnimationView 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
