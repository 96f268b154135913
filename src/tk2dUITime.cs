using UnityEngine;

/// <summary>
/// Fake time class. Controls how time is propagated into UI elements.
/// </summary>
public static class tk2dUITime
{
	public static float deltaTime { get { return _deltaTime; } }
	private static float _deltaTime = 1.0f / 60.0f;

	static double lastRealTime;

	public static void Init() {
		lastRealTime = Time.realtimeSinceStartup;
		// Until the first Update, the delta is the maximum allowed frame time.
		_deltaTime = Time.maximumDeltaTime;
	}

	public static void Update() {
		float rt = Time.realtimeSinceStartup;
		// When paused, real elapsed time is used, capped at 1/15 s.
		if (Time.timeScale < 0.001f) {
			// Trying to emulate deltaTime during time scale
			_deltaTime = Mathf.Min(1.0f / 15.0f, (float)(rt - lastRealTime));
		}
		else {
			// Dividing undoes scaling, e.g. 0.01 at scale 0.5 gives 0.02.
			_deltaTime = (Time.deltaTime / Time.timeScale);
		}
		lastRealTime = rt;
	}
}
