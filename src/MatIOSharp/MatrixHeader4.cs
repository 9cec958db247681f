using System;
using System.IO;
using System.Text;

namespace MatIOSharp {
	/// <summary>
	/// Header of a MATLAB level 4 matrix: five little-endian int32s (type, mrows, ncols, imagf,
	/// namlen) followed by the name and its trailing NUL. The element data follows column-major,
	/// the real part first and then, for a complex matrix, the imaginary part.
	/// </summary>
	public class MatrixHeader4 : IMatrixInfo {
		public string Name { get; }
		public int NumRows { get; }
		public int NumCols { get; }
		public bool Imaginary { get; }
		public MatType_DataFormat DataFormat { get; }
		public MatType_Type MatrixType { get; }
		public MatType_Numerical_Format NumberFormat { get; }
		public long RealStartPos { get; }
		public long ImagStartPos => RealStartPos + (long)BytesPerElement * NumRows * NumCols;

		/// <summary>
		/// Element size of the stored data format: 8, 4, 4, 2, 2 and 1 bytes for P = 0..5.
		/// </summary>
		public int BytesPerElement {
			get {
				switch (DataFormat) {
					case MatType_DataFormat.Double: return 8;
					case MatType_DataFormat.Single:
					case MatType_DataFormat.Int32: return 4;
					case MatType_DataFormat.Int16:
					case MatType_DataFormat.Uint16: return 2;
					default: return 1;
				}
			}
		}

		/// <summary>
		/// Reads a header and leaves the stream at the first element.
		/// </summary>
		public MatrixHeader4(BinaryReader reader) {
			int type = reader.ReadInt32();
			NumRows = reader.ReadInt32();
			NumCols = reader.ReadInt32();
			Imaginary = reader.ReadInt32() != 0;
			int nameLength = reader.ReadInt32();
			// The name length counts the trailing NUL.
			Name = Encoding.ASCII.GetString(reader.ReadBytes(nameLength)).TrimEnd('\0');
			NumberFormat = (MatType_Numerical_Format)(type / 1000);
			DataFormat = (MatType_DataFormat)(type / 10 % 10);
			MatrixType = (MatType_Type)(type % 10);
			RealStartPos = reader.BaseStream.Position;
		}

		public MatrixHeader4(string name, int rows, int cols, bool imaginary, MatType_DataFormat dataFormat, bool isText) {
			Name = name;
			NumRows = rows;
			NumCols = cols;
			Imaginary = imaginary;
			DataFormat = dataFormat;
			MatrixType = isText ? MatType_Type.Text : MatType_Type.Numeric;
			NumberFormat = MatType_Numerical_Format.Numeric;
		}

		public void Write(BinaryWriter writer) {
			byte[] name = Encoding.ASCII.GetBytes(Name + "\0");
			writer.Write((int)NumberFormat * 1000 + (int)DataFormat * 10 + (int)MatrixType);
			writer.Write(NumRows);
			writer.Write(NumCols);
			writer.Write(Imaginary ? 1 : 0);
			writer.Write(name.Length);
			writer.Write(name);
		}
	}

	/// <summary>
	/// P, the storage format of the elements.
	/// </summary>
	public enum MatType_DataFormat {
		Double = 0,
		Single = 1,
		Int32 = 2,
		Int16 = 3,
		Uint16 = 4,
		Uint8 = 5
	}

	/// <summary>
	/// T, the kind of matrix.
	/// </summary>
	public enum MatType_Type {
		Numeric = 0,
		Text = 1,
		Sparse = 2
	}

	/// <summary>
	/// M, the machine number format; only Numeric (IEEE little-endian) is read here.
	/// </summary>
	public enum MatType_Numerical_Format {
		Numeric = 0,
		IEEE_BigEndian = 1,
		VAX_D_Float = 2,
		VAX_G_Float = 3,
		Cray = 4
	}
}
