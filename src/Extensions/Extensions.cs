using System.Collections.Generic;
using UnityEngine;

namespace Selnotor.Harvest.Extensions
{
    /// <summary>
    /// Lookups on a GameObject's children.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Looks only at the direct children, so deeper objects are reached one level per call.
        /// Returns null when no child has that name.
        /// </summary>
        public static Transform GetChildByName(this GameObject go, string name)
        {
            foreach (Transform child in go.transform)
            {
                if (child.name == name)
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// The direct children's GameObjects, and with recursive also all of theirs.
        /// </summary>
        public static List<GameObject> GetAllChildren(this GameObject go, bool recursive)
        {
            List<GameObject> children = new List<GameObject>();
            foreach (Transform child in go.transform)
            {
                children.Add(child.gameObject);
                if (recursive)
                {
                    children.AddRange(child.gameObject.GetAllChildren(true));
                }
            }
            return children;
        }
    }
}
