/*
 * Averages frame time over windows of about half a second and stores each average, in
 * milliseconds, in a fixed buffer of up to 300 samples. NotifyUpdate must be called once per
 * frame. NotifyFinishLap writes the buffered samples to a text file named by track and lap, then
 * resets everything.
 */
using UnityEngine;
using System.IO;
using System;

// Support logging fps data, one averaged milliseconds-per-frame sample per line.
class MillisecondsPerFrameLogger
{
    public MillisecondsPerFrameLogger(string trackname) 
    {
        m_time = new float[MAX_SAMPLES];
        m_time_cnt = 0;
        m_trackname = trackname;
    }

    public void NotifyUpdate()
    {
        m_frame_cnt += 1;
        m_time_accum += Time.deltaTime;
        // A window closes on the first frame that pushes the total past 0.5 s, for example 31
        // frames totalling 0.51 s give 1000*0.51/31, about 16.45 ms.
        if(m_time_accum > SECONDS_PER_SAMPLE)
        {
            // Once 300 samples (about 150 s) are stored, later windows are dropped, but the
            // counters still reset.
            if(m_time_cnt < m_time.Length) 
            {
                float m = 1000.0f * m_time_accum / (float)m_frame_cnt;

                m_time[m_time_cnt] = m;
                m_time_cnt++;
            }
            m_time_accum = 0.0f;
            m_frame_cnt = 0;
        }
     }

    public void Reset()
    {
        m_time_cnt = 0;
        m_frame_cnt = 0;
        m_time_accum = 0.0f;
    }

    public void NotifyFinishLap(int lap)
    {   
        string fname = string.Format(@"c:\temp\{0}-lap{1}.txt", m_trackname, lap);
        using(System.IO.StreamWriter file = new System.IO.StreamWriter(fname))
        {
            file.WriteLine(string.Format("--- Written at {0}",DateTime.Now));
            for(int x = 0; x < m_time_cnt; x++)
            {
                file.WriteLine(m_time[x].ToString());
            }
        }
        // Clearing the samples makes each lap's file hold only that lap's data.
        Reset();
    }

    const float MAX_LAPTIME = 150.0f;
    const float SECONDS_PER_SAMPLE = 0.5f;
    const int MAX_SAMPLES = 300;

    float[] m_time;
    int m_time_cnt;
    int m_frame_cnt;
    float m_time_accum;
    string m_trackname;
}
