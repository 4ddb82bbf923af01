/*
 * Checks that Kismet flows run their steps in order, that a group step runs its tasks together or
 * one after another, and that flows and queues finish or stop as asked. Each test builds a
 * coroutine or queue from `KismetTimeWaitTween` tasks made by `Wait`, drives game time with
 * `Player.Wait`, and reads the order of completions from `mLog`. `DeleteFlow` is checked against a
 * running flow and a finished one of the same name. A tween whose target is destroyed must still
 * finish its step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Xunit;

/// <summary>Kismet flows run their tasks in order, wait, and finish their groups.</summary>
public class KismetTests : GameTest
{
	/// <summary>
	/// Completion order is shared by every test here; asserts compare it as a whole sequence.
	/// </summary>
	readonly List<string> mLog = new List<string>();

	/// <summary>
	/// A timed task that logs its name when done, so the log order shows when each task finished.
	/// </summary>
	KismetTask Wait(float seconds, string name)
	{
		return new KismetTimeWaitTween(seconds).OnCompleted(() => mLog.Add(name));
	}

	/// <summary>
	/// Timing is traced in the test: first ends at 1s, then the group's tasks run together, so
	/// quick (0.2s) logs before slow (0.5s), and the group's own callback follows both.
	/// </summary>
	IEnumerator Steps(Action done)
	{
		Kismet.AppendStep(Wait(1f, "first"));
		KismetGroupTween together = Kismet.AppendStep("together");
		together.Append(Wait(0.5f, "slow"));
		together.Append(Wait(0.2f, "quick"));
		together.OnCompleted(() => mLog.Add("together done"));
		yield return Kismet.WaitUntilFinish();
		done();
	}

	[Fact]
	public void FlowRunsItsStepsInOrderAndFinishesTheGroup()
	{
		bool done = false;
		Kismet.CreateFlow("steps", Steps(() => done = true));

		// At 0.5s nothing has finished; at 1.1s only the one-second step has.
		Player.Wait(0.5f);
		Assert.Empty(mLog);
		Player.Wait(0.6f);
		Assert.Equal(new[] { "first" }, mLog);
		Assert.False(done);

		// By 2.1s the group has started near 1s, quick ends near 1.2s and slow near 1.5s.
		Player.Wait(1f);
		Assert.Equal(new[] { "first", "quick", "slow", "together done" }, mLog);
		Assert.True(done);
		Assert.True(Kismet.Idle());
	}

	IEnumerator Ordered()
	{
		// The true argument makes the group sequential: one ends at 0.5s, two at 1.0s.
		KismetGroupTween line = Kismet.AppendStep("line", true);
		line.Append(Wait(0.5f, "one"));
		line.Append(Wait(0.5f, "two"));
		yield return Kismet.WaitUntilFinish();
		mLog.Add("flow end");
	}

	[Fact]
	public void OrderedGroupStartsEachTaskAfterTheOneBefore()
	{
		Kismet.CreateFlow("ordered", Ordered());
		Player.Wait(0.7f);
		Assert.Equal(new[] { "one" }, mLog);
		Player.Wait(0.5f);
		Assert.Equal(new[] { "one", "two", "flow end" }, mLog);
	}

	[Fact]
	public void TriggerStartsItsTaskOnlyOnceTheConditionHolds()
	{
		bool open = false;
		KismetTask trigger = new KismetTrigger(() => open, Wait(0.2f, "after trigger"));
		Kismet.AppendStep(trigger);
		Kismet.StartUnityCoroutine(Kismet.WaitUntilFinish());

		Player.Wait(1f);
		Assert.Empty(mLog);
		Assert.False(trigger.Done);
		open = true;
		Player.Wait(0.5f);
		Assert.Equal(new[] { "after trigger" }, mLog);
		Assert.True(trigger.Done);
	}

	[Fact]
	public void DeletedFlowStopsAdvancing()
	{
		Kismet.CreateFlow("stopped", Ordered());
		Assert.NotNull(Kismet.DeleteFlow("stopped"));
		// A second delete of the same name gives null, so deletion removes the flow.
		Assert.Null(Kismet.DeleteFlow("stopped"));
		Player.Wait(2f);
		Assert.DoesNotContain("flow end", mLog);
	}

	[Fact]
	public void DeletingAFlowStopsTheRunningOneNotAFinishedOneOfTheSameName()
	{
		Kismet.CreateFlow("again", Ordered());
		// By 1.5s the first flow has logged all three entries; the second is deleted before it can
		// add any.
		Player.Wait(1.5f);
		Kismet.CreateFlow("again", Ordered());
		Assert.NotNull(Kismet.DeleteFlow("again"));
		Player.Wait(1.5f);
		Assert.Equal(new[] { "one", "two", "flow end" }, mLog);
		Assert.Null(Kismet.DeleteFlow("again"));
	}

	[Fact]
	public void AStepWhoseTweenTargetIsDestroyedFinishesAndTheQueueGoesOn()
	{
		GameObject box = new GameObject("box");
		Kismet.AppendStep(box.transform.DOScale(Vector3.zero, 1f));
		Kismet.AppendStep(Wait(0.2f, "after"));
		Kismet.StartUnityCoroutine(Kismet.WaitUntilFinish());
		Player.Wait(0.3f);
		// The scale tween loses its target mid-way; the queue must still move on to the next step.
		UnityEngine.Object.Destroy(box);
		Player.Wait(0.5f);
		Assert.Equal(new[] { "after" }, mLog);
		Assert.True(Kismet.Idle());
	}
}
