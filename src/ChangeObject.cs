namespace DQ4_MAP
{
    /// <summary>
    /// An editable copy of one object's parameters, read from the ROM image through the sequence
    /// for the given id.
    /// </summary>
    public class ChangeObject : ByteSequence
    {
        public string name;
        public int id;
        public int address;
        public string[] flaze;
        public int[] bit_Len;
        public bool[] flag_Checked;
        public bool flag_Cancel;
        public bool flag_Picture;
        public ChangeObject(GroundObjectSequence sequece, byte[] rom, int id)
        {
            name = sequece.Name_Object;
            this.id = id;
            address = sequece.GetAddress(id);
            param = sequece.GetAllParam(rom, id);
            flaze = sequece.Name_Param();
            bit_Len = sequece.Bit_Len();
            // flag_Checked has one entry per parameter, matching Num_Param.
            flag_Checked = new bool[sequece.Num_Param()];
            flag_Cancel = false;
            // A negative Graphic_Index means the object has no picture.
            flag_Picture = sequece.Graphic_Index() >= 0;
        }
        public bool Flag_Picture { get { return flag_Picture; } set { flag_Picture = value; } }
        public int Length { get { return param.Length; } }
    }
}
