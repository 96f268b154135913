using System.Collections.Generic;
#if UNITY_EDITOR
using System.Diagnostics;
using System.Text;
#endif

#if UNITY_EDITOR

// Game profiler

public class GameProfiler
{
	struct Timer
	{
		public string Description;
		public double Time;
	}

	private Stopwatch _watch;
	private List<Timer> _watchList;

	public GameProfiler()
	{
		_watch = new Stopwatch();
		_watchList = new List<Timer>();
	}

	public void Start()
	{
		_watch.Reset();
		_watchList.Clear();

		_watch.Start();
	}

	public void Add(string description)
	{
		var time = _watch.Elapsed.TotalMilliseconds;

		_watchList.Add(new Timer{Time = time, Description = description});

		UnityEngine.Debug.Log(description + ": " + time);
	}

	public void Stop()
	{
		StringBuilder sb = new StringBuilder();
		for(int i = 0; i <= _watchList.Count - 2; i++)
		{
			var t1 = _watchList[i];
			var t2 = _watchList[i + 1];

			var diff = (t2.Time - t1.Time);
			sb.AppendFormat("{0} - {1} diff: {2} ms\n", t1.Description, t2.Description, diff);
		}

		_watch.Stop();

		UnityEngine.Debug.Log(sb);
	}
}
#endif
