/*
 * Orders Unity components by their game objects' names, comparing the names with string CompareTo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NameComparer : IComparer
{
    public virtual int Compare(object trA, object trB)
    {
        return (trA as Component).gameObject.name.CompareTo((trB as Component).gameObject.name);
    }
}
