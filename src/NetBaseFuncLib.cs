using System;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// 网络字节序（大端）读写，返回用掉的字节数。字符串：int16 字符数 + UTF-16 字符
/// </summary>
public static class NetBaseFuncLib
{
	static long read(IntPtr src, int size)
	{
		long v = 0;
		for (int i = 0; i < size; i++)
		{
			v = (v << 8) | Marshal.ReadByte(src, i);
		}
		return v;
	}

	static int write(IntPtr dst, long v, int size)
	{
		for (int i = size - 1; i >= 0; i--)
		{
			Marshal.WriteByte(dst, i, (byte)v);
			v >>= 8;
		}
		return size;
	}

	public static int Int64WriteToNet(IntPtr dst, ref long v)
	{
		return write(dst, v, 8);
	}

	public static int IntWriteToNet(IntPtr dst, ref int v)
	{
		return write(dst, v, 4);
	}

	public static int ShortWriteToNet(IntPtr dst, ref short v)
	{
		return write(dst, v, 2);
	}

	public static int StrWriteToNet(IntPtr dst, string v)
	{
		short len = (short)v.Length;
		int size = ShortWriteToNet(dst, ref len);
		foreach (char c in v)
		{
			size += write((IntPtr)((Int64)dst + size), c, 2);
		}
		return size;
	}

	public static int CharWriteToNet(IntPtr dst, ref byte v)
	{
		return write(dst, v, 1);
	}

	public static int MemWriteToNet(IntPtr dst, byte[] v)
	{
		int len = v.Length;
		int size = IntWriteToNet(dst, ref len);
		Marshal.Copy(v, 0, (IntPtr)((Int64)dst + size), len);
		return size + len;
	}

	public static int ReadInt64FromNet(ref long v, IntPtr src)
	{
		v = read(src, 8);
		return 8;
	}

	public static int ReadIntFromNet(ref int v, IntPtr src)
	{
		v = (int)read(src, 4);
		return 4;
	}

	public static int ReadShortFromNet(ref short v, IntPtr src)
	{
		v = (short)read(src, 2);
		return 2;
	}

	public static int ReadCharFromNet(ref byte v, IntPtr src)
	{
		v = (byte)read(src, 1);
		return 1;
	}

	/// <summary>
	/// 只看不读
	/// </summary>
	public static int LookShortFromNet(ref short v, IntPtr src)
	{
		v = (short)read(src, 2);
		return 0;
	}

	/// <summary>
	/// 读一个字符串，以 UTF-8 写到 dst，返回 UTF-8 的字节数
	/// </summary>
	public static int ReadStrFromNet(IntPtr dst, IntPtr src)
	{
		int len = (short)read(src, 2);
		char[] chars = new char[len];
		for (int i = 0; i < len; i++)
		{
			chars[i] = (char)read((IntPtr)((Int64)src + 2 + i * 2), 2);
		}
		byte[] utf8 = Encoding.UTF8.GetBytes(chars);
		Marshal.Copy(utf8, 0, dst, utf8.Length);
		return utf8.Length;
	}

	public static int ReadMemFromNet(IntPtr dst, IntPtr src, int len)
	{
		byte[] bytes = new byte[len];
		Marshal.Copy(src, bytes, 0, len);
		Marshal.Copy(bytes, 0, dst, len);
		return len;
	}
}
