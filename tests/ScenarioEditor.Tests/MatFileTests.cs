/*
 * Writes MAT version 4 files, through MatFilev4Writer or byte by byte with BinaryWriter, and reads
 * them back with MatFilev4Reader. These tests check the name index, the header info, the double,
 * int and char handles, complex data, and errors for unsupported formats or broken files. xUnit
 * builds a new instance for each test, so every test gets its own temp file, which Dispose
 * deletes.
 */
using System;
using System.IO;
using System.Linq;
using MatIOSharp;
using Xunit;

namespace ScenarioEditor.Tests
{
    public class MatFileTests : IDisposable
    {
        readonly string file = Path.GetTempFileName();

        public void Dispose()
        {
            File.Delete(file);
        }

        /// <summary>
        /// The values are 1, 2, 3 in row 0 and 11, 12, 13 in row 1, so the row and column of each
        /// value can be read off its digits.
        /// </summary>
        static T[,] Sample<T>(Func<int, T> make)
        {
            // 2 x 3, element (m, n) = 10 * m + n + 1
            var a = new T[2, 3];
            for (int m = 0; m < 2; m++)
                for (int n = 0; n < 3; n++)
                    a[m, n] = make(10 * m + n + 1);
            return a;
        }

        [Fact]
        public void EveryOverloadReadsBackThroughTheDoubleHandle()
        {
            var w = new MatFilev4Writer(file);
            // Writes one overload per element type, all with the same values, so the reads below
            // can share one expected matrix.
            w.WriteMatrix("d", Sample(i => (double)i));
            w.WriteMatrix("f", Sample(i => (float)i));
            w.WriteMatrix("i32", Sample(i => i));
            w.WriteMatrix("i16", Sample(i => (short)i));
            w.WriteMatrix("u16", Sample(i => (ushort)i));
            w.WriteMatrix("u8", Sample(i => (byte)i));
            w.Close();

            var r = new MatFilev4Reader(file);
            var formats = new[] { MatType_DataFormat.Double, MatType_DataFormat.Single, MatType_DataFormat.Int32, MatType_DataFormat.Int16, MatType_DataFormat.Uint16, MatType_DataFormat.Uint8 };
            var names = new[] { "d", "f", "i32", "i16", "u16", "u8" };
            Assert.Equal(names.OrderBy(x => x), r.MatrixNames.OrderBy(x => x));
            for (int k = 0; k < names.Length; k++)
            {
                var info = r.GetMatrixInfo(names[k]);
                Assert.Equal(names[k], info.Name);
                Assert.Equal(2, info.NumRows);
                Assert.Equal(3, info.NumCols);
                Assert.Equal(formats[k], info.DataFormat);
                Assert.Equal(MatType_Type.Numeric, info.MatrixType);

                // The double handle must widen every stored format to the same values.
                var h = r.GetMatrixHandleDouble(names[k]);
                Assert.Equal(Sample(i => (double)i), h.GetRealArray2D());
                // The linear array is column by column: (0,0)=1, (1,0)=11, (0,1)=2, (1,1)=12, and
                // so on.
                Assert.Equal(new double[] { 1, 11, 2, 12, 3, 13 }, h.GetRealArrayLinear());
                // Row 1, column 2 gives 10 * 1 + 2 + 1 = 13. The row and column reads below use
                // the same zero-based indices.
                Assert.Equal(13.0, h.GetReal(1, 2));
                Assert.Equal(new double[] { 11, 12, 13 }, h.GetRealRow(1));
                Assert.Equal(new double[] { 2, 12 }, h.GetRealColumn(1));
            }
            r.Close();
        }

        [Fact]
        public void IntHandleTruncatesAndCharHandleGivesStrings()
        {
            var w = new MatFilev4Writer(file);
            w.WriteMatrix("x", new double[,] { { 2.9, -2.9 } });
            w.WriteMatrix("t", new char[,] { { 'a', 'b', 'c' }, { 'd', 'e', 'f' } });
            w.Close();

            var r = new MatFilev4Reader(file);
            // The int handle truncates toward zero: 2.9 gives 2 and -2.9 gives -2, not -3.
            Assert.Equal(new[] { 2, -2 }, r.GetMatrixHandleInt("x").GetRealArrayLinear());
            Assert.Equal(MatType_Type.Text, r.GetMatrixInfo("t").MatrixType);
            var t = r.GetMatrixHandleChar("t");
            Assert.Equal("def", t.GetRowString(1));
            // Column 1 holds 'b' from row 0 and 'e' from row 1.
            Assert.Equal("be", t.GetColumnString(1));
            r.Close();
        }

        [Fact]
        public void BytesAboveOneTwentySevenAndComplexMatricesReadBack()
        {
            var w = new MatFilev4Writer(file);
            w.WriteMatrix("u8", new byte[,] { { 200, 7, 255 } });
            w.WriteMatrix("t", new char[,] { { 'c', 'a', 'f', '\u00e9' } });
            w.Close();
            // Appends a complex matrix and one more matrix after the writer's output. The reader
            // must skip the imaginary block to find "after" at the right offset.
            using (var bw = new BinaryWriter(File.Open(file, FileMode.Append)))
            {
                new MatrixHeader4("z", 1, 2, true, MatType_DataFormat.Double, false).Write(bw);
                // The real parts are written first, then the imaginary parts of the same 1 x 2
                // matrix.
                bw.Write(1.0); bw.Write(2.0); bw.Write(-3.0); bw.Write(-4.0);
                new MatrixHeader4("after", 1, 1, false, MatType_DataFormat.Double, false).Write(bw);
                bw.Write(5.0);
            }

            var r = new MatFilev4Reader(file);
            Assert.Equal(new[] { "after", "t", "u8", "z" }, r.MatrixNames.OrderBy(x => x));
            // Bytes 200 and 255 must come back unsigned, not as negative numbers.
            Assert.Equal(new double[] { 200, 7, 255 }, r.GetMatrixHandleDouble("u8").GetRealArrayLinear());
            Assert.Equal(new[] { 200, 7, 255 }, r.GetMatrixHandleInt("u8").GetRealArrayLinear());
            // The char handle turns each byte into the character with the same code: 200 is
            // U+00C8, 7 is U+0007 and 255 is U+00FF.
            Assert.Equal("\u00c8\u0007\u00ff", r.GetMatrixHandleChar("u8").GetRowString(0));
            Assert.Equal("caf\u00e9", r.GetMatrixHandleChar("t").GetRowString(0));
            var z = r.GetMatrixHandleDouble("z");
            Assert.Equal(new double[] { 1, 2 }, z.GetRealArrayLinear());
            Assert.Equal(new double[] { -3, -4 }, z.GetImaginaryArrayLinear());
            Assert.Equal(5.0, r.GetMatrixHandleDouble("after").GetReal(0, 0));
            r.Close();
        }

        /// <summary>
        /// Writes the five header integers of a 1 x 1 real matrix: type, rows, columns, imaginary
        /// flag and name length. The name length counts the trailing NUL. The name and one double
        /// value follow, so each matrix takes the same size and the next header starts right after
        /// it.
        /// </summary>
        static void WriteRawHeader(BinaryWriter w, int type, string name)
        {
            w.Write(type); w.Write(1); w.Write(1); w.Write(0); w.Write(name.Length + 1);
            w.Write(System.Text.Encoding.ASCII.GetBytes(name + "\0"));
            w.Write(1.0);
        }

        [Fact]
        public void SparseAndForeignNumberFormatsThrowAndTheCountLimitsTheIndex()
        {
            using (var w = new BinaryWriter(File.Open(file, FileMode.Create)))
            {
                WriteRawHeader(w, 2, "sparse");      // T = 2
                WriteRawHeader(w, 1000, "bigEndian"); // M = 1
                WriteRawHeader(w, 0, "plain");
            }

            // An unsupported type is indexed anyway and throws only when a handle is asked for.
            // The well-formed "plain" entry after it still reads.
            var r = new MatFilev4Reader(file);
            Assert.Throws<ArithmeticException>(() => r.GetMatrixHandleDouble("sparse"));
            Assert.Throws<ArithmeticException>(() => r.GetMatrixHandleInt("bigEndian"));
            Assert.Throws<ArithmeticException>(() => r.GetMatrixHandleChar("sparse"));
            Assert.Equal(1.0, r.GetMatrixHandleDouble("plain").GetReal(0, 0));
            r.Close();

            // The count argument stops indexing after the first two matrices, so "plain" is left
            // out.
            var firstTwo = new MatFilev4Reader(file, 2);
            Assert.Equal(new[] { "bigEndian", "sparse" }, firstTwo.MatrixNames.OrderBy(x => x));
            firstTwo.Close();

            // A missing file or a header cut short is an error, not an empty or partial index.
            Assert.Throws<FileNotFoundException>(() => new MatFilev4Reader(file + ".missing"));
            Assert.Throws<FileNotFoundException>(() => new MatFilev4Reader(file + ".missing", 2));
            File.WriteAllBytes(file, new byte[] { 0, 0, 0 });
            // Three bytes cannot hold even the first header integer.
            Assert.Throws<EndOfStreamException>(() => new MatFilev4Reader(file));
            Assert.Throws<EndOfStreamException>(() => new MatFilev4Reader(file, 2));
        }
    }
}
