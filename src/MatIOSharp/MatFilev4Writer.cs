/*
 * Writes matrices to a new MATLAB version 4 file. Each WriteMatrix call appends a MatrixHeader4
 * header followed directly by the values, in call order. Values go out column by column with rows
 * varying fastest, in BinaryWriter's little-endian encoding. Data is only certain to be on disk
 * once Close flushes and closes the stream.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace MatIOSharp {
	[ComVisible(true)]
	public class MatFilev4Writer {
		BinaryWriter Writer;
		public MatFilev4Writer(string filename) {
			// FileMode.Create replaces any existing file with an empty one.
			Writer = new BinaryWriter(File.Open(filename, FileMode.Create));
		}

		public void Close() {
			Writer.Close();
		}

		public void WriteMatrix(string name, double[,] data) {
			// The header's rows and columns come from the array's first and second dimensions.
			var header = new MatrixHeader4(name, data.GetLength(0), data.GetLength(1), false, MatType_DataFormat.Double, false);
			header.Write(Writer);
			// Column-major order: a 2 by 3 array is written as [0,0], [1,0], [0,1], [1,1], [0,2],
			// [1,2].
			for (int j = 0; j < data.GetLength(1); j++) {
				for (int i = 0; i < data.GetLength(0); i++) {
					Writer.Write(data[i, j]);
				}
			}
		}

		public void WriteMatrix(string name, float[,] data) {
			var header = new MatrixHeader4(name, data.GetLength(0), data.GetLength(1), false, MatType_DataFormat.Single, false);
			header.Write(Writer);
			for (int j = 0; j < data.GetLength(1); j++) {
				for (int i = 0; i < data.GetLength(0); i++) {
					Writer.Write(data[i, j]);
				}
			}
		}

		public void WriteMatrix(string name, Int32[,] data) {
			var header = new MatrixHeader4(name, data.GetLength(0), data.GetLength(1), false, MatType_DataFormat.Int32, false);
			header.Write(Writer);
			for (int j = 0; j < data.GetLength(1); j++) {
				for (int i = 0; i < data.GetLength(0); i++) {
					Writer.Write(data[i, j]);
				}
			}
		}

		public void WriteMatrix(string name, Int16[,] data) {
			var header = new MatrixHeader4(name, data.GetLength(0), data.GetLength(1), false, MatType_DataFormat.Int16, false);
			header.Write(Writer);
			for (int j = 0; j < data.GetLength(1); j++) {
				for (int i = 0; i < data.GetLength(0); i++) {
					Writer.Write(data[i, j]);
				}
			}
		}

		public void WriteMatrix(string name, UInt16[,] data) {
			var header = new MatrixHeader4(name, data.GetLength(0), data.GetLength(1), false, MatType_DataFormat.Uint16, false);
			header.Write(Writer);
			for (int j = 0; j < data.GetLength(1); j++) {
				for (int i = 0; i < data.GetLength(0); i++) {
					Writer.Write(data[i, j]);
				}
			}
		}

		public void WriteMatrix(string name, char[,] data) {
			// Same layout as the byte overload, except that the last header argument is true.
			var header = new MatrixHeader4(name, data.GetLength(0), data.GetLength(1), false, MatType_DataFormat.Uint8, true);
			header.Write(Writer);
			for (int j = 0; j < data.GetLength(1); j++) {
				// The (byte) cast keeps only the low 8 bits, so U+00E9 is stored as 0xE9 and
				// characters above U+00FF lose their high byte.
				for (int i = 0; i < data.GetLength(0); i++) {
					// One byte per element, as the header declares.
					Writer.Write((byte)data[i, j]);
				}
			}
		}

		public void WriteMatrix(string name, byte[,] data) {
			var header = new MatrixHeader4(name, data.GetLength(0), data.GetLength(1), false, MatType_DataFormat.Uint8, false);
			header.Write(Writer);
			for (int j = 0; j < data.GetLength(1); j++) {
				for (int i = 0; i < data.GetLength(0); i++) {
					Writer.Write(data[i, j]);
				}
			}
		}
	}
}
