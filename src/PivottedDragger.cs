/*
 * Turns a dragged object about a pivot so it follows the pointer's angle around that pivot,
 * keeping the last pointer direction between moves and clearing it on release.
 */
using UnityEngine;

public class PivottedDragger : Dragger {
    public Vector3 m_pivot = new Vector3(0, 0, 0);
    public Transform m_pivotObj;
    public Vector3 m_pivotOffset = new Vector3(0, 0, 0);
    private Vector3 m_pointerOffset = new Vector3(0, 0, 0);

    private Vector3 m_dirToMouse = new Vector3(0, 0, 0);

    public override void MouseMoved(ref POINTER_INFO ptr)
    {
        // The pivot is recomputed on every move, from m_pivotObj or else from this object's
        // position plus m_pivotOffset, and is flattened to this object's z.
        m_pivot = (m_pivotObj == null) ? this.transform.position + m_pivotOffset : m_pivotObj.position;
        m_pivot.z = this.transform.position.z;

        Vector3 point = ptr.ray.origin + ptr.ray.direction.normalized * 
                        (ptr.camera.transform.position.z - m_pivot.z);
        point.z = m_pivot.z;

        // A zero direction marks a new drag, so the first move only records the starting
        // direction; MouseUp sets it back to zero.
        if (m_dirToMouse == new Vector3(0, 0, 0))
            m_dirToMouse = (m_pivot - point).normalized;

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
        {
            Vector3 dirToMouseNow = (m_pivot - point).normalized;
            this.transform.RotateAround(m_pivot, -Vector3.Cross(dirToMouseNow, m_dirToMouse).normalized,
                                        Vector3.Angle(dirToMouseNow, m_dirToMouse));

            m_dirToMouse = dirToMouseNow;
        }
    }

    public override void MouseUp()
    {
        m_pivot = Vector3.zero;
        m_dirToMouse = Vector3.zero;
        base.MouseUp();
    }
}
