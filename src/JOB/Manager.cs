using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JOB
{
	/// <summary>
	/// Job scheduler of the table games: runs coroutines on one scene object so a job outlives the
	/// object that started it, keeps the jobs it runs so they can be stopped all at once, and holds
	/// the runningJob flag the games use to hand server packets over one at a time.
	/// Flush makes every pending WaitForSeconds of its jobs end at once (until CancelFlushWork).
	/// </summary>
	public class Manager : MonoBehaviour
	{
		static Manager instance;

		public static Manager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new GameObject("JOB.Manager").AddComponent<Manager>();
				}
				return instance;
			}
		}

		/// <summary>Raised while a game's packet handler holds the dispatch; the games set and clear it.</summary>
		public bool runningJob;

		readonly List<Coroutine> jobs = new List<Coroutine>();
		readonly List<GameObject> iTweenTargets = new List<GameObject>();
		bool flushing;

		void OnDestroy()
		{
			if (instance == this) instance = null;
		}

		public Coroutine StartJob(IEnumerator job)
		{
			if (job == null) return null;

			List<Coroutine> holder = new List<Coroutine>(1);
			Coroutine routine = StartCoroutine(Run(job, holder));
			if (routine != null && holder.Count == 0)
			{
				holder.Add(routine);
				jobs.Add(routine);
			}
			return routine;
		}

		/// <summary>A job that lasts while the animation plays.</summary>
		public Coroutine StartJob(Animation animation)
		{
			if (animation == null) return null;

			return StartJob(WaitAnimation(animation));
		}

		IEnumerator WaitAnimation(Animation animation)
		{
			while (animation != null && animation.isPlaying && flushing == false)
			{
				yield return null;
			}
		}

		IEnumerator Run(IEnumerator job, List<Coroutine> holder)
		{
			while (job.MoveNext())
			{
				yield return job.Current;
			}
			// a job that ends inside StartJob leaves null first in the holder and is never kept
			holder.Add(null);
			if (holder[0] != null) jobs.Remove(holder[0]);
		}

		public void StopJob(ref Coroutine job)
		{
			if (job != null)
			{
				StopCoroutine(job);
				jobs.Remove(job);
				job = null;
			}
		}

		/// <summary>Stops every job started here and the tweens of the kept iTween targets.</summary>
		public void ReleaseAllJob()
		{
			foreach (Coroutine job in jobs) StopCoroutine(job);
			jobs.Clear();
			foreach (GameObject target in iTweenTargets)
			{
				if (target != null) iTween.Stop(target);
			}
			iTweenTargets.Clear();
		}

		public IEnumerator WaitForSeconds(float seconds)
		{
			float end = Time.time + seconds;
			while (flushing == false && Time.time < end)
			{
				yield return null;
			}
		}

		/// <summary>Keeps an object whose tweens belong to the running jobs (objects hidden in Awake), so ReleaseAllJob stops them too.</summary>
		public void AddiTweenTargetObject(GameObject target)
		{
			if (target != null && iTweenTargets.Contains(target) == false) iTweenTargets.Add(target);
		}

		/// <summary>Ends the running jobs' waits at once; stays in force until CancelFlushWork.</summary>
		public void Flush()
		{
			flushing = true;
		}

		public void CancelFlushWork()
		{
			flushing = false;
		}
	}
}
