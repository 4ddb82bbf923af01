/*
 * Lets the player pick a plain, poppable, non-combo node, choose a colour on the palette, and
 * repaint that node to it. OnPickNode locks the node, opens the palette and subscribes to its pick
 * and cancel events. OnPickColor stores the colour, starts a blink tween, starts the pet cast and
 * unsubscribes both events. CastingSkill plays the hit effect; when the effect finishes it stops
 * the blink and calls UseFromBlock on the node's block.
 */
using UnityEngine;
using DG.Tweening;

public class PuzzleSkillActPainting : PuzzleSkillAct
{
	/// <summary>
	/// Yoyos the node image's colour toward white at alpha 0.5 over 0.5 s for 99 loops.
	/// CastingSkill rewinds and kills it.
	/// </summary>
	Tween Pikapika;
	UIPuzzlePallete mPallete;
	PuzzleNodeInstance.NodeValue mValue;
	public PuzzleSkillActPainting(GameDataSkill.SkillActData data): base(data)
	{
	}

	public override void UseFromBlock(PuzzleBlockInstance trigger)
	{
		base.UseFromBlock(trigger);
		mPickNode.UnLock();
		mPickNode.SceneNode.FSM.DoIdle();
		PuzzleNodeInstance.NodeKey key = new PuzzleNodeInstance.NodeKey();
		// mValue must already be set by OnPickColor. The trigger block regenerates its node with
		// that colour and keeps the node's combo flag.
		key.Prop.Value = mValue;
		key.Force = true;
		key.Prop.Combo = mPickNode.IsComboNode();
		key.GeneratingEff = "FX_LastBouns_Target";
		trigger.ExecuteKey(key);

		mPickNode = null;
	}

	public override bool IsTargetNode(PuzzleNodeInstance node)
	{
		return node.CanBePopped() && node.IsNormalNode() && !node.IsComboNode();
	}

	public override bool DarkOnPanOrNode()
	{
		return false;
	}

	public override bool OnPickNode(PuzzleNodeInstance node)
	{
		if (!IsTargetNode(node)) return false;
		base.OnPickNode(node);
		mPickNode = node;
		mPickNode.Lock();
		GameMain.Instance.UIPallete.gameObject.SetActive(true);
		GameMain.Instance.UIPallete.Show();
		PelviRio.CitrusEventManager.instance.AddListener<UIPuzzlePallete.PalleteColorPickedEvent>(OnPickColor);
		PelviRio.CitrusEventManager.instance.AddListener<UIPuzzlePallete.PalleteCancelEvent>(OnPickCancel);

		return true;
	}

	public void OnPickCancel(UIPuzzlePallete.PalleteCancelEvent e)
	{
		mPickNode.UnLock();
		mPickNode.DoIdle();
		GameMain.Instance.EndPicking(this);
		PelviRio.CitrusEventManager.instance.RemoveListener<UIPuzzlePallete.PalleteColorPickedEvent>(OnPickColor);
		PelviRio.CitrusEventManager.instance.RemoveListener<UIPuzzlePallete.PalleteCancelEvent>(OnPickCancel);
		return;
	}

	public void OnPickColor(UIPuzzlePallete.PalleteColorPickedEvent e)
	{
		if (mPickNode != null)
		{
			GameMain.Instance.EndPicking(this);
			Pikapika = mPickNode.SceneNode.GetComponent<UnityEngine.UI.Image>().DOColor(new Color(1f, 1f, 1f, 0.5f), 0.5f).SetLoops(99, LoopType.Yoyo);
			mValue = e.Value;
			GameMain.Instance.OnPetSkillCasting(0f, 0f);
			PelviRio.CitrusEventManager.instance.RemoveListener<UIPuzzlePallete.PalleteColorPickedEvent>(OnPickColor);
			PelviRio.CitrusEventManager.instance.RemoveListener<UIPuzzlePallete.PalleteCancelEvent>(OnPickCancel);
		}
	}
	public override void CastingSkill(CharacterAnimControll.CastSkillDoneEvent e)
	{
		// The effect is placed half a block height above the node at local z -100 and then
		// converted to world space through the parent.
		Vector3 HitEffPosition = mPickNode.SceneNode.transform.parent.TransformPoint(mPickNode.SceneNode.transform.localPosition + new Vector3(0, 0.5f * GameMain.Instance.GetBlockSize(0).y, -100) );
		GameUtility.PlayPooledAuto(e.HitEffName, GameMain.Instance.GetPopEffLayer("default"), HitEffPosition, Vector3.one, Quaternion.identity, () => {
			if (Pikapika!=null)
			{
				Pikapika.Rewind(true);
				Pikapika.Kill();
			}
			GameSoundManager.Instance.Play(e.SFX);
			UseFromBlock(mPickNode.StayingBlock);
		}, 0.7f);
	}
}
