/*
 * Converts nested lists between concrete List and IList forms at two, three and four levels of
 * nesting. The CastNestedLists overloads only rewrap: the inner lists in the result are the same
 * objects as in the input, so changes show up in both. The CastNestedILists overloads copy each
 * innermost list into a new List, so the result can be changed without touching the input, though
 * the elements themselves are shared.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LANTAVAN.Utilities
{
    public class Extensions
    {
        #region NestedList Castings

        public static IList<IList<T>> CastNestedLists<T>(List<List<T>> nest)
        {
            var lists = new List<IList<T>>();
            for (var i = 0; i < nest.Count; i++)
            {
                lists.Add(nest[i]);
            }
            return lists;
        }

        /// <summary>
        /// Each middle level gets a new list, but the innermost lists are the originals.
        /// </summary>
        public static IList<IList<IList<T>>> CastNestedLists<T>(List<List<List<T>>> nest)
        {
            var listOfLists = new List<IList<IList<T>>>();
            for (var a = 0; a < nest.Count; a++)
            {
                var list1 = nest[a];
                IList<IList<T>> lists = new List<IList<T>>();

                for (var i = 0; i < list1.Count; i++)
                {
                    lists.Add(list1[i]);
                }

                listOfLists.Add(lists);
            }
            return listOfLists;
        }

        public static List<List<T>> CastNestedILists<T>(IList<IList<T>> nest)
        {
            var lists = new List<List<T>>();
            for (var i = 0; i < nest.Count; i++)
            {
                lists.Add(new List<T>(nest[i]));
            }
            return lists;
        }

        public static List<List<List<T>>> CastNestedILists<T>(IList<IList<IList<T>>> nest)
        {
            var listOfLists = new List<List<List<T>>>();
            for (var a = 0; a < nest.Count; a++)
            {
                var list1 = nest[a];
                var lists = new List<List<T>>();

                for (var i = 0; i < list1.Count; i++)
                {
                    lists.Add(new List<T>(list1[i]));
                }

                listOfLists.Add(lists);
            }
            return listOfLists;
        }

        /// <summary>
        /// Each top-level entry goes through the three-level overload, so every innermost list is
        /// copied too.
        /// </summary>
        public static List<List<List<List<T>>>> CastNestedILists<T>(IList<IList<IList<IList<T>>>> nest)
        {
            var castedNest = new List<List<List<List<T>>>>();
            for (var i = 0; i < nest.Count; i++)
            {
                castedNest.Add(CastNestedILists(nest[i]));
            }
            return castedNest;
        }

        #endregion NestedList Castings
    }
}
