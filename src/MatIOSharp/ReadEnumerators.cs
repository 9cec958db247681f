/*
 * Lazy readers that seek a shared BinaryReader to an absolute offset and then yield a fixed count
 * of consecutive values of one type.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace MatIOSharp {
	internal static class ReadEnumerators {
		static IEnumerable<double> ReadDoubles(BinaryReader reader, long offsetStart, int numElements) {
			// Because these are iterators, the seek runs on the first MoveNext rather than at the
			// call. Any reads by other code between MoveNext calls change where the next value
			// comes from.
			reader.BaseStream.Seek(offsetStart, SeekOrigin.Begin);
			for (int i = 0; i < numElements; i++) {
				yield return reader.ReadDouble();
			}
		}

		static IEnumerable<float> ReadFloats(BinaryReader reader, long offsetStart, int numElements) {
			reader.BaseStream.Seek(offsetStart, SeekOrigin.Begin);
			for (int i = 0; i < numElements; i++) {
				yield return reader.ReadSingle();
			}
		}

		static IEnumerable<Int32> ReadInt32s(BinaryReader reader, long offsetStart, int numElements) {
			reader.BaseStream.Seek(offsetStart, SeekOrigin.Begin);
			for (int i = 0; i < numElements; i++) {
				yield return reader.ReadInt32();
			}
		}

		static IEnumerable<Int16> ReadInt16s(BinaryReader reader, long offsetStart, int numElements) {
			reader.BaseStream.Seek(offsetStart, SeekOrigin.Begin);
			for (int i = 0; i < numElements; i++) {
				yield return reader.ReadInt16();
			}
		}

		/// <summary>
		/// Yields raw unsigned bytes. As in every method here, a count of zero or less yields
		/// nothing.
		/// </summary>
		static IEnumerable<Byte> ReadInt8s(BinaryReader reader, long offsetStart, int numElements) {
			reader.BaseStream.Seek(offsetStart, SeekOrigin.Begin);
			for (int i = 0; i < numElements; i++) {
				yield return reader.ReadByte();
			}
		}
	}
}
