/*
 * Indexes the matrices of a MATLAB version 4 file and hands out readers for their values. Each
 * constructor walks the file once. It reads a header through MatrixHeader4, seeks past that
 * matrix's data, and keeps the first header seen for each name. The single BinaryReader opened
 * there stays open and is shared by every handle the GetMatrixHandle methods create, so reading
 * through any of them moves the same stream position. Close releases that reader for all of them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MatIOSharp {
	[ComVisible(true)]
	public class MatFilev4Reader {
		/// <summary>
		/// Headers keyed by name. Only the first occurrence is kept, so a later matrix with a
		/// repeated name can't be reached by name.
		/// </summary>
		readonly Dictionary<string, MatrixHeader4> Matrices = new Dictionary<string, MatrixHeader4>();
		BinaryReader Reader;

		public MatFilev4Reader(string filename) {
			try {
				// FileMode.Open throws if the file is missing. The stream is kept open for the
				// object's lifetime rather than disposed here.
				Reader = new BinaryReader(File.Open(filename, FileMode.Open));
				while (Reader.BaseStream.Position < Reader.BaseStream.Length) {
					var header = new MatrixHeader4(Reader);
					if (!Matrices.ContainsKey(header.Name)) Matrices.Add(header.Name, header);
					// Skips the data block after the header: element count times element size,
					// doubled when an imaginary part follows. For a real 3 by 4 double matrix that
					// is 1*8*3*4 = 96 bytes. The loop ends once this lands at or past the end of
					// the stream.
					Reader.BaseStream.Seek((header.Imaginary ? 2 : 1) * header.BytesPerElement * header.NumRows * header.NumCols, SeekOrigin.Current);
				}
			} catch (Exception) {
				// On a truncated or unreadable file, the handle is released before rethrowing,
				// because no object will exist whose Close could release it.
				Reader?.Close();
				throw;
			}
		}

		/// <summary>
		/// Open a matlab v4 file
		/// </summary>
		/// <param name="filename"></param>
		/// <param name="nMatrices">Read only the first Matrices</param>
		public MatFilev4Reader(string filename, int nMatrices) {
			try {
				int i = 0;
				Reader = new BinaryReader(File.Open(filename, FileMode.Open));
				// Stops after nMatrices headers, and headers with repeated names count too. A
				// value of zero or less reads none. Both conditions are evaluated on each pass.
				while (Reader.BaseStream.Position < Reader.BaseStream.Length & i < nMatrices) {
					var header = new MatrixHeader4(Reader);
					if (!Matrices.ContainsKey(header.Name)) Matrices.Add(header.Name, header);
					Reader.BaseStream.Seek((header.Imaginary ? 2 : 1) * header.BytesPerElement * header.NumRows * header.NumCols, SeekOrigin.Current);
					i++;
				}
			} catch (Exception) {
				Reader?.Close();
				throw;
			}
		}

		public void Close() {
			Reader.Close();
		}

		public IEnumerable<string> MatrixNames => Matrices.Keys;

		/// <summary>
		/// Returns an Object containing all the matrix information without accessing the raw data.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public IMatrixInfo GetMatrixInfo(string name) {
			// The Dictionary indexer throws KeyNotFoundException for an unknown name. Only the
			// stored header is returned, so the file is not read.
			return Matrices[name];
		}

		/// <summary>
		///  Returns an object that allows to read Double values from a matrix
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		/// <exception cref="ArithmeticException"></exception>
		public IMatrixHandleDouble GetMatrixHandleDouble(string name) {

			var hdr = Matrices[name];
			// Only numeric, non-sparse matrices reach the switch; the Int and Char variants apply
			// the same two checks.
			if (hdr.NumberFormat != MatType_Numerical_Format.Numeric) throw new ArithmeticException("Number format of array is not supported by this implementation.");
			if (hdr.MatrixType == MatType_Type.Sparse) throw new ArithmeticException("Sparse matrices are not supported by this implementation.");
			// Each case pairs a converter with the element's byte size. The converter reads one
			// stored element from the shared Reader and widens it to double, and the size passed
			// equals the bytes it consumes.
			switch (hdr.DataFormat) {
				case MatType_DataFormat.Double:
					return new MatrixFromReaderDouble(Reader, fromdouble, sizeof(double), hdr.RealStartPos, hdr.ImagStartPos, hdr);
				case MatType_DataFormat.Single:
					return new MatrixFromReaderDouble(Reader, fromfloat, sizeof(float), hdr.RealStartPos, hdr.ImagStartPos, hdr);
				case MatType_DataFormat.Int32:
					return new MatrixFromReaderDouble(Reader, fromint, sizeof(int), hdr.RealStartPos, hdr.ImagStartPos, hdr);
				case MatType_DataFormat.Int16:
					return new MatrixFromReaderDouble(Reader, fromshort, sizeof(short), hdr.RealStartPos, hdr.ImagStartPos, hdr);
				case MatType_DataFormat.Uint16:
					return new MatrixFromReaderDouble(Reader, fromushort, sizeof(ushort), hdr.RealStartPos, hdr.ImagStartPos, hdr);
				case MatType_DataFormat.Uint8:
					return new MatrixFromReaderDouble(Reader, fromuchar, sizeof(byte), hdr.RealStartPos, hdr.ImagStartPos, hdr);
				default:
					throw new ArithmeticException("Unkown data type in mat file.");
			}
		}

		/// <summary>
		///  Returns an object that allows to read natural numbers values (Int32) from a matrix
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		/// <exception cref="ArithmeticException"></exception>
		public IMatrixHandleInt32 GetMatrixHandleInt(string name) {
			var hdr = Matrices[name];
			if (hdr.NumberFormat != MatType_Numerical_Format.Numeric) throw new ArithmeticException("Number format of array is not supported by this implementation.");
			if (hdr.MatrixType == MatType_Type.Sparse) throw new ArithmeticException("Sparse matrices are not supported by this implementation.");
			switch (hdr.DataFormat) {
				case MatType_DataFormat.Double:
					// Floating values are cast to int, which truncates toward zero: 2.7 gives 2
					// and -2.7 gives -2.
					return new MatrixFromReaderInt32(Reader, () => (int)Reader.ReadDouble(), sizeof(double), hdr.RealStartPos, hdr.ImagStartPos, hdr);
				case MatType_DataFormat.Single:
					return new MatrixFromReaderInt32(Reader, () => (int)Reader.ReadSingle(), sizeof(float), hdr.RealStartPos, hdr.ImagStartPos, hdr);
				case MatType_DataFormat.Int32:
					return new MatrixFromReaderInt32(Reader, () => Reader.ReadInt32(), sizeof(int), hdr.RealStartPos, hdr.ImagStartPos, hdr);
				case MatType_DataFormat.Int16:
					return new MatrixFromReaderInt32(Reader, () => Reader.ReadInt16(), sizeof(short), hdr.RealStartPos, hdr.ImagStartPos, hdr);
				case MatType_DataFormat.Uint16:
					// Uint16 and Uint8 values always fit in an int, so these cases lose nothing.
					return new MatrixFromReaderInt32(Reader, () => Reader.ReadUInt16(), sizeof(ushort), hdr.RealStartPos, hdr.ImagStartPos, hdr);
				case MatType_DataFormat.Uint8:
					return new MatrixFromReaderInt32(Reader, () => Reader.ReadByte(), sizeof(byte), hdr.RealStartPos, hdr.ImagStartPos, hdr);
				default:
					throw new ArithmeticException("Unkown data type in mat file.");
			}
		}

		/// <summary>
		/// Returns an object that allows you to read chars from the matrix in the mat file. Apparently chars from unicode codepages can't be represented in mat files using only this library. However 
		/// it works with codepage 1252 (western europe).
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		/// <exception cref="ArithmeticException"></exception>
		public IMatrixHandleChar GetMatrixHandleChar(string name) {
			var hdr = Matrices[name];
			if (hdr.NumberFormat != MatType_Numerical_Format.Numeric) throw new ArithmeticException("Number format of array is not supported by this implementation.");
			if (hdr.MatrixType == MatType_Type.Sparse) throw new ArithmeticException("Sparse matrices are not supported by this implementation.");

			switch (hdr.DataFormat) {
				case MatType_DataFormat.Double:
					// Goes through ushort first, dropping any fraction: 65.0 becomes 65 and then
					// 'A'.
					return new MatrixFromReaderChar(Reader, () => (char)(ushort)Reader.ReadDouble(), sizeof(double), hdr.RealStartPos, hdr.ImagStartPos, hdr);
				case MatType_DataFormat.Single:
					return new MatrixFromReaderChar(Reader, () => (char)(ushort)Reader.ReadSingle(), sizeof(float), hdr.RealStartPos, hdr.ImagStartPos, hdr);
				case MatType_DataFormat.Int32:
					// In an unchecked context only the low 16 bits survive, so 65601 (0x10041)
					// becomes 'A'.
					return new MatrixFromReaderChar(Reader, () => (char)(Reader.ReadInt32()), sizeof(int), hdr.RealStartPos, hdr.ImagStartPos, hdr);
				case MatType_DataFormat.Int16:
					return new MatrixFromReaderChar(Reader, () => (char)Reader.ReadInt16(), sizeof(short), hdr.RealStartPos, hdr.ImagStartPos, hdr);
				case MatType_DataFormat.Uint16:
					return new MatrixFromReaderChar(Reader, () => (char)Reader.ReadUInt16(), sizeof(ushort), hdr.RealStartPos, hdr.ImagStartPos, hdr);
				case MatType_DataFormat.Uint8:
					// Each byte maps to the char with the same code, 0 to 255, which matches the
					// one-byte-per-char layout the writer produces.
					return new MatrixFromReaderChar(Reader, () => (char)Reader.ReadByte(), sizeof(byte), hdr.RealStartPos, hdr.ImagStartPos, hdr);
				default:
					throw new ArithmeticException("Unkown data type in mat file.");
			}
		}

		/// <summary>
		/// The size of the file in bytes.
		/// </summary>
		/// <returns></returns>
		public long FileSize() {
			// Reads the length of the open stream, so Close must not have been called yet.
			return Reader.BaseStream.Length;
		}

		#region Not used
		/// <summary>
		/// Seeks to an absolute offset and converts each double with Convert.ChangeType. Because it
		/// is an iterator, nothing happens until it is enumerated.
		/// </summary>
		IEnumerable<T> ReadDoublesAs<T>(long offsetStart, int numElements) {
			Reader.BaseStream.Seek(offsetStart, SeekOrigin.Begin);
			for (int i = 0; i < numElements; i++) {
				yield return (T)Convert.ChangeType(Reader.ReadDouble(), typeof(T));
			}
		}
		#endregion Not used

		/// <summary>
		/// The from* converters are handed to MatrixFromReaderDouble. Each reads one element at the
		/// Reader's current position and advances it by that element's size.
		/// </summary>
		private double fromdouble() {
			return (double)Reader.ReadDouble();
		}

		private double fromfloat() {
			return Reader.ReadSingle();
		}

		private double fromint() {
			return Reader.ReadInt32();
		}

		private double fromshort() {
			return Reader.ReadInt16();
		}

		private double fromushort() {
			return Reader.ReadUInt16();
		}

		private double fromuchar() {
			return Reader.ReadByte();
		}
	}
}
