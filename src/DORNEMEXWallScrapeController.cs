/*
 * Receives wall-scrape points and normals and holds skid width and material settings.
 */
using UnityEngine;

public class DORNEMEXWallScrapeController: MonoBehaviour { 

    [SerializeField]
    private float m_skid_width;
    public Material m_skid_mat;

    public void NotifyWallScrape(Vector3 p, Vector3 n)
    {
    }

}
