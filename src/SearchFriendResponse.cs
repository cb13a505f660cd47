/*
 * Decodes a search result, command number 10: a 1-byte type_, a 2-byte item count, then that many
 * SearchFriendResponseItem entries. Each item skips a 2-byte short and a 1-byte value, then hands
 * the same buffer and pos to its own FriendVOResponse. The whole list is therefore read by one
 * cursor that only moves forward.
 */
using UnityEngine;
using System.Collections.Generic;

public class SearchFriendResponse  : NetPacketResBase
{
	private byte type_ = new byte();
	private List<SearchFriendResponseItem> multi_ = new List<SearchFriendResponseItem>();
	
	public SearchFriendResponse() {
		cmd = 10;
	}

	private static void CheckRange(byte[] buf, int pos, int size)
	{
		if (buf == null || pos < 0 || size < 0 || pos > buf.Length - size)
			throw new System.IndexOutOfRangeException();
	}
    
    public byte getType() {
    return this.type_;
    }
    
    public void setType( byte v ) {
        this.type_ = v;
    }
    
    public List<SearchFriendResponseItem> getSearchFriendResponseItem() {
        return this.multi_;
    }
	
	public void decode(byte[] buf,ref int pos)
	{
        System.Runtime.InteropServices.GCHandle _handle = System.Runtime.InteropServices.GCHandle.Alloc(buf, System.Runtime.InteropServices.GCHandleType.Pinned);
        System.IntPtr _array = _handle.AddrOfPinnedObject();

        try
        {
			// One check covers type_ and the count together (3 bytes), so the count read that
			// follows needs no separate check.
			CheckRange(buf, pos, 1 + 2);
			pos += NetBaseFuncLib.ReadCharFromNet(ref type_, (System.IntPtr)((System.Int64)_array + pos));
			// iteral
			short multiSize = 0;
			pos += NetBaseFuncLib.ReadShortFromNet(ref multiSize, (System.IntPtr)((System.Int64)_array + pos));
			// A count of zero or less yields no items. New entries are appended to multi_, which
			// decode does not clear.
			if (multiSize > 0)
			{
				for (int i = 0; i < multiSize; ++i)
				{
					SearchFriendResponseItem vo = new SearchFriendResponseItem();
					vo.decode(buf,ref pos);
					multi_.Add(vo);
				}
			}
        }
        finally
        {
            if (_handle.IsAllocated) _handle.Free();
        }
	}
	
	public class SearchFriendResponseItem
	{
		/// <summary>
		/// Each item owns a fresh FriendVOResponse that decode fills in place. If setInfo replaces
		/// it, a later decode fills the replacement instead.
		/// </summary>
		private FriendVOResponse info_ = new FriendVOResponse();
		public FriendVOResponse getInfo() {
		return this.info_;
		}
		
		public void setInfo( FriendVOResponse v ) {
	        this.info_ = v;
	    }
		public void decode(byte[] buf,ref int pos)
		{
	        System.Runtime.InteropServices.GCHandle _handle = System.Runtime.InteropServices.GCHandle.Alloc(buf, System.Runtime.InteropServices.GCHandleType.Pinned);
	        System.IntPtr _array = _handle.AddrOfPinnedObject();
	
	        try
	        {
				short length_ = 0;
				// The check covers only the 2-byte short and the 1-byte value; the friend record
				// checks its own fields. For an item at pos 100, the record's decode starts at
				// 103.
				CheckRange(buf, pos, 2 + 1);
				pos += NetBaseFuncLib.ReadShortFromNet(ref length_, (System.IntPtr)((System.Int64)_array + pos));
				byte type_ = 0;
				pos += NetBaseFuncLib.ReadCharFromNet(ref type_, (System.IntPtr)((System.Int64)_array + pos));
				// The friend record advances the shared pos past its strings and fixed tail, and
				// that is where the next item begins.
				info_.decode(buf,ref pos);
	        }
	        finally
	        {
	            if (_handle.IsAllocated) _handle.Free();
	        }
		}
	}
}
