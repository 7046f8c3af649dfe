/*
 * Shows frame timing in a child TextMeshProUGUI on an object kept across scene loads. Start picks
 * one of two endless coroutines: FPS, which reports the average milliseconds per frame about every
 * half second, or MinMaxFPS, which reports the average, minimum and maximum frame time every 21
 * frames. As written, should_show_min_max returns false, so FPS runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;


public class FPSTracker : MonoBehaviour
{
    TextMeshProUGUI m_text;
    WaitForSeconds m_wait;

    static bool should_show_min_max() {
        return false;
    }

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);

        // Cached once so that each wait in FPS reuses the same WaitForSeconds object.
        m_wait = new WaitForSeconds(0.5f);
    }

    // Start is called before the first frame update
    void Start()
    {
        m_text = GetComponentInChildren<TextMeshProUGUI>();

        if (should_show_min_max()) {
            StartCoroutine(MinMaxFPS());
        } else {
            StartCoroutine(FPS());
        }
    }

    IEnumerator MinMaxFPS() {
        float min = float.MaxValue;
        float max = float.MinValue;
        float acc = 0.0f;
        int cnt = 0;
        for (; ; )
        {
            float time0 = Time.realtimeSinceStartup;
            // Yielding null resumes on the next frame, so span is one frame's real duration in
            // seconds.
            yield return null;
            float time1 = Time.realtimeSinceStartup;

            float span = time1 - time0;

            acc += span;
            cnt++;

            if( span < min ) {
                min = span;
            }
            if( span > max ) {
                max = span;
            }

            // Reports after 21 frames, multiplying by 1000 to show milliseconds, then starts a new
            // window.
            if( cnt > 20 ) {
                m_text.text = string.Format("{0:F2} min={1:F2} max={2:F2}", 1000.0f * acc / cnt, 1000.0f * min, 1000.0f * max);

                // Reset values
                min = float.MaxValue;
                max = float.MinValue;
                acc = 0.0f;
                cnt = 0;
            }
        }
    }

    IEnumerator FPS() {
        for (; ; ) {
            int frameCount = Time.frameCount - 1;
            float lastTime = Time.realtimeSinceStartup;
            yield return m_wait;

            float timeSpan = Time.realtimeSinceStartup - lastTime;
            int currFrameCount = Time.frameCount - 1;

            int delta = currFrameCount - frameCount;
            // The zero check avoids dividing by no frames; the value shown is milliseconds per
            // frame, so 0.5 s over 30 frames gives 1000 * 0.5 / 30 = 16.67 ms.
            if (delta != 0) {
                float fps = 1000f * timeSpan / delta;
                m_text.text = fps.ToString("n2") + " ms";
            }
        }
    }
}
