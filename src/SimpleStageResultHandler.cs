using PhysType;


/// <summary>
/// Tracks stage points and stage wins per car, indexed by the car's absolute pack position, across
/// the stages of one race.
/// </summary>
public class SimpleStageResultHandler : IStageResultHandler
{
    private struct CarInfo
    {
        public ParticipantId pid;
        public int total_points_accrued;
        public int stage_wins;
    }

    /// <summary>
    /// Stays null until the first stage completes; every reader treats null as "no stages run yet"
    /// and answers zero or false.
    /// </summary>
    CarInfo[] m_info = null;
        
        
    public SimpleStageResultHandler()
    {
        m_info = null;
    }


    /// <summary>
    /// Linear scan over a small array. An unknown participant maps to index 0, so callers get car
    /// 0's totals rather than an error.
    /// </summary>
    private int get_car_idx_for_participant(ParticipantId pid)
    {
        // kinda sloppy, but the number of cars is really small. :D
        for(int idx=0; idx<m_info.Length; ++idx)
        {
            if( m_info[idx].pid == pid )
            {
                return idx;
            }
        }

        return 0;   // can't find it, whatever, fail silently I guess.
    }



    /// <summary>
    /// Only a switch into RM_RACE clears the data, so stage results earlier in the race survive and
    /// restart the tally fresh for the race itself.
    /// </summary>
    void IStageResultHandler.NotifyRestartNewRaceMode(RaceMode rm)
    {
        if( rm == RaceMode.RM_RACE )
        {
            m_info = null;
        }
    }


    void IStageResultHandler.NotifyStageComplete(StageCarID[] r)
    {
        // let's not have early stage results mess with our data!
        if( m_info == null )
        {
            // Sized by the first stage's result count and filled by car index, so car values are
            // assumed to run 0..N-1 with no gaps or repeats.
            m_info = new CarInfo[r.Length];

            for(int p=0; p<r.Length; ++p)
            {
                var i = new CarInfo();
                i.pid = r[p].participant_id;
                i.total_points_accrued = 0;
                i.stage_wins = 0;

                m_info[r[p].car] = i;
            }
        }

        // plant the new stage results in our data.
        for(int p=0; p<r.Length; ++p)
        {
            int  car = r[p].car;
            // The result array is in finishing order, so the array index is the place, 0 being the
            // stage winner.
            int  pos = p;

            int points = StagePointsHelper.GetPointsForPlace( pos );

            // Places past the last scoring position give 0 points; the loop stops there, relying
            // on points never rising again further down the order.
            if( points == 0 )
            {
                break;
            }

            m_info[car].total_points_accrued += points;

            if( pos == 0 )
            {
                m_info[car].stage_wins += 1;
                JalvoTixMaster.GetGlobal().GetReplayHighlightsController().NotifyStageComplete( car );
            }
        }
    }


    // NOTE!  Car idx is the *absolute position* of the car in a pack, where the first
    // car is zero and the last car is N-1,  where N is the total number of cars in the race.
    //
    // You can test more intensively if you are worried about null, but this is enough (we assume no null).
    //
    //
    bool IStageResultHandler.DidCarWinAnyStages(int car_idx )
    {
        if( m_info == null )
        {
            return false;
        }
        else
        {
            // car_idx must lie within the size set by the first stage, or this throws.
            return m_info[car_idx].stage_wins > 0;
        }
    }




    int IStageResultHandler.FindTotalAccruedStagePoints(ParticipantId p)
    {
        if( m_info == null )
        {
            return 0;   // um... are you sure?  This is a valid question I guess.
        }
        else
        {
            int ci = get_car_idx_for_participant( p );
            return m_info[ci].total_points_accrued;
        }
    }

    int IStageResultHandler.FindTotalStageWins(ParticipantId p)
    {
        if( m_info == null )
        {
            return 0;   // same comment as above.
        }
        else
        {
            int ci = get_car_idx_for_participant( p );
            return m_info[ci].stage_wins;
        }
    }
}
