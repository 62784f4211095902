using System;
using System.Collections.Generic;

namespace GarnoNo
{
    [Serializable]
    public class ReorderableList<T>
    {
        public List<T> List = new List<T>();
    }

    /// <summary>
    /// Inspector hint for a ReorderableList field: its title and whether it can be dragged, added to and removed from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ReorderableAttribute : Attribute
    {
        public ReorderableAttribute(string title, bool draggable, bool addable, bool removable) { }
    }
}
