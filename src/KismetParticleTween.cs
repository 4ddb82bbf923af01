/*
 * Completes when every ParticleSystem found on the host and its children at construction time has
 * stopped playing. Start plays all of them, and each Update drops the systems that are no longer
 * playing. A host with no particle systems finishes on its first Update.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class KismetParticleTween : KismetTask
{
	/// <summary>
	/// 构造函数
	/// </summary>
	/// <param name="host">待监控粒子计数的</param>
	public KismetParticleTween(GameObject host)
	{
		// The systems are gathered once here, so particle systems added to the host later are not
		// tracked.
		ParticleSystem[] psList = host.GetComponentsInChildren<ParticleSystem>();

		mParticleSys = new List<ParticleSystem>();
		foreach(ParticleSystem ps in psList)
			mParticleSys.Add(ps);
	}

	public override void Start()
	{
		base.Start();

		foreach(ParticleSystem ps in mParticleSys)
			ps.Play();
	}

	public override bool Update()
	{ 
		if (Done == true)
			return true;

		if (mParticleSys.Count <= 0)
			return FireFinishEvent();

		for (int i = 0; i < mParticleSys.Count; ++i)
		{
			var ps = mParticleSys[i];
			if (ps.isPlaying == false)
				mParticleSys.RemoveAt(i--);
		}

		return mParticleSys.Count <= 0 && FireFinishEvent();
	}

	private List<ParticleSystem> mParticleSys;
}
