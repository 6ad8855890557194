/*
 * Holds a display string, a value and a kind number. The second constructor builds the string from
 * a name, the value, and the object's position read from the ROM.
 */
using System;

namespace DQ4_MAP
{
    public class numberingdata
    {
        private String showName;
        private int realValue;
        private int kind;
        public numberingdata(String showName, int realValue, int kind)
        {
            this.showName = showName;
            this.realValue = realValue;
            this.kind = kind;
        }
        public numberingdata(Byte[] rom, String name, GroundObjectSequence obj, int realValue, int kind)
        {
            // The value and the X and Y read from rom are printed as hex padded to 3 digits. For
            // example, name "Obj", value 0x1A, X 5 and Y 0x20 give "Obj01A (X: 005, Y: 020)".
            this.showName = String.Format("{0}{1, 0:X3} (X: {2, 0:X3}, Y: {3, 0:X3})", name, realValue, obj.X(rom, realValue), obj.Y(rom, realValue));
            this.realValue = realValue;
            this.kind = kind;
        }
        public String Showname
        {
            get { return showName; }
        }
        public int Realvalue
        {
            get { return realValue; }
        }
        public int Kind
        {
            get { return kind; }
        }
    }
}
