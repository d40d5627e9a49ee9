public static class TypeConvertUtil
{
	public static byte[] intToBytes(int v, bool littleEndian)
	{
		byte[] b = { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
		if (littleEndian) System.Array.Reverse(b);
		return b;
	}

	public static byte[] shortToBytes(short v, bool littleEndian)
	{
		byte[] b = { (byte)(v >> 8), (byte)v };
		if (littleEndian) System.Array.Reverse(b);
		return b;
	}
}
