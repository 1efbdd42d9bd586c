/*
 * Raises the thread pool's minimum worker threads by four, keeping the I/O minimum, then passes
 * the arguments to DictionaryInspector.Main.
 */
using System;
using System.Threading;
using MeldaRel.Networking;

namespace dictmon
{
	public class MainClass
	{
		[STAThread]
		static void Main(string[] args)
		{
			Int32	minWorkerThreads, minIOThreads;
			// The I/O minimum is read so it can be written back unchanged.
			ThreadPool.GetMinThreads(out minWorkerThreads, out minIOThreads);
			// increase the minimum pool size by a bit
			minWorkerThreads+=4;
			ThreadPool.SetMinThreads(minWorkerThreads, minIOThreads);
			DictionaryInspector.Main(args);
		}
	}
}
