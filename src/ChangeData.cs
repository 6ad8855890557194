/*
 * ChangeData carries an ID, a parts value and an inner flag for one square, and ChangeFloor groups
 * an array of them with three read-only counts and two settable colour values. A ChangeData is
 * fetched from its floor by its position in that array.
 */
namespace DQ4_MAP
{
    public class ChangeData : SquareData
    {
        private int id;
        private bool inner;
        public void SetID(int id)
        {
            this.id = id;
        }
        public int GetID()
        {
            return id;
        }
        public void SetParts(int parts)
        {
            // parts is not declared in this class, so this setter, GetParts and Set all use the
            // field inherited from SquareData.
            this.parts = parts;
        }
        public int GetParts()
        {
            return parts;
        }
        public void SetInner(bool inner)
        {
            this.inner = inner;
        }
        public bool GetInner()
        {
            return inner;
        }
        public void Set(int id, int parts, bool inner)
        {
            this.id = id;
            this.parts = parts;
            this.inner = inner;
        }
    }
    public class ChangeFloor
    {
        private ChangeData[] changeData;
        private int num_BG, num_Pass, num_MP1, color_Day, color_Night;
        public ChangeFloor(ChangeData[] changeData, int num_BG, int num_Pass, int num_MP1, int color_Day, int color_Night)
        {
            // The array reference is stored as given, so later changes the caller makes to it or
            // its elements show through GetChangeData.
            this.changeData = changeData;
            this.num_BG = num_BG;
            this.num_Pass = num_Pass;
            this.num_MP1 = num_MP1;
            this.color_Day = color_Day;
            this.color_Night = color_Night;
        }
        public int Num_BG { get { return num_BG; } }
        public int Num_Pass { get { return num_Pass; } }
        public int Num_MP1 { get { return num_MP1; } }
        public int Color_Day { get { return color_Day; } set { color_Day = value; } }
        public int Color_Night { get { return color_Night; } set { color_Night = value; } }
        public ChangeData GetChangeData(int id)
        {
            // id indexes the array directly with no range check, so an id outside 0 to Length - 1
            // throws IndexOutOfRangeException.
            return changeData[id];
        }
    }
}
