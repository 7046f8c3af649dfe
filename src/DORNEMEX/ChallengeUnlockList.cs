/*
 * Serialized list of paint-job unlocks with one entry per challenge, at that challenge's index.
 * Each entry has a paint job file and a name, both empty strings by default.
 */
using System;
using UnityEngine;

namespace DORNEMEX {
	[Serializable]
	public class ChallengeUnlockList {
		[Serializable]
		public class ChallengePaintJobUnlock {
			public string PaintJobFile;
			public string PaintJobName;

			public ChallengePaintJobUnlock() {
				PaintJobFile = string.Empty;
				PaintJobName = string.Empty;
			}
		}

		[SerializeField] private ChallengeUnlockList.ChallengePaintJobUnlock [] m_unlocks;

		public ChallengeUnlockList() {
		}

		public ChallengeUnlockList.ChallengePaintJobUnlock [] GetUnlocks() {
			return m_unlocks;
		}

		/// <summary>
		/// challenge_idx must lie between 0 and GetTotalLocks() minus 1.
		/// </summary>
		public string GetUnlockPaintJobName( int challenge_idx ) {
			return m_unlocks[challenge_idx].PaintJobName;
		}

		public int GetTotalLocks() {
			return m_unlocks.Length;
		}
	}
}
