/*
 * Copies the first child's width into this object's LayoutElement.minWidth every frame, so a
 * layout group reserves room as the child resizes. Start needs at least one child and a
 * LayoutElement on this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParentRectSizer : MonoBehaviour
{
    private float m_child_width;
    private float m_old_width = 115f;
    private Transform m_child_transform;
    private LayoutElement m_layout_element;

    void Start()
    {
        m_child_transform = transform.GetChild(0).transform;
        m_layout_element = GetComponent<LayoutElement>();
    }
    
    private void Update()
    {
        m_child_width = m_child_transform.GetComponent<RectTransform>().sizeDelta.x;
        // m_old_width stays at its initial 115, so minWidth is written every frame unless the
        // child is exactly 115 wide.
        if (m_old_width != m_child_width)
        {
            m_layout_element.minWidth = m_child_width;
        }
    }
}
