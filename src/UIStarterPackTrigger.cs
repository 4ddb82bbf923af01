/*
 * Starter pack popup. Show logs the open event and clears bShouldShowDiamondView. ShowDiamondView
 * logs a click, sets the flag, closes, sets the diamond status to on_sale_banner and raises
 * ShowDiamondEvent. HaveShownDiamondView lets callers read the flag.
 */
using UnityEngine;
using PelviRio;

public class UIStarterPackTrigger : UIMoveAnimationView {
	private bool bShouldShowDiamondView;
    
	// Use this for initialization
	void Start() {
	}
	
	// Update is called once per frame
	void Update() {
	}

	public override void Show() {
		base.Show();
		// Reset on every Show, so the flag reflects only the current opening.
		bShouldShowDiamondView = false;
		
		BIUtility.Instance.LinkPackage("onsale_open");
	}

	public void ShowDiamondView() {
		BIUtility.Instance.LinkPackage("button_detail");
		bShouldShowDiamondView = true;
		Close();
		UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.on_sale_banner;
		CitrusEventManager.instance.Raise(new ShowDiamondEvent(true));
	}

	public override void PostClose() {

		base.PostClose();
	}

	public bool HaveShownDiamondView() {
		return bShouldShowDiamondView;
	}
}
