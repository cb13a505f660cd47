using System;
using System.Runtime.InteropServices;

/// <summary>
/// 发给服务器的消息的基类。每条消息：[int32 长度][byte 命令号][int32 序号][消息体]
/// </summary>
public class NetPacketReqBase
{
	protected int cmd;

	public int CommandID
	{
		get { return cmd; }
	}

	public void encode(int counter, byte[] buf, ref int pos)
	{
		GCHandle _handle = GCHandle.Alloc(buf, GCHandleType.Pinned);
		IntPtr _array = _handle.AddrOfPinnedObject();
		try
		{
			int start = pos;
			pos += 4;
			byte cmdId = (byte)cmd;
			pos += NetBaseFuncLib.CharWriteToNet((IntPtr)((Int64)_array + pos), ref cmdId);
			pos += NetBaseFuncLib.IntWriteToNet((IntPtr)((Int64)_array + pos), ref counter);
			encodeBody(_array, ref pos);
			int len = pos - start - 4;
			NetBaseFuncLib.IntWriteToNet((IntPtr)((Int64)_array + start), ref len);
		}
		finally
		{
			if (_handle.IsAllocated) _handle.Free();
		}
	}

	protected virtual void encodeBody(IntPtr _array, ref int pos)
	{
	}
}
