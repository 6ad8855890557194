/*
 * Holds the decoded fields of one fixed-length ROM record as an int array. The three-argument
 * constructor reads record id by pulling each field out with BitLoad, using the sequence's byte
 * index and mask. WriteData reverses this into a new buffer of the record's length. Subclasses
 * override Read and Write to map their own fields onto param.
 */
namespace DQ4_MAP
{
	/// <summary>
	/// コマンド系クラスの継承元。継承元から継承先へ変更するためにstringを介するコスト有。
	///階のコマンドの場合、offsetは絶対なのでByteSequenceに変更。
	///ByteSequenceを継承元としてLenSequence、SolidLengthSequence等を継承先とする。
	///
	///Form5で共通して使うメソッドを集める。
	/// </summary>
	public class ByteSequence
	{
		protected int[] param;

		public ByteSequence( ){
		}
		
		public ByteSequence( SolidLengthSequence sequence ){
			param = new int[sequence.Num_Param( )];
		}

		public ByteSequence( byte[] rom,SolidLengthSequence sequence, int id) {
			
			// Records sit back to back, so with Length 6, record 3 starts 18 bytes after Add_Data.
			int offset = sequence.Add_Data + sequence.Length( ) * id;
			param = new int[ sequence.Num_Param() ];
			for ( int i=0; i<param.Length; i++ )
				param[i] = Standard.BitLoad( rom, offset + sequence.Bit_Ind( i ), sequence.Bit_Flt( i ) );
		}


		public virtual void Read( byte[] bin, int[] index ) {
		}
		public static int GetLength( ) {
			return 0;
		}
		public int GetParam( int id ) {
			return param[id];
		}

		public void SetParam( int id ,int val )
		{
			param[id]=val;
		}
		
		public int[] GetAllParam( ){
			return param;
		}

		public virtual void Write( int[] index ) {
		}
		public byte[] WriteData(SolidLengthSequence sequence, int[] index ) {
			byte[] data = new byte[sequence.Length()];
			// Write runs first so a subclass can copy its fields back into param before they are
			// packed.
			Write( index );
			for(int i = 0;i<param.Length;i++)
				Standard.BitSave( param[ i ], data, sequence.Bit_Ind( i ), sequence.Bit_Flt( i ) );
			return data;
		}
	}
	
		
}
