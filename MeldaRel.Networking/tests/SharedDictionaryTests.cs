using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;

namespace MeldaRel.Networking {
	/// <summary>
	/// Helpers of the shared dictionary fixtures; after each test, the fixed ports must be free.
	/// </summary>
	public class SharedDictionaryTests {
		[TearDown]
		public void PortsFree() {
			foreach(int port in new int[] { 9999, 9986 }) {
				TcpListener listener = new TcpListener(IPAddress.Any, port);
				listener.Start();
				listener.Stop();
			}
		}

		/// <summary>The number of entries that match a pattern.</summary>
		protected static int Count(SharedDictionary sd, string pattern) {
			int count = 0;
			foreach(object path in (IEnumerable)sd[pattern])
				count++;
			return count;
		}

		/// <summary>Sleeps while the condition on the elapsed time holds, at most for the timeout.</summary>
		protected static void SleepWhile(TimeSpan timeout, Func<TimeSpan, bool> condition) {
			Stopwatch watch = Stopwatch.StartNew();
			while(watch.Elapsed < timeout && condition(watch.Elapsed))
				Thread.Sleep(10);
		}

		protected static bool Includes<T>(IEnumerable<T> items, Predicate<T> predicate) {
			foreach(T item in items)
				if(predicate(item))
					return true;
			return false;
		}
	}
}
