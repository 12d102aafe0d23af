/*
 * Base component holding one untyped data object for subclasses to display. data is virtual so
 * subclasses can react when it is assigned.
 */
using UnityEngine;

public class DGUI : MonoBehaviour
{
    private object m_Data;

#pragma warning disable 0109
    public virtual object data
    {
        get
        {
            return m_Data;
        }
        set
        {
            m_Data = value;
        }
    }
#pragma warning restore 0109
}
