/*
 * Writes a 2 x 3 double matrix and a 2 x 4 char matrix to a level 4 MAT file, named by the first
 * argument or else example.mat. It then reopens that file, prints each stored matrix's name, size,
 * data format and type, and prints the rows of both matrices.
 */
using System;
using System.Linq;
using MatIOSharp;

namespace MatFileExample {
	/// <summary>
	/// Writes a MATLAB v4 file with a double matrix and a text matrix, then reads it back.
	/// </summary>
	static class Program {
		static void Main(string[] args) {
			string file = args.Length > 0 ? args[0] : "example.mat";

			var writer = new MatFilev4Writer(file);
			writer.WriteMatrix("speeds", new double[,] { { 1.5, 2.5, 3.5 }, { 10, 20, 30 } });
			writer.WriteMatrix("labels", new char[,] { { 'r', 'o', 'a', 'd' }, { 'l', 'a', 'n', 'e' } });
			// The writer is closed before a reader is opened on the same path.
			writer.Close();

			var reader = new MatFilev4Reader(file);
			foreach (string name in reader.MatrixNames) {
				IMatrixInfo info = reader.GetMatrixInfo(name);
				Console.WriteLine("{0}: {1} x {2}, {3}, {4}", name, info.NumRows, info.NumCols, info.DataFormat, info.MatrixType);
			}
			IMatrixHandleDouble speeds = reader.GetMatrixHandleDouble("speeds");
			for (int m = 0; m < speeds.Info.NumRows; m++) {
				// The invariant culture prints a point as the decimal separator, for example 1.5,
				// whatever the current locale is.
				Console.WriteLine("speeds row {0}: {1}", m, string.Join(" ", speeds.GetRealRow(m).Select(x => x.ToString(System.Globalization.CultureInfo.InvariantCulture))));
			}
			IMatrixHandleChar labels = reader.GetMatrixHandleChar("labels");
			for (int m = 0; m < labels.Info.NumRows; m++) {
				Console.WriteLine("labels row {0}: {1}", m, labels.GetRowString(m));
			}
			reader.Close();
		}
	}
}
