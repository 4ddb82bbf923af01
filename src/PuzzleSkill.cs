using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pet skill on the puzzle board.
/// </summary>
public class PuzzleSkill
{
	/// <summary>
	/// The ally (pet) that casts skills on a board; it gains MP as the player plays.
	/// </summary>
	public class SkillCaster
	{
		/// <summary>
		/// The blocks the given target entry selects on the caster's board.
		/// </summary>
		public List<PuzzleBlockInstance> GetTargets(int targetId)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Fills the MP so the skill can be cast at once.
		/// </summary>
		public void ForceMaxMP()
		{
			throw new NotImplementedException();
		}
	}
}
