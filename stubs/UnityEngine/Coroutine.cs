// Stand-in for Unity's coroutines (Unity 5.0): YieldInstruction, Coroutine, WaitForSeconds,
// WaitForEndOfFrame, WaitForFixedUpdate and AsyncOperation, and the scheduler that resumes each routine
// from Engine's frame loop. A routine stops when it is stopped or its object is deactivated or destroyed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }

		public float progress { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Phase { Frame, FixedUpdate, EndOfFrame, AfterOther }

		static readonly List<Coroutine> running = new List<Coroutine>();

		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		readonly List<Coroutine> waiters = new List<Coroutine>();

		internal bool finished;
		bool stopped;

		// What the routine waits for before its next step.
		Phase phase;
		int yieldedInFrame;
		float resumeAt;
		Func<bool> until;

		Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var coroutine = new Coroutine(owner, routine);
			running.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		internal void Stop()
		{
			stopped = true;
			running.Remove(this);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach(Coroutine coroutine in running.ToArray())
			{
				if(coroutine.owner == (object)owner) coroutine.Stop();
			}
		}

		internal static void Clear()
		{
			running.Clear();
		}

		/// <summary>Resumes every routine of the given phase whose wait is over.</summary>
		internal static void Resume(Phase phase)
		{
			foreach(Coroutine coroutine in running.ToArray())
			{
				if(!coroutine.stopped && !coroutine.finished && coroutine.phase == phase && coroutine.Due()) coroutine.Step();
			}
		}

		bool Due()
		{
			if(yieldedInFrame == Time.frameCount && phase != Phase.EndOfFrame) return false;
			if(until != null) return until();
			return Time.time >= resumeAt;
		}

		void Step()
		{
			bool hasNext;
			try
			{
				hasNext = routine.MoveNext();
			}
			catch(Exception exception)
			{
				Debug.LogException(exception);
				hasNext = false;
			}

			if(stopped) return;
			if(!hasNext)
			{
				finished = true;
				running.Remove(this);
				foreach(Coroutine waiter in waiters.ToArray())
				{
					if(!waiter.stopped) waiter.Step();
				}
				return;
			}

			Wait(routine.Current);
		}

		void Wait(object instruction)
		{
			phase = Phase.Frame;
			yieldedInFrame = Time.frameCount;
			resumeAt = 0f;
			until = null;

			switch(instruction)
			{
			case WaitForSeconds wait:
				resumeAt = Time.time + wait.seconds;
				break;
			case WaitForEndOfFrame _:
				phase = Phase.EndOfFrame;
				break;
			case WaitForFixedUpdate _:
				phase = Phase.FixedUpdate;
				break;
			case IEnumerator nested:
				WaitFor(Start(owner, nested));
				break;
			case Coroutine other:
				WaitFor(other);
				break;
			case AsyncOperation operation:
				until = () => operation.isDone;
				break;
			case WWW www:
				// The request runs to its end here, so a fetch takes no simulated time.
				www.WaitUntilDone();
				break;
			}
		}

		// The routine goes on as soon as the other one ends, as Unity resumes it.
		void WaitFor(Coroutine other)
		{
			if(other.finished)
			{
				until = () => true;
				return;
			}
			phase = Phase.AfterOther;
			other.waiters.Add(this);
		}
	}
}
