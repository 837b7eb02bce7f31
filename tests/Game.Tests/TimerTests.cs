/*
 * Checks CTimer, CTimeCountDown and CLoopLimit by driving the engine clock forward in fixed 0.1 s
 * steps and reading each object's state between steps. xUnit builds a new instance for every test,
 * so the constructor gives each test a fresh engine runtime. The "Engine" collection keeps these
 * tests from running alongside other tests that share that runtime.
 */
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class TimerTests
{
	public TimerTests()
	{
		string strDir = Path.Combine(Path.GetTempPath(), "game-tests-timer");
		EngineRuntime.Init(strDir, strDir);
	}

	/// <summary>
	/// Advances the clock in 0.1 s frames. The 0.0001 margin absorbs float drift in the running
	/// sum, so Run(0.5f) takes exactly five steps and not a sixth.
	/// </summary>
	private static void Run(float fSeconds)
	{
		for (float f = 0f; f < fSeconds - 0.0001f; f += 0.1f)
		{
			EngineRuntime.Step(0.1f);
		}
	}

	[Fact]
	public void TimeOverFiresOnceAfterTheInterval()
	{
		CTimer timer = new CTimer();
		timer.Startup(1f);

		Run(0.5f);
		Assert.False(timer.TimeOver());
		Assert.True(timer.IsActive());

		// This brings the total to 1.1 s, past the 1 s interval. TimeOver reports true once and
		// then disarms the timer.
		Run(0.6f);
		Assert.True(timer.TimeOver());
		Assert.False(timer.TimeOver());
		Assert.False(timer.IsActive());
	}

	[Fact]
	public void ClearedOrUnstartedTimerNeverTimesOut()
	{
		CTimer timer = new CTimer();
		Run(1f);
		Assert.False(timer.TimeOver());
		Assert.Equal(0f, timer.GetRemain());

		timer.Startup(0.5f);
		timer.Clear();
		Run(1f);
		Assert.False(timer.TimeOver());
	}

	[Fact]
	public void ToNextTimeRepeatsEveryIntervalAndStaysArmed()
	{
		CTimer timer = new CTimer();
		timer.Startup(0.25f);
		int nTicks = 0;
		for (int i = 0; i < 10; ++i)
		{
			EngineRuntime.Step(0.1f);
			if (timer.ToNextTime())
			{
				++nTicks;
			}
		}
		// Ten 0.1 s steps against a 0.25 s interval are expected to report three ticks, and the
		// timer stays active afterwards.
		Assert.Equal(3, nTicks);
		Assert.True(timer.IsActive());
	}

	[Fact]
	public void RemainCountsDownInRealTimeWhileTheGameClockIsStopped()
	{
		CTimer timerGame = new CTimer();
		CTimer timerReal = new CTimer();
		timerGame.Startup(2f);
		timerReal.Startup(2f, true);

		// With timeScale at zero only the real-time timer advances. The game timer keeps its full
		// 2 s and the real one loses 1 s, checked to three decimals.
		Time.timeScale = 0f;
		Run(1f);
		Time.timeScale = 1f;

		Assert.Equal(2f, timerGame.GetRemain(), 3);
		Assert.Equal(1f, timerReal.GetRemain(), 3);
	}

	[Fact]
	public void CountDownLabelShowsTheSecondsLeftAndEmptiesAtZero()
	{
		GameObject go = new GameObject("txtTime");
		UILabel label = go.AddComponent<UILabel>();
		CTimeCountDown countDown = go.AddComponent<CTimeCountDown>();

		// 65 seconds is shown as minutes and seconds, "01:05".
		countDown.SetValue(65);
		Assert.Equal("01:05", label.text);

		Run(2.5f);
		Assert.Equal("01:03", label.text);

		// Another 63 s brings the total to 65.5 s, past the start value, and the label is cleared.
		Run(63f);
		Assert.Equal(string.Empty, label.text);
	}

	[Fact]
	public void LoopLimitRefusesAfterItsMaximum()
	{
		CLoopLimit loop = new CLoopLimit();
		int nPasses = 0;
		while (loop.CheckLoop())
		{
			++nPasses;
		}
		// CheckLoop allows exactly MAX_LOOP passes and keeps refusing after that.
		Assert.Equal(CLoopLimit.MAX_LOOP, nPasses);
		Assert.False(loop.CheckLoop());
	}
}
