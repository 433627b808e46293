namespace DalnoZo
{
	/// <summary>
	/// A symmetric 3x3 matrix kept as its six distinct entries (XX, XY, XZ, YY, YZ, ZZ), the order
	/// in which Utility reads and writes them.
	/// </summary>
	public struct SymmetricMatrix3x3
	{
		public float XX;
		public float XY;
		public float XZ;
		public float YY;
		public float YZ;
		public float ZZ;

		public SymmetricMatrix3x3(float XX, float XY, float XZ, float YY, float YZ, float ZZ)
		{
			this.XX = XX;
			this.XY = XY;
			this.XZ = XZ;
			this.YY = YY;
			this.YZ = YZ;
			this.ZZ = ZZ;
		}
	}
}
