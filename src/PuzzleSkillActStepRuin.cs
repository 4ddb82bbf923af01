/*
 * Passes 1 to AddMoveStep when the caster's targets number at most GetCount(), and the first
 * Damage value otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

	public class PuzzleSkillActStepRuin: PuzzleSkillAct
	{
		public PuzzleSkillActStepRuin(GameDataSkill.SkillActData data): base(data)
		{
		}

		public override void Use(PuzzleSkill.SkillCaster caster)
		{
			List<PuzzleBlockInstance> target = caster.GetTargets(GetTarget());

			int DamageValue = target.Count<=GetCount()? 1 : mData.Damage[0];
			GameMain.Instance.AddMoveStep(DamageValue);
		}
	}
