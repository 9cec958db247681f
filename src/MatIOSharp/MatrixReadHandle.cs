/*
 * Reads numeric or character matrices straight from a binary stream on demand, without loading the
 * whole matrix. The abstract generic reader keeps the stream, the byte offsets of the real and
 * imaginary parts, the element size and a delegate that reads one element. It works out every
 * element position from a column-major layout. The typed subclasses only fix the element type and
 * the handle interface, and the char one adds row and column strings. Each accessor seeks before
 * it reads, so calls may come in any order, but they all move the one shared stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MatIOSharp
{
    /// <summary>
    /// Base class providing common functionality of several of the "handle" types.
    /// 
    /// Should not be instantiated directly, but only through concrete subclasses associated
    /// with a particular atom type.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal abstract class MatrixFromReader<T> : IMatrixHandle<T>
    {
        /// <summary>
        /// Shared reader: every public method seeks its stream before reading, so a result does not
        /// depend on where an earlier call left it. Any other code that moves the same stream
        /// between that seek and the reads changes what is read.
        /// </summary>
        protected readonly BinaryReader Reader;
        protected readonly long RealOffset;
        protected readonly long ImagOffset;
        protected readonly IMatrixInfo _Info;
        /// <summary>
        /// Bytes consumed by one _ReadFunc call; all offset arithmetic below multiplies by it, so
        /// it must match what the delegate actually reads.
        /// </summary>
        protected readonly int ReadSize;
        private readonly ReadFunc _ReadFunc;

        protected MatrixFromReader(BinaryReader reader, ReadFunc readFunc, int readSize, long realOffset, long imagOffset, IMatrixInfo info)
        {
            Reader = reader;
            RealOffset = realOffset;
            ImagOffset = imagOffset;
            _Info = info;
            _ReadFunc = readFunc;
            ReadSize = readSize;
        }

        /// <summary>
        /// Lazy iterator: the seek runs only when enumeration begins, so callers force it at once
        /// with ToArray or First before anything else can move the stream.
        /// </summary>
        private IEnumerable<T> CreateEnumerator(long offsetStart, int numElements)
        {
            Reader.BaseStream.Seek(offsetStart, SeekOrigin.Begin);
            for (int i = 0; i < numElements; i++)
            {
                yield return _ReadFunc();
            }
        }

        public IMatrixInfo Info => _Info;

        /// <summary>
        /// Storage is column-major, so columns form the outer loop and consecutive reads fill one
        /// column from top to bottom.
        /// </summary>
        public T[,] GetRealArray2D()
        {
            Reader.BaseStream.Seek(RealOffset, SeekOrigin.Begin);
            var result = new T[Info.NumRows,Info.NumCols];

            for (int col = 0; col < Info.NumCols; col++)
            {
                for (int row = 0; row < Info.NumRows; row++)
                {
                    result[row, col] = _ReadFunc();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the elements in file order, which is column-major.
        /// </summary>
        public T[] GetRealArrayLinear()
        {
            Reader.BaseStream.Seek(RealOffset, SeekOrigin.Begin);
            var result = new T[Info.NumRows * Info.NumCols];


            for (int i = 0; i < Info.NumCols * Info.NumRows; i++)
            {
                result[i] = _ReadFunc();
            }

            return result;
        }

        public T GetReal(int m, int n)
        {
            // Column-major index: with NumRows 3 and ReadSize 8, element (1, 2) lies at RealOffset
            // + (2 * 3 + 1) * 8 = RealOffset + 56.
            Reader.BaseStream.Seek(RealOffset + (n * Info.NumRows + m) * ReadSize, SeekOrigin.Begin);

            return _ReadFunc();
        }

        public T[] GetRealRow(int m)
        {
            // Starts at row m of column 0. After each read the stream sits one element past it, so
            // skipping NumRows - 1 elements lands on row m of the next column.
            Reader.BaseStream.Seek(RealOffset + m * ReadSize, SeekOrigin.Begin);
            var result = new T[Info.NumCols];

            for (int i = 0; i < Info.NumCols; i++)
            {
                result[i] = _ReadFunc();
                Reader.BaseStream.Seek((Info.NumRows-1) * ReadSize, SeekOrigin.Current);
            }

            return result;
        }

        public T[] GetRealColumn(int n)
        {
            // A column is contiguous, so one seek to its first element followed by NumRows reads
            // returns it.
            return CreateEnumerator(RealOffset + n * Info.NumRows * ReadSize, Info.NumRows).ToArray();
        }

        public T[,] GetImaginaryArray2D()
        {
            return ArrayShaper.Get2D(CreateEnumerator(ImagOffset, Info.NumRows * Info.NumCols), Info.NumRows, Info.NumCols);
        }

        public T[] GetImaginaryArrayLinear()
        {
            return CreateEnumerator(ImagOffset, Info.NumRows * Info.NumCols).ToArray();
        }

        public T GetImaginary(int m, int n)
        {
            return CreateEnumerator(ImagOffset + (n * Info.NumRows + m) * ReadSize, 1).First();
        }

        public delegate T ReadFunc();
    }

    /// <summary>
    /// Handle used to read double arrays
    /// </summary>
    internal class MatrixFromReaderDouble : MatrixFromReader<double>, IMatrixHandleDouble
    {
        public MatrixFromReaderDouble(BinaryReader reader, ReadFunc rf, int readSize, long realOffset, long imagOffset, IMatrixInfo info) : base(reader, rf, readSize, realOffset, imagOffset, info)
        {
        }
    }

    /// <summary>
    /// Handle used to read Int32 arrays
    /// </summary>
    internal class MatrixFromReaderInt32 : MatrixFromReader<Int32>, IMatrixHandleInt32
    {
        public MatrixFromReaderInt32(BinaryReader reader, ReadFunc rf, int readSize, long realOffset, long imagOffset, IMatrixInfo info) : base(reader, rf, readSize, realOffset, imagOffset, info)
        {
        }
    }

    /// <summary>
    /// Handle used to read Int16 arrays
    /// </summary>
    internal class MatrixFromReaderInt16 : MatrixFromReader<Int16>, IMatrixHandleInt16
    {
        public MatrixFromReaderInt16(BinaryReader reader, ReadFunc rf, int readSize, long realOffset, long imagOffset, IMatrixInfo info) : base(reader, rf, readSize, realOffset, imagOffset, info)
        {
        }
    }

    /// <summary>
    /// Handle used to read Uint16 arrays
    /// </summary>
    internal class MatrixFromReaderUint16 : MatrixFromReader<UInt16>, IMatrixHandleUint16
    {
        public MatrixFromReaderUint16(BinaryReader reader, ReadFunc rf, int readSize, long realOffset, long imagOffset, IMatrixInfo info) : base(reader, rf, readSize, realOffset, imagOffset, info)
        {
        }
    }

    /// <summary>
    /// Handle used to read char arrays
    /// </summary>
    internal class MatrixFromReaderChar : MatrixFromReader<Char>, IMatrixHandleChar
    {
        public MatrixFromReaderChar(BinaryReader reader, ReadFunc rf, int readSize, long realOffset, long imagOffset, IMatrixInfo info) : base(reader, rf, readSize, realOffset, imagOffset, info)
        {
        }

        /// <summary>
        /// The string has NumCols characters, one per column of row m.
        /// </summary>
        public string GetRowString(int m)
        {
            return new string(this.GetRealRow(m));
        }

        public string GetColumnString(int n)
        {
            return new string(this.GetRealColumn(n));
        }
    }
}
