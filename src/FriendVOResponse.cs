/*
 * Decodes a friend record with command number 9, which SearchFriendResponse also decodes as the
 * body of each of its items. decode reads three length-prefixed strings (id_, photo_, name_) and
 * then a fixed 27-byte tail: one byte, six ints and two bytes. The shared pos cursor moves past
 * each field as it is read. The getters and setters only read or replace the stored fields, and
 * nothing here checks their values.
 */
using UnityEngine;

public class FriendVOResponse  : NetPacketResBase
{
	private string id_ = string.Empty;
	private string photo_ = string.Empty;
	private string name_ = string.Empty;
	/// <summary>
	/// One byte, read with ReadCharFromNet; hasPresent_ and canGet_ are read the same way at the
	/// end of decode.
	/// </summary>
	private byte gateNumber_ = new byte();
	private int gold_ = new int();
	private int gem_ = new int();
	private int lastGateId_ = new int();
	private int heroNum_ = new int();
	private int attack_ = new int();
	private int rank_ = new int();
	private byte hasPresent_ = new byte();
	private byte canGet_ = new byte();
	
	public FriendVOResponse() {
		cmd = 9;
	}

	/// <summary>
	/// Applies the same bounds rule as the other response classes. A null buffer, a negative pos or
	/// size, or fewer than size bytes left after pos throws IndexOutOfRangeException before
	/// anything is read.
	/// </summary>
	private static void CheckRange(byte[] buf, int pos, int size)
	{
		if (buf == null || pos < 0 || size < 0 || pos > buf.Length - size)
			throw new System.IndexOutOfRangeException();
	}
    
    public string getId() {
    return this.id_;
    }
    
    public void setId( string v ) {
        this.id_ = v;
    }
    
    public string getPhoto() {
    return this.photo_;
    }
    
    public void setPhoto( string v ) {
        this.photo_ = v;
    }
    
    public string getName() {
    return this.name_;
    }
    
    public void setName( string v ) {
        this.name_ = v;
    }
    
    public byte getGateNumber() {
    return this.gateNumber_;
    }
    
    public void setGateNumber( byte v ) {
        this.gateNumber_ = v;
    }
    
    public int getGold() {
    return this.gold_;
    }
    
    public void setGold( int v ) {
        this.gold_ = v;
    }
    
    public int getGem() {
    return this.gem_;
    }
    
    public void setGem( int v ) {
        this.gem_ = v;
    }
    
    public int getLastGateId() {
    return this.lastGateId_;
    }
    
    public void setLastGateId( int v ) {
        this.lastGateId_ = v;
    }
    
    public int getHeroNum() {
    return this.heroNum_;
    }
    
    public void setHeroNum( int v ) {
        this.heroNum_ = v;
    }
    
    public int getAttack() {
    return this.attack_;
    }
    
    public void setAttack( int v ) {
        this.attack_ = v;
    }
    
    public int getRank() {
    return this.rank_;
    }
    
    public void setRank( int v ) {
        this.rank_ = v;
    }
    
    public byte getHasPresent() {
    return this.hasPresent_;
    }
    
    public void setHasPresent( byte v ) {
        this.hasPresent_ = v;
    }
    
    public byte getCanGet() {
    return this.canGet_;
    }
    
    public void setCanGet( byte v ) {
        this.canGet_ = v;
    }
	
	/// <summary>
	/// Precondition: pos points at the 2-byte count of id_. On return, pos points just past
	/// canGet_, which is where SearchFriendResponse's loop starts the next item.
	/// </summary>
	public void decode(byte[] buf,ref int pos)
	{
        // Pins buf for the whole decode so that each pos-offset address passed to NetBaseFuncLib
        // stays valid; the finally block frees it.
        System.Runtime.InteropServices.GCHandle _handle = System.Runtime.InteropServices.GCHandle.Alloc(buf, System.Runtime.InteropServices.GCHandleType.Pinned);
        System.IntPtr _array = _handle.AddrOfPinnedObject();

        try
        {
			// single element string
			short _id_Length = 0;
			CheckRange(buf, pos, 2);
			// Only peeks at the count; pos moves after the whole string has been consumed.
			NetBaseFuncLib.LookShortFromNet(ref _id_Length, (System.IntPtr)((System.Int64)_array + pos));
			if (_id_Length > 0)
			{
				// Example: an id_ count of 4 requires 10 bytes from pos, allocates a 16-byte
				// scratch array and advances pos by 10 below. Because the count is a short, count
				// * 2 + 2 cannot overflow an int.
				CheckRange(buf, pos, _id_Length * 2 + 2);
				byte[] _nameArray = new byte[_id_Length * 4];
				System.Runtime.InteropServices.GCHandle _nameHandle = System.Runtime.InteropServices.GCHandle.Alloc(_nameArray, System.Runtime.InteropServices.GCHandleType.Pinned);
				System.IntPtr _nameArrayAdr = _nameHandle.AddrOfPinnedObject();
				// The scratch array is pinned so ReadStrFromNet can write into it through a raw
				// address. Only the first tmpSize bytes are then copied out and decoded.
				int tmpSize = NetBaseFuncLib.ReadStrFromNet(_nameArrayAdr, (System.IntPtr)((System.Int64)_array + pos));
				byte[] _nameValue = new byte[tmpSize];
				System.Buffer.BlockCopy(_nameArray, 0, _nameValue, 0, tmpSize);
				pos += _id_Length * 2;
				pos += 2; // str add /0
				System.Text.UTF8Encoding _UTF8Encoding = new System.Text.UTF8Encoding();
				id_ = _UTF8Encoding.GetString(_nameValue);
			    if (_nameHandle.IsAllocated) _nameHandle.Free();
			}
			else
			{
				// When the count is zero or less, only the count itself is consumed, and id_ keeps
				// its earlier value, string.Empty for a new object.
				pos += NetBaseFuncLib.ReadShortFromNet(ref _id_Length, (System.IntPtr)((System.Int64)_array + pos));
			}
			// single element string
			short _photo_Length = 0;
			// photo_ uses the same layout and rules as id_ and starts exactly where id_ ended.
			CheckRange(buf, pos, 2);
			NetBaseFuncLib.LookShortFromNet(ref _photo_Length, (System.IntPtr)((System.Int64)_array + pos));
			if (_photo_Length > 0)
			{
				// Example: a photo_ count of 20 needs 42 bytes from pos and a 80-byte scratch
				// array, and pos advances by 42.
				CheckRange(buf, pos, _photo_Length * 2 + 2);
				byte[] _nameArray = new byte[_photo_Length * 4];
				System.Runtime.InteropServices.GCHandle _nameHandle = System.Runtime.InteropServices.GCHandle.Alloc(_nameArray, System.Runtime.InteropServices.GCHandleType.Pinned);
				System.IntPtr _nameArrayAdr = _nameHandle.AddrOfPinnedObject();
				int tmpSize = NetBaseFuncLib.ReadStrFromNet(_nameArrayAdr, (System.IntPtr)((System.Int64)_array + pos));
				byte[] _nameValue = new byte[tmpSize];
				System.Buffer.BlockCopy(_nameArray, 0, _nameValue, 0, tmpSize);
				pos += _photo_Length * 2;
				pos += 2; // str add /0
				System.Text.UTF8Encoding _UTF8Encoding = new System.Text.UTF8Encoding();
				photo_ = _UTF8Encoding.GetString(_nameValue);
			    if (_nameHandle.IsAllocated) _nameHandle.Free();
			}
			else
			{
				pos += NetBaseFuncLib.ReadShortFromNet(ref _photo_Length, (System.IntPtr)((System.Int64)_array + pos));
			}
			// single element string
			short _name_Length = 0;
			// name_ is the last string; the fixed-size fields that follow begin right after it.
			CheckRange(buf, pos, 2);
			NetBaseFuncLib.LookShortFromNet(ref _name_Length, (System.IntPtr)((System.Int64)_array + pos));
			if (_name_Length > 0)
			{
				CheckRange(buf, pos, _name_Length * 2 + 2);
				byte[] _nameArray = new byte[_name_Length * 4];
				System.Runtime.InteropServices.GCHandle _nameHandle = System.Runtime.InteropServices.GCHandle.Alloc(_nameArray, System.Runtime.InteropServices.GCHandleType.Pinned);
				System.IntPtr _nameArrayAdr = _nameHandle.AddrOfPinnedObject();
				int tmpSize = NetBaseFuncLib.ReadStrFromNet(_nameArrayAdr, (System.IntPtr)((System.Int64)_array + pos));
				byte[] _nameValue = new byte[tmpSize];
				System.Buffer.BlockCopy(_nameArray, 0, _nameValue, 0, tmpSize);
				pos += _name_Length * 2;
				pos += 2; // str add /0
				System.Text.UTF8Encoding _UTF8Encoding = new System.Text.UTF8Encoding();
				name_ = _UTF8Encoding.GetString(_nameValue);
			    if (_nameHandle.IsAllocated) _nameHandle.Free();
			}
			else
			{
				// Empty or negative name_ count: pos moves past the count only, so the fixed tail
				// is read from the next byte.
				pos += NetBaseFuncLib.ReadShortFromNet(ref _name_Length, (System.IntPtr)((System.Int64)_array + pos));
			}
			// One check covers the whole fixed tail: 1 byte for gateNumber_, plus six 4-byte ints,
			// plus 1 byte each for hasPresent_ and canGet_, for 27 bytes in total. A truncated
			// tail therefore throws before any of these fields change.
			CheckRange(buf, pos, 1 + 4 * 6 + 1 + 1);
			// Each reader's return value is added to pos, so the next read starts where this one
			// ended.
			pos += NetBaseFuncLib.ReadCharFromNet(ref gateNumber_, (System.IntPtr)((System.Int64)_array + pos));
			pos += NetBaseFuncLib.ReadIntFromNet(ref gold_, (System.IntPtr)((System.Int64)_array + pos));
			pos += NetBaseFuncLib.ReadIntFromNet(ref gem_, (System.IntPtr)((System.Int64)_array + pos));
			pos += NetBaseFuncLib.ReadIntFromNet(ref lastGateId_, (System.IntPtr)((System.Int64)_array + pos));
			pos += NetBaseFuncLib.ReadIntFromNet(ref heroNum_, (System.IntPtr)((System.Int64)_array + pos));
			pos += NetBaseFuncLib.ReadIntFromNet(ref attack_, (System.IntPtr)((System.Int64)_array + pos));
			pos += NetBaseFuncLib.ReadIntFromNet(ref rank_, (System.IntPtr)((System.Int64)_array + pos));
			pos += NetBaseFuncLib.ReadCharFromNet(ref hasPresent_, (System.IntPtr)((System.Int64)_array + pos));
			pos += NetBaseFuncLib.ReadCharFromNet(ref canGet_, (System.IntPtr)((System.Int64)_array + pos));
        }
        finally
        {
            // Frees the buffer pin after a normal finish or after a range check throws.
            if (_handle.IsAllocated) _handle.Free();
        }
	}
}
