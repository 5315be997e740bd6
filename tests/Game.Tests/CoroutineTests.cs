/*
 * Checks how SCoroutine<T> wraps a service iterator into a Coroutine<T> whose Value is filled as
 * Engine.Run or Engine.Step advances time, and how a thrown error is carried through to that
 * Value.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;

// Services hand their result to callers through Coroutine<T> (MonoBehaviorExt.SCoroutine).
public class CoroutineTests
{
	class Result
	{
	}

	class DerivedResult : Result
	{
	}

	static IEnumerator Service()
	{
		yield return null;
		yield return new WaitForSeconds(1f);
		yield return new DerivedResult();
		yield return "not a result";
		yield return new Result();
		yield return new Result();
	}

	static IEnumerator FailingService()
	{
		yield return null;
		throw new InvalidOperationException("service failed");
	}

	[Fact]
	public void TheResultIsTheFirstYieldOfExactlyThatTypeAfterTheWaits()
	{
		var host = new GameObject("service host").AddComponent<MonoBehaviour>();

		Coroutine<Result> call = host.SCoroutine<Result>(Service());
		// Half a second leaves the iterator inside its one-second wait, so no Result has been
		// yielded yet.
		Engine.Run(0.5f);
		Assert.Null(call.Value);

		Engine.Run(1f);
		// IsType checks the exact type, so the earlier DerivedResult and string yields were
		// skipped.
		Assert.IsType<Result>(call.Value);
	}

	[Fact]
	public void AFailingServiceRethrowsWhenItsValueIsRead()
	{
		var host = new GameObject("service host").AddComponent<MonoBehaviour>();

		Coroutine<string> call = host.SCoroutine<string>(FailingService());
		// One step runs the iterator into its throw; nothing is thrown until Value is read.
		Engine.Step();

		Assert.Equal("service failed", Assert.Throws<InvalidOperationException>(() => call.Value).Message);
	}
}
