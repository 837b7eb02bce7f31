// Stand-in for Loom, the game's small job scheduler plug-in: Loom.Run(action, OptType, delay) describes a job
// that runs the action once, delay seconds later, on the main thread (in a frame's Update); OnComplete adds
// an action run right after it; Apply(ignoreTimeScale, tag) schedules it (in real time when ignoreTimeScale
// is set). OptType.OnceLast keeps only the last job: a job still waiting with the same tag (or, without a tag,
// the same action) is dropped. Loom.Remove(action) drops every waiting job that would run that action, as
// its job or its completion. The jobs are run by a Loom object the stand-in makes and keeps across scenes.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Loom : MonoBehaviour
{
	public enum OptType
	{
		OnceLast,
	}

	public class Job
	{
		internal Action m_action;
		internal OptType m_optType;
		internal float m_fDelay;
		internal Action m_onComplete;
		internal string m_strTag;
		internal bool m_bRealTime;
		internal float m_fDue;

		public Job OnComplete(Action action)
		{
			m_onComplete = action;
			return this;
		}

		public void Apply(bool ignoreTimeScale, string tag)
		{
			m_bRealTime = ignoreTimeScale;
			m_strTag = tag ?? string.Empty;
			m_fDue = (m_bRealTime ? Time.realtimeSinceStartup : Time.time) + m_fDelay;
			if (m_optType == OptType.OnceLast)
			{
				s_lstJobs.RemoveAll(SameAs);
			}
			s_lstJobs.Add(this);
			EnsureRunner();
		}

		private bool SameAs(Job other)
		{
			if (m_strTag.Length > 0)
			{
				return other.m_strTag == m_strTag;
			}
			return other.m_strTag.Length == 0 && other.m_action == m_action;
		}
	}

	private static readonly List<Job> s_lstJobs = new List<Job>();
	private static Loom s_runner;

	public static Job Run(Action action, OptType optType, float delay)
	{
		Job job = new Job();
		job.m_action = action;
		job.m_optType = optType;
		job.m_fDelay = delay;
		return job;
	}

	public static void Remove(Action action)
	{
		s_lstJobs.RemoveAll(job => job.m_action == action || job.m_onComplete == action);
	}

	private static void EnsureRunner()
	{
		if (s_runner == null)
		{
			GameObject go = new GameObject("Loom");
			DontDestroyOnLoad(go);
			s_runner = go.AddComponent<Loom>();
		}
	}

	private void Update()
	{
		foreach (Job job in s_lstJobs.ToArray())
		{
			float fNow = job.m_bRealTime ? Time.realtimeSinceStartup : Time.time;
			// A job dropped by an earlier one in this pass does not run.
			if (fNow < job.m_fDue || !s_lstJobs.Remove(job))
			{
				continue;
			}
			if (job.m_action != null)
			{
				job.m_action();
			}
			if (job.m_onComplete != null)
			{
				job.m_onComplete();
			}
		}
	}
}
