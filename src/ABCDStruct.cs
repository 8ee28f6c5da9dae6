using System.Runtime.InteropServices;

/// <summary>
/// The native Raw ABCD struct. 128 bits total.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=4)]
internal struct ABCDStruct
{
	public uint A;
	public uint B;
	public uint C;
	public uint D;
}
