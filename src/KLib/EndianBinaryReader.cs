using System;
using System.IO;
using System.Text;

namespace KLib
{
	/// <summary>
	/// 大端读取：ReadUTF = 2字节长度 + UTF-8
	/// </summary>
	public class EndianBinaryReader : BinaryReader
	{
		public EndianBinaryReader(Stream stream) : base(stream)
		{
		}

		public EndianBinaryReader(byte[] bytes) : base(new MemoryStream(bytes))
		{
		}

		byte[] readBigEndian(int count)
		{
			byte[] bytes = ReadBytes(count);
			if (bytes.Length < count)
			{
				throw new EndOfStreamException();
			}
			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(bytes);
			}
			return bytes;
		}

		public override ushort ReadUInt16()
		{
			return BitConverter.ToUInt16(readBigEndian(2), 0);
		}

		public override int ReadInt32()
		{
			return BitConverter.ToInt32(readBigEndian(4), 0);
		}

		public string ReadUTF()
		{
			int length = ReadUInt16();
			return Encoding.UTF8.GetString(ReadBytes(length));
		}
	}
}
