/*
 * Keeps a list of byte ranges, each a start and a length, which can be kept sorted by start and
 * merged where they touch or overlap. Add appends a range, then sorts only if sortable is set and
 * merges only if both flags are set. Insert and ChangeAt edit the list by index and neither sort
 * nor merge. FusionAll requires sorting because it only compares each range with its next
 * neighbour.
 */
using System;
using System.Collections.Generic;

namespace DQ4_MAP
{
    class UncontinuousArea
    {
        private bool sortable;
        private bool fusionable;
        private List<ByteArea> list_Area;
        public UncontinuousArea()
        {
            // fusionable keeps its default of false here, so a list built this way never merges.
            sortable = false;
            list_Area = new List<ByteArea>();
        }
        public UncontinuousArea(bool sortable, bool fusionable)
        {
            this.sortable = sortable;
            this.fusionable = fusionable;
            list_Area = new List<ByteArea>();
        }
        public int Count { get { return list_Area.Count; } }
        public bool Sortable{ get { return sortable; } set { sortable = value; } }
        public bool Fusionable { get { return fusionable; } set { fusionable = value; } }
        public int Start(int i) { return list_Area[i].start; }
        public int Length(int i) { return list_Area[i].length; }
        public void Add(int start, int length)
        {
            list_Area.Add(new ByteArea(start, length));
            Sort();
            FusionAll();
        }
        public void Insert(int start, int length, int i)
        {
            // An index equal to Count is rejected, so Insert cannot append. A negative index still
            // throws from List.Insert.
            if (i >= list_Area.Count) return;
            list_Area.Insert(i, new ByteArea(start, length));
        }
        public void ChangeAt(int start, int length, int i)
        {
            if (i >= list_Area.Count) return;
            list_Area[i] = new ByteArea(start, length);
        }
        public void Sort()
        {
            if (sortable)
            {
                list_Area.Sort(delegate(ByteArea x, ByteArea y)
                {
                    return x.start.CompareTo(y.start);
                });
            }
        }
        public bool Fusion(int i, int j)
        {
            bool flag = false;
            if (i >= list_Area.Count || j >= list_Area.Count || i == j) return flag;
            // Ranges merge when they overlap or touch. For example, start 10 length 5 and start 15
            // length 5 qualify because the first one's Next (15) is at least 15.
            if (list_Area[i].Next >= list_Area[j].start && list_Area[j].Next >= list_Area[i].start)
            {
                int fi = Math.Min(i, j);
                int se = Math.Max(i, j);
                int end = Math.Max(list_Area[i].Next, list_Area[j].Next);
                list_Area[fi].start = Math.Min(list_Area[i].start, list_Area[j].start);
                // For example, start 10 length 5 merged with start 12 length 8 gives end = max(15,
                // 20) = 20, start 10 and length 10. The ByteArea object at the lower index is
                // changed in place, and the one at the higher index is removed.
                list_Area[fi].length = end - list_Area[fi].start;
                list_Area.RemoveAt(se);
                flag = true;
            }
            return flag;
        }
        public void FusionAll()
        {
            if (!fusionable || !sortable) return;
            for (int i = 0; i < list_Area.Count - 1;)
            {
                // After a merge i stays the same, so the merged range is compared with its new
                // neighbour. The loop ends because each merge shortens the list by one.
                if (!Fusion(i, i + 1))
                {
                    ++i;
                }
            }
        }
    }
    class ByteArea
    {
        public int start;
        public int length;
        public ByteArea(int start, int length)
        {
            this.start = start;
            this.length = length;
        }
        /// <summary>
        /// End is the last byte inside the range and Next is the first byte after it. A length of 0
        /// gives End = start - 1.
        /// </summary>
        public int End { get { return start + length - 1; } }
        public int Next { get { return start + length; } }
    }
}
