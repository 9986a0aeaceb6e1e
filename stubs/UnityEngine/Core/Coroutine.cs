// Stand-in for the Unity engine (UnityEngine): coroutines and the instructions they yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Waits for unscaled time, which a timeScale of 0 does not stop; the coroutine steps it each frame.
	public sealed class WaitForSecondsRealtime : IEnumerator
	{
		readonly float until;
		public WaitForSecondsRealtime(float time) { until = Time.unscaledTime + time; }
		public object Current { get { return null; } }
		public bool MoveNext() { return Time.unscaledTime < until; }
		public void Reset() { }
	}

	// Base of the engine's asynchronous operations (a web request's operation derives from it).
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public virtual bool isDone { get { return done; } }
	}

	// A running coroutine: a stack of enumerators (a yielded IEnumerator runs on top until it ends).
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal bool finished;
		internal object wait;
		internal float resumeAt;
		internal int lastFrame;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if(routine == null) return null;
			if(!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			EngineHost.coroutines.Add(c);
			c.Step();
			return c;
		}

		internal void Stop()
		{
			finished = true;
			EngineHost.coroutines.Remove(this);
		}

		internal static void StopWhere(Predicate<Coroutine> match)
		{
			foreach(Coroutine c in EngineHost.coroutines.FindAll(match)) c.Stop();
		}

		// Whether the yielded instruction lets the coroutine go on.
		internal bool Ready()
		{
			if(wait is Coroutine) return ((Coroutine)wait).finished;
			if(wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
			if(lastFrame == Time.frameCount) return false;
			return !(wait is WaitForSeconds) || Time.time >= resumeAt;
		}

		// Runs until the next yield (or the end).
		internal void Step()
		{
			lastFrame = Time.frameCount;
			while(!finished)
			{
				if(stack.Count == 0) { Stop(); return; }
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch(Exception e) { Debug.LogException(e); Stop(); return; }
				if(!more) { stack.Pop(); continue; }
				wait = top.Current;
				if(wait is IEnumerator) { stack.Push((IEnumerator)wait); continue; }
				if(wait is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)wait).seconds;
				return;
			}
		}
	}
}
