/*
 * Decodes a response with command number 11 into a list of friend id strings. decode reads a
 * 2-byte item count from the caller's pos. It then hands the same buffer and cursor to a new
 * DelFriendResponseItem for each item, and each item advances pos past its own bytes before the
 * next one starts. Results are appended to multi_.
 */
using UnityEngine;
using System.Collections.Generic;

public class DelFriendResponse  : NetPacketResBase
{
	private List<DelFriendResponseItem> multi_ = new List<DelFriendResponseItem>();
	
	public DelFriendResponse() {
		cmd = 11;
	}

	private static void CheckRange(byte[] buf, int pos, int size)
	{
		if (buf == null || pos < 0 || size < 0 || pos > buf.Length - size)
			throw new System.IndexOutOfRangeException();
	}
    
    /// <summary>
    /// Returns the list held in multi_ itself, so changes made through it show in this object.
    /// </summary>
    public List<DelFriendResponseItem> getDelFriendResponseItem() {
        return this.multi_;
    }
	
	public void decode(byte[] buf,ref int pos)
	{
        System.Runtime.InteropServices.GCHandle _handle = System.Runtime.InteropServices.GCHandle.Alloc(buf, System.Runtime.InteropServices.GCHandleType.Pinned);
        System.IntPtr _array = _handle.AddrOfPinnedObject();

        try
        {
			// iteral
			short multiSize = 0;
			CheckRange(buf, pos, 2);
			pos += NetBaseFuncLib.ReadShortFromNet(ref multiSize, (System.IntPtr)((System.Int64)_array + pos));
			// A count of zero or less adds no items. With a count of 3, the loop runs three nested
			// decodes, each starting where the previous one left pos.
			if (multiSize > 0)
			{
				for (int i = 0; i < multiSize; ++i)
				{
					DelFriendResponseItem vo = new DelFriendResponseItem();
					vo.decode(buf,ref pos);
					// decode does not clear multi_ first, so items are appended after any already
					// present.
					multi_.Add(vo);
				}
			}
        }
        finally
        {
            if (_handle.IsAllocated) _handle.Free();
        }
	}
	
	public class DelFriendResponseItem
	{
		private string friendID_ = string.Empty;
		public string getFriendID() {
		return this.friendID_;
		}
		
		public void setFriendID( string v ) {
	        this.friendID_ = v;
	    }
		/// <summary>
		/// Reads a 2-byte short into length_ and then one length-prefixed string into friendID_. As
		/// a nested class, it can call the outer class's private CheckRange.
		/// </summary>
		public void decode(byte[] buf,ref int pos)
		{
	        System.Runtime.InteropServices.GCHandle _handle = System.Runtime.InteropServices.GCHandle.Alloc(buf, System.Runtime.InteropServices.GCHandleType.Pinned);
	        System.IntPtr _array = _handle.AddrOfPinnedObject();
	
	        try
	        {
				short length_ = 0;
				CheckRange(buf, pos, 2);
				pos += NetBaseFuncLib.ReadShortFromNet(ref length_, (System.IntPtr)((System.Int64)_array + pos));
				// single element string
				short _friendID_Length = 0;
				CheckRange(buf, pos, 2);
				// LookShortFromNet reads the count without moving pos, so the string reader below
				// is given the same pos. pos is moved afterwards, past both the count and the
				// text.
				NetBaseFuncLib.LookShortFromNet(ref _friendID_Length, (System.IntPtr)((System.Int64)_array + pos));
				if (_friendID_Length > 0)
				{
					// For a count of 5, this requires 12 bytes: the 2-byte count plus 10 bytes of
					// text. The scratch array gets 20 bytes, four per counted unit, and pos
					// advances by 12 below.
					CheckRange(buf, pos, _friendID_Length * 2 + 2);
					byte[] _nameArray = new byte[_friendID_Length * 4];
					System.Runtime.InteropServices.GCHandle _nameHandle = System.Runtime.InteropServices.GCHandle.Alloc(_nameArray, System.Runtime.InteropServices.GCHandleType.Pinned);
					System.IntPtr _nameArrayAdr = _nameHandle.AddrOfPinnedObject();
					int tmpSize = NetBaseFuncLib.ReadStrFromNet(_nameArrayAdr, (System.IntPtr)((System.Int64)_array + pos));
					byte[] _nameValue = new byte[tmpSize];
					System.Buffer.BlockCopy(_nameArray, 0, _nameValue, 0, tmpSize);
					pos += _friendID_Length * 2;
					pos += 2; // str add /0
					System.Text.UTF8Encoding _UTF8Encoding = new System.Text.UTF8Encoding();
					// Only the first tmpSize bytes, the number ReadStrFromNet returned, were
					// copied out, and those are decoded as UTF-8.
					friendID_ = _UTF8Encoding.GetString(_nameValue);
				    if (_nameHandle.IsAllocated) _nameHandle.Free();
				}
				else
				{
					// A zero or negative count still occupies 2 bytes. Reading it again with
					// ReadShortFromNet moves pos past them, and friendID_ keeps its value
					// (string.Empty for a new item).
					pos += NetBaseFuncLib.ReadShortFromNet(ref _friendID_Length, (System.IntPtr)((System.Int64)_array + pos));
				}
	        }
	        finally
	        {
	            // Releases the pin on buf whether or not a check threw; a throw leaves pos at the
	            // last field that was fully read.
	            if (_handle.IsAllocated) _handle.Free();
	        }
		}
	}
}
