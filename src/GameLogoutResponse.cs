/*
 * Handles the response with command number 5, which has no payload. decode pins the buffer and
 * releases it without reading, so pos comes back unchanged.
 */
using UnityEngine;

public class GameLogoutResponse  : NetPacketResBase
{
	
	public GameLogoutResponse() {
		cmd = 5;
	}
	
	public void decode(byte[] buf,ref int pos)
	{
        System.Runtime.InteropServices.GCHandle _handle = System.Runtime.InteropServices.GCHandle.Alloc(buf, System.Runtime.InteropServices.GCHandleType.Pinned);
        System.IntPtr _array = _handle.AddrOfPinnedObject();

        try
        {
        }
        finally
        {
            if (_handle.IsAllocated) _handle.Free();
        }
	}
}
