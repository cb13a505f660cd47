/*
 * Holds a response with command number 4 that carries four ints, code1_ through code4_. decode
 * reads them in that order from a byte buffer, starting at the caller's pos, and leaves pos just
 * past the last one. The get/set pairs only read or replace the stored values.
 */
using UnityEngine;

public class ClientVerifyCodeResponse  : NetPacketResBase
{
	private int code1_ = new int();
	private int code2_ = new int();
	private int code3_ = new int();
	private int code4_ = new int();
	
	public ClientVerifyCodeResponse() {
		cmd = 4;
	}

	/// <summary>
	/// Throws IndexOutOfRangeException when buf is null, pos or size is negative, or fewer than
	/// size bytes remain from pos. Comparing pos with buf.Length - size avoids computing pos +
	/// size, which could overflow. With a 16-byte buffer and size 16, pos 0 passes and pos 1
	/// throws.
	/// </summary>
	private static void CheckRange(byte[] buf, int pos, int size)
	{
		if (buf == null || pos < 0 || size < 0 || pos > buf.Length - size)
			throw new System.IndexOutOfRangeException();
	}
    
    public int getCode1() {
    return this.code1_;
    }
    
    public void setCode1( int v ) {
        this.code1_ = v;
    }
    
    public int getCode2() {
    return this.code2_;
    }
    
    public void setCode2( int v ) {
        this.code2_ = v;
    }
    
    public int getCode3() {
    return this.code3_;
    }
    
    public void setCode3( int v ) {
        this.code3_ = v;
    }
    
    public int getCode4() {
    return this.code4_;
    }
    
    public void setCode4( int v ) {
        this.code4_ = v;
    }
	
	public void decode(byte[] buf,ref int pos)
	{
        // buf is pinned so its address stays fixed while pos-offset pointers go to the
        // NetBaseFuncLib readers; the finally block releases the pin even when a check throws.
        System.Runtime.InteropServices.GCHandle _handle = System.Runtime.InteropServices.GCHandle.Alloc(buf, System.Runtime.InteropServices.GCHandleType.Pinned);
        System.IntPtr _array = _handle.AddrOfPinnedObject();

        try
        {
			// One check covers all 16 bytes, four ints of four bytes each, so a short buffer
			// throws before any code field changes.
			CheckRange(buf, pos, 16);
			pos += NetBaseFuncLib.ReadIntFromNet(ref code1_, (System.IntPtr)((System.Int64)_array + pos));
			pos += NetBaseFuncLib.ReadIntFromNet(ref code2_, (System.IntPtr)((System.Int64)_array + pos));
			pos += NetBaseFuncLib.ReadIntFromNet(ref code3_, (System.IntPtr)((System.Int64)_array + pos));
			pos += NetBaseFuncLib.ReadIntFromNet(ref code4_, (System.IntPtr)((System.Int64)_array + pos));
        }
        finally
        {
            if (_handle.IsAllocated) _handle.Free();
        }
	}
}
