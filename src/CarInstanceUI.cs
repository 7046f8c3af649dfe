/*
 * Drives a front-end car display that repaints its body, spoiler and rim materials through a
 * lazily created MaterialManager, and can hide, destroy or randomly spin its tires. Both
 * SetPaintjob overloads feed one private routine. The first time that routine replaces the body's
 * combined and normal maps, it remembers the originals, so a later paint job without those maps
 * restores them. Materials the manager made are destroyed along with the object.
 */
using DORNEMEX.Utility;
using UnityEngine;

public class CarInstanceUI : MonoBehaviour {
    /// <summary>
    /// Expected to hold four assigned tire objects, since RotateTiresRandomly touches every slot.
    /// </summary>
    public GameObject[] m_tires = new GameObject[4];
    MaterialManager<MeshRenderer> m_mat_manager;
    Texture m_orig_combinedmap;
    Texture m_orig_normalmap;

    public void SetVisibility(bool vis)
    {
        gameObject.SetActive(vis);
    }

    public void DestroyMe()
    {
        Object.Destroy(gameObject);
    }

    public void RotateTiresRandomly() {
        for (var i = 0; i < m_tires.Length; ++i) {
            // Random.value lies in [0,1], so each tire turns by 0 to 360 degrees about its local x
            // axis; for example, 0.25 gives 90.
            m_tires[i].transform.Rotate(new Vector3(Random.value * 360, 0, 0));
        }
    }

    void set_paintjob(Texture body, Texture matte, Texture combinedmap, Texture normalmap, Color spoiler_color, Material rim)
    {
        if (m_mat_manager == null)
            m_mat_manager = new MaterialManager<MeshRenderer>(gameObject);

        m_mat_manager.SwapTexture("Body", body, null);
        m_mat_manager.SwapTexture("Body", matte, "_MatMap");

        if (combinedmap != null)
        {
            // Captured only once, before the first replacement, so it keeps the prefab's texture
            // rather than an earlier paint job's.
            if (m_orig_combinedmap == null)
                m_orig_combinedmap = m_mat_manager.GetAnyTexture("Body", "_CombinedTex");
            m_mat_manager.SwapTexture("Body", combinedmap, "_CombinedTex");
        }
        else if (m_orig_combinedmap != null)
        {
            // A null map restores the saved original; if the map was never replaced, the material
            // is left as it is.
            m_mat_manager.SwapTexture("Body", m_orig_combinedmap, "_CombinedTex");
        }

        if (normalmap != null)
        {
            if (m_orig_normalmap == null)
                m_orig_normalmap = m_mat_manager.GetAnyTexture("Body", "_BumpMap");
            m_mat_manager.SwapTexture("Body", normalmap, "_BumpMap");
        }
        else if (m_orig_normalmap != null)
        {
            m_mat_manager.SwapTexture("Body", m_orig_normalmap, "_BumpMap");
        }

        m_mat_manager.SwapColor("Spoiler", spoiler_color, "_SpoilerColor");

        // A null rim leaves whatever rim material is currently applied.
        if (rim != null)
            m_mat_manager.SwapMaterial("Rim_", rim);
    }

    public void SetPaintjob(DORNEMEX.ICarAppearance appearance)
    {
        Material rim_mat = DORNEMEX.CarManager.CarManager.GetRimPaintjob(appearance);
        set_paintjob(appearance.paintjob, appearance.matmap, appearance.combinedmap, appearance.normalmap, appearance.spoilerColor, rim_mat);
    }

    public void SetPaintjob(Texture body, Texture matte, Material rim = null)
    {
        // Passing null maps here restores any saved originals and resets the spoiler to the
        // loader's default color.
        set_paintjob(body, matte, null, null, CarAppearanceLoader.DEFAULT_SPOILER_COLOR, rim);
    }

    void OnDestroy()
    {
        if (m_mat_manager != null)
            m_mat_manager.DestroyMaterials();
    }
}
