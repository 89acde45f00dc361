/*
 * Tests the UniExtensions helpers on their own. WorkScheduler is stepped frame by frame through
 * Host, and the frame numbers in the log show the order its items run in. ExtCoroutine, MapReduce,
 * PriorityQueue and RingBuffer are driven directly, without a scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UniExtensions.Async;
using UniExtensions.Collections;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UniExtensionsTests
	{
		static IEnumerator Steps(List<string> log, string name, int n)
		{
			for (int i = 0; i < n; i++)
			{
				// Each log entry records the step's name and index with the current frame, so the
				// test can check which frame each step ran on.
				log.Add(name + i + "@" + Time.frameCount);
				yield return null;
			}
		}

		[Fact]
		public void WorkSchedulerRunsTheItemsOfANameOneAfterAnother()
		{
			Fresh.Run(() =>
			{
				Host.Reset();
				List<string> log = new List<string>();
				WorkScheduler ws = new GameObject("w").AddComponent<WorkScheduler>();
				ws.ScheduleWorkItem("q", Steps(log, "A", 2));
				ws.ScheduleWorkItem("q", Steps(log, "B", 1));
				for (int i = 0; i < 6; i++) Host.Step();
				// A runs on frames 1 and 2. Its enumerator ends on frame 3, and B, queued under
				// the same name, only starts on frame 4.
				Assert.Equal(new[] { "A0@1", "A1@2", "B0@4" }, log);
			});
		}

		static IEnumerator Count() { yield return 1; yield return 2; yield return 3; }

		[Fact]
		public void ExtCoroutineSuspendsResumesAndAborts()
		{
			ExtCoroutine co = new ExtCoroutine(Count());
			IEnumerator e = co.GetEnumerator();
			Assert.True(e.MoveNext()); Assert.Equal(1, e.Current);
			co.Suspend();
			// While suspended, MoveNext still returns true but gives null, and the wrapped
			// enumerator does not advance: after Resume it yields 2.
			Assert.True(e.MoveNext()); Assert.Null(e.Current);
			co.Resume();
			Assert.True(e.MoveNext()); Assert.Equal(2, e.Current);
			co.Abort();
			Assert.False(e.MoveNext());
		}

		[Fact]
		public void MapReduceRunsTheQueuedActionsOnItsThreads()
		{
			int[] done = new int[1];
			using (MapReduce mr = new MapReduce(1, 16))
			{
				Thread.Sleep(50);
				for (int i = 0; i < 10; i++) mr.Enqueue(() => Interlocked.Increment(ref done[0]));
				mr.Execute(true);
				Assert.True(mr.Done);
				// Done alone is not taken as proof that the work ran. The counter is awaited for
				// up to 5 seconds until all 10 increments have landed.
				Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref done[0]) == 10, 5000));
			}
		}

		[Fact]
		public void PriorityQueuePopsTheSmallestFirst()
		{
			PriorityQueue<int> q = new PriorityQueue<int>();
			foreach (int v in new[] { 5, 3, 8, 1, 4 }) q.Push(v);
			// First shows the smallest value without removing it, since 1 is still popped first
			// below.
			Assert.Equal(1, q.First);
			List<int> popped = new List<int>();
			while (!q.Empty) popped.Add(q.Pop());
			Assert.Equal(new[] { 1, 3, 4, 5, 8 }, popped);
		}

		[Fact]
		public void RingBufferReadsInOrderAcrossTheWrap()
		{
			RingBuffer<int> b = new RingBuffer<int>(4);
			b.Write(1); b.Write(2); b.Write(3);
			Assert.Equal(new[] { 1, 2 }, new[] { b.Read(), b.Read() });
			// Five writes go into four slots, so these writes reuse a slot that a read freed. The
			// three values left must still come out in write order.
			b.Write(4); b.Write(5);
			Assert.Equal(3, b.Count);
			Assert.Equal(new[] { 3, 4, 5 }, new[] { b.Read(), b.Read(), b.Read() });
			Assert.True(b.Empty);
		}
	}
}
