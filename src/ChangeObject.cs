/*
 * Takes a snapshot of one ground object, chosen by id, from a GroundObjectSequence and the ROM
 * bytes. It copies the object's name and address and all of its parameter values, which go into
 * the inherited param. It also copies the parameter names and bit lengths, and adds per-parameter
 * check flags and a picture flag.
 */
namespace DQ4_MAP
{
    public class ChangeObject : ByteSequence
    {
        public string name;
        public int id;
        public int address;
        public string[] name_Param;
        public int[] bit_Len;
        public bool[] flag_Checked;
        public bool flag_Cancel;
        public bool flag_Picture;
        public ChangeObject(GroundObjectSequence sequence, byte[] rom, int id)
        {
            name = sequence.Name_Object;
            this.id = id;
            address = sequence.GetAddress(id);
            param = sequence.GetAllParam(rom, id);
            name_Param = sequence.Name_Param();
            bit_Len = sequence.Bit_Len();
            // There is one check flag per parameter, and each starts false.
            flag_Checked = new bool[sequence.Num_Param()];
            flag_Cancel = false;
            // The flag starts true only when Graphic_Index() is zero or more.
            flag_Picture = sequence.Graphic_Index() >= 0;
        }
        public bool Flag_Picture { get { return flag_Picture; } set { flag_Picture = value; } }
        public int Length { get { return param.Length; } }
    }
}
