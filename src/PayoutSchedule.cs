using UnityEngine;

/// <summary>
/// Race winnings by finishing position, as shares of an event's purse: entry 0 is the winner's
/// share, and every place past the end of the table gets the last entry.
/// </summary>
[CreateAssetMenu( fileName="New Payout Schedule.asset", menuName="DORNEMEX/Career/Payout Schedule" )]
public class PayoutSchedule : ScriptableObject {
	[SerializeField] float[] m_purse_shares;

	/// <summary>
	/// finish_idx counts from 0 for the winner. An empty table pays nothing.
	/// </summary>
	public int GetPayout( int purse, int finish_idx ) {
		if ( m_purse_shares.Length == 0 ) {
			return 0;
		}

		int idx = Mathf.Clamp( finish_idx, 0, m_purse_shares.Length - 1 );
		return Mathf.RoundToInt( purse * m_purse_shares[idx] );
	}
}
