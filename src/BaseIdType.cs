using System;
using System.Collections.Generic;
using UnityEngine;

/*
 * Type-safe Id to encapsulate hash derived from string backing.
 */

/// <summary>
/// Base of the typed ids: holds one serialized value and compares by it, so two ids of the same
/// type built from the same value are equal and hash alike. TId is the derived id type, so ids of
/// different types never mix.
/// </summary>
[Serializable]
public abstract class BaseIdType<TVal, TId> where TId : BaseIdType<TVal, TId>
{
    [SerializeField]
    private TVal m_value;

    /// <summary>
    /// Serialization constructor; the value comes from the loaded data.
    /// </summary>
    protected BaseIdType()
    {
    }

    protected BaseIdType(TVal val)
    {
        m_value = val;
    }

    public TVal value { get { return m_value; } }

    public override bool Equals(object obj)
    {
        TId other = obj as TId;
        if (ReferenceEquals(other, null) || other.GetType() != GetType())
        {
            return false;
        }

        return EqualityComparer<TVal>.Default.Equals(m_value, other.m_value);
    }

    public override int GetHashCode()
    {
        return m_value == null ? 0 : m_value.GetHashCode();
    }

    public override string ToString()
    {
        return m_value == null ? string.Empty : m_value.ToString();
    }

    public static bool operator ==(BaseIdType<TVal, TId> a, BaseIdType<TVal, TId> b)
    {
        if (ReferenceEquals(a, b))
        {
            return true;
        }

        if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
        {
            return false;
        }

        return a.Equals(b);
    }

    public static bool operator !=(BaseIdType<TVal, TId> a, BaseIdType<TVal, TId> b)
    {
        return !(a == b);
    }
}
