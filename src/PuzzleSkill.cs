using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

/// <summary>
/// A pet skill on the puzzle board: its data and its acts, made from the acts' data ("Act" names
/// the PuzzleSkillAct class).
/// </summary>
public class PuzzleSkill
{
	/// <summary>
	/// The ally (pet) that casts skills on a board; it gains MP as the player plays.
	/// </summary>
	public class SkillCaster
	{
		readonly PuzzleScene mScene;
		readonly PuzzleSkill mSkill;
		readonly CharacterAnimControll mAnim;
		readonly Text mMPText;
		int mMP;

		/// <summary>
		/// The pet casts skill on scene's board when tapped (its Button); its Text shows the MP.
		/// </summary>
		public SkillCaster(PuzzleScene scene, PuzzleSkill skill, GameObject pet)
		{
			mScene = scene;
			mSkill = skill;
			mAnim = pet.GetComponent<CharacterAnimControll>();
			mMPText = pet.GetComponent<Text>();
			pet.GetComponent<Button>().onClick.AddListener(OnClick);
			AddMP(0);
		}

		/// <summary>
		/// The blocks the given target entry selects on the caster's board.
		/// </summary>
		public List<PuzzleBlockInstance> GetTargets(int targetId)
		{
			return mScene.SceneInstance.GetTargetBlocks(targetId);
		}

		/// <summary>
		/// Fills the MP so the skill can be cast at once.
		/// </summary>
		public void ForceMaxMP()
		{
			AddMP(mSkill.Data.MP);
		}

		/// <summary>
		/// Adds MP, up to what the skill needs.
		/// </summary>
		public void AddMP(int mp)
		{
			mMP = Math.Min(mMP + mp, mSkill.Data.MP);
			mMPText.text = mMP + "/" + mSkill.Data.MP;
		}

		/// <summary>
		/// The pet tapped: with full MP, while the player may play, its skill starts: an act that
		/// picks waits for the player's node, else the pet casts at once.
		/// </summary>
		void OnClick()
		{
			if (mMP < mSkill.Data.MP || !GameMain.Instance.CanPlayerClick() || GameMain.Instance.IsPicking())
			{
				return;
			}
			GameSoundManager.Instance.PlaySFX(GameMain.Instance.SFXCharaSkillClickedName);
			mScene.CastingAlly = this;
			int pick = mSkill.Data.Acts.FindIndex(act => act.Pick);
			if (pick >= 0)
			{
				GameMain.Instance.StartPicking(mSkill.Acts[pick].OnPickNode);
				mSkill.Acts[pick].DarkBoard(true);
				CitrusEventManager.instance.Raise(new UIGameTopInfo.UITopInfoEvent(true, UIGameTopInfo.UITopInfoEvent.Type.None, mSkill.Data.Desc));
			}
			else
			{
				GameMain.Instance.OnPetSkillCasting(0f, 0f);
			}
		}

		/// <summary>
		/// Spends the MP and plays the cast towards x, y (the picked block's place, about -1..1);
		/// at its hit the acts apply.
		/// </summary>
		public void Cast(float x, float y)
		{
			AddMP(-mMP);
			CitrusEventManager.instance.AddListener<CharacterAnimControll.CastSkillDoneEvent>(OnCastSkillDone, true);
			mAnim.CastSkill(x, y, mSkill.Data.HitEff, mSkill.Data.SFX);
		}

		/// <summary>
		/// The act that picked plays its hit (CastingSkill) and the game goes on once it applies at
		/// the picked node; the others act at once (Use), and a skill of only those goes on now.
		/// </summary>
		void OnCastSkillDone(CharacterAnimControll.CastSkillDoneEvent e)
		{
			for (int i = 0; i < mSkill.Acts.Count; i++)
			{
				if (mSkill.Data.Acts[i].Pick)
				{
					mSkill.Acts[i].CastingSkill(e);
				}
				else
				{
					mSkill.Acts[i].Use(this);
				}
			}
			if (!mSkill.Data.Acts.Exists(act => act.Pick))
			{
				GameMain.Instance.UnLockGame(GameMain.GameState.Running, false);
			}
		}
	}

	public GameDataSkill Data { get; private set; }

	public List<PuzzleSkillAct> Acts { get; private set; }

	public PuzzleSkill(GameDataSkill data)
	{
		Data = data;
		Acts = new List<PuzzleSkillAct>();
		foreach (GameDataSkill.SkillActData act in data.Acts)
		{
			Acts.Add((PuzzleSkillAct)Activator.CreateInstance(Type.GetType("PuzzleSkillAct" + act.Act), act));
		}
	}
}
