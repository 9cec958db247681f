namespace MatIOSharp {
	/// <summary>
	/// What a matrix header tells without reading the element data.
	/// </summary>
	public interface IMatrixInfo {
		string Name { get; }
		int NumRows { get; }
		int NumCols { get; }
		bool Imaginary { get; }
		MatType_DataFormat DataFormat { get; }
		MatType_Type MatrixType { get; }
		MatType_Numerical_Format NumberFormat { get; }
		int BytesPerElement { get; }
		long RealStartPos { get; }
		long ImagStartPos { get; }
	}

	/// <summary>
	/// Reads the elements of one matrix as T; m is the row and n the column.
	/// </summary>
	public interface IMatrixHandle<T> {
		IMatrixInfo Info { get; }
		T[,] GetRealArray2D();
		T[] GetRealArrayLinear();
		T GetReal(int m, int n);
		T[] GetRealRow(int m);
		T[] GetRealColumn(int n);
		T[,] GetImaginaryArray2D();
		T[] GetImaginaryArrayLinear();
		T GetImaginary(int m, int n);
	}

	public interface IMatrixHandleDouble : IMatrixHandle<double> {
	}

	public interface IMatrixHandleInt32 : IMatrixHandle<int> {
	}

	public interface IMatrixHandleInt16 : IMatrixHandle<short> {
	}

	public interface IMatrixHandleUint16 : IMatrixHandle<ushort> {
	}

	public interface IMatrixHandleChar : IMatrixHandle<char> {
		string GetRowString(int m);
		string GetColumnString(int n);
	}
}
