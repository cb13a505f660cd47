/*
 * Decodes the login response, command number 3. decode walks the buffer in order: a 1-byte type_,
 * a length-prefixed string, the 8-byte sid_ and uid_, then eight more length-prefixed strings from
 * qhID_ to servUrl_. Every string goes through the same steps: peek at the count, run a bounded
 * read, then decode UTF-8. Each step starts at the pos the previous one left. The accessors are
 * declared in a different order from the buffer layout, so decode is the reference for field
 * order.
 */
using UnityEngine;

public class LoginResponse  : NetPacketResBase
{
	/// <summary>
	/// Read first by decode, before any string.
	/// </summary>
	private byte type_ = new byte();
	/// <summary>
	/// sid_ and uid_ are 8-byte values read with ReadInt64FromNet, each behind its own 8-byte range
	/// check.
	/// </summary>
	private long sid_ = new long();
	private long uid_ = new long();
	/// <summary>
	/// Every string field starts as string.Empty and stays that way when its count in the buffer is
	/// zero or less.
	/// </summary>
	private string qihooToken_ = string.Empty;
	private string qhID_ = string.Empty;
	private string qhName_ = string.Empty;
	private string qhAvatar_ = string.Empty;
	private string qhsex_ = string.Empty;
	private string qhArea_ = string.Empty;
	private string qhNick_ = string.Empty;
	private string saveTimeStamp_ = string.Empty;
	private string servUrl_ = string.Empty;
	
	public LoginResponse() {
		cmd = 3;
	}

	/// <summary>
	/// Rejects a null buffer, a negative pos or size, or a request for more bytes than remain after
	/// pos. With a 30-byte buffer at pos 22, a size of 8 passes and a size of 9 throws.
	/// </summary>
	private static void CheckRange(byte[] buf, int pos, int size)
	{
		if (buf == null || pos < 0 || size < 0 || pos > buf.Length - size)
			throw new System.IndexOutOfRangeException();
	}
    
    /// <summary>
    /// Returns the raw byte from the buffer; nothing here maps it to named values.
    /// </summary>
    public byte getType() {
    return this.type_;
    }
    
    public void setType( byte v ) {
        this.type_ = v;
    }
    
    public string getQihooToken() {
    return this.qihooToken_;
    }
    
    public void setQihooToken( string v ) {
        this.qihooToken_ = v;
    }
    
    public long getSid() {
    return this.sid_;
    }
    
    public void setSid( long v ) {
        this.sid_ = v;
    }
    
    public long getUid() {
    return this.uid_;
    }
    
    public void setUid( long v ) {
        this.uid_ = v;
    }
    
    public string getQhID() {
    return this.qhID_;
    }
    
    public void setQhID( string v ) {
        this.qhID_ = v;
    }
    
    public string getQhName() {
    return this.qhName_;
    }
    
    public void setQhName( string v ) {
        this.qhName_ = v;
    }
    
    public string getQhAvatar() {
    return this.qhAvatar_;
    }
    
    public void setQhAvatar( string v ) {
        this.qhAvatar_ = v;
    }
    
    public string getQhsex() {
    return this.qhsex_;
    }
    
    public void setQhsex( string v ) {
        this.qhsex_ = v;
    }
    
    public string getQhArea() {
    return this.qhArea_;
    }
    
    public void setQhArea( string v ) {
        this.qhArea_ = v;
    }
    
    public string getQhNick() {
    return this.qhNick_;
    }
    
    public void setQhNick( string v ) {
        this.qhNick_ = v;
    }
    
    public string getSaveTimeStamp() {
    return this.saveTimeStamp_;
    }
    
    public void setSaveTimeStamp( string v ) {
        this.saveTimeStamp_ = v;
    }
    
    public string getServUrl() {
    return this.servUrl_;
    }
    
    public void setServUrl( string v ) {
        this.servUrl_ = v;
    }
	
	/// <summary>
	/// Precondition: pos points at type_; afterwards it points just past servUrl_. Each field is
	/// assigned as soon as it is read, so an IndexOutOfRangeException from a later check leaves
	/// earlier fields already changed.
	/// </summary>
	public void decode(byte[] buf,ref int pos)
	{
        // The buffer stays pinned for the whole walk so that the raw addresses handed to
        // NetBaseFuncLib remain valid; the finally block unpins it.
        System.Runtime.InteropServices.GCHandle _handle = System.Runtime.InteropServices.GCHandle.Alloc(buf, System.Runtime.InteropServices.GCHandleType.Pinned);
        System.IntPtr _array = _handle.AddrOfPinnedObject();

        try
        {
			// Only 1 byte is checked here, because the string after type_ checks its own count
			// separately.
			CheckRange(buf, pos, 1);
			pos += NetBaseFuncLib.ReadCharFromNet(ref type_, (System.IntPtr)((System.Int64)_array + pos));
			// single element string
			short _qihooToken_Length = 0;
			CheckRange(buf, pos, 2);
			// Peeks at the count of the string that follows type_, without advancing pos.
			NetBaseFuncLib.LookShortFromNet(ref _qihooToken_Length, (System.IntPtr)((System.Int64)_array + pos));
			if (_qihooToken_Length > 0)
			{
				// Example: a count of 10 requires 22 bytes from pos, allocates a 40-byte scratch
				// array and advances pos by 22.
				CheckRange(buf, pos, _qihooToken_Length * 2 + 2);
				byte[] _nameArray = new byte[_qihooToken_Length * 4];
				System.Runtime.InteropServices.GCHandle _nameHandle = System.Runtime.InteropServices.GCHandle.Alloc(_nameArray, System.Runtime.InteropServices.GCHandleType.Pinned);
				System.IntPtr _nameArrayAdr = _nameHandle.AddrOfPinnedObject();
				// The converted bytes land in the pinned scratch array, and tmpSize tells how many
				// of them to keep.
				int tmpSize = NetBaseFuncLib.ReadStrFromNet(_nameArrayAdr, (System.IntPtr)((System.Int64)_array + pos));
				byte[] _nameValue = new byte[tmpSize];
				System.Buffer.BlockCopy(_nameArray, 0, _nameValue, 0, tmpSize);
				pos += _qihooToken_Length * 2;
				pos += 2; // str add /0
				// A UTF8Encoding built with no arguments replaces invalid byte sequences with
				// U+FFFD instead of throwing.
				System.Text.UTF8Encoding _UTF8Encoding = new System.Text.UTF8Encoding();
				qihooToken_ = _UTF8Encoding.GetString(_nameValue);
			    // The scratch pin is released only after its bytes have been copied into
			    // _nameValue.
			    if (_nameHandle.IsAllocated) _nameHandle.Free();
			}
			else
			{
				// A zero or negative count still takes 2 bytes. Reading it again advances pos past
				// them, and the string stays as it was.
				pos += NetBaseFuncLib.ReadShortFromNet(ref _qihooToken_Length, (System.IntPtr)((System.Int64)_array + pos));
			}
			// sid_ and uid_ each have a separate 8-byte check, so a buffer that ends between them
			// throws after sid_ is already set.
			CheckRange(buf, pos, 8);
			pos += NetBaseFuncLib.ReadInt64FromNet(ref sid_, (System.IntPtr)((System.Int64)_array + pos));
			CheckRange(buf, pos, 8);
			pos += NetBaseFuncLib.ReadInt64FromNet(ref uid_, (System.IntPtr)((System.Int64)_array + pos));
			// single element string
			short _qhID_Length = 0;
			CheckRange(buf, pos, 2);
			// qhID_ begins right after uid_; its count is peeked the same way.
			NetBaseFuncLib.LookShortFromNet(ref _qhID_Length, (System.IntPtr)((System.Int64)_array + pos));
			if (_qhID_Length > 0)
			{
				// Example: a count of 1 needs 4 bytes from pos and a 4-byte scratch array, and pos
				// advances by 4.
				CheckRange(buf, pos, _qhID_Length * 2 + 2);
				byte[] _nameArray = new byte[_qhID_Length * 4];
				System.Runtime.InteropServices.GCHandle _nameHandle = System.Runtime.InteropServices.GCHandle.Alloc(_nameArray, System.Runtime.InteropServices.GCHandleType.Pinned);
				System.IntPtr _nameArrayAdr = _nameHandle.AddrOfPinnedObject();
				int tmpSize = NetBaseFuncLib.ReadStrFromNet(_nameArrayAdr, (System.IntPtr)((System.Int64)_array + pos));
				byte[] _nameValue = new byte[tmpSize];
				System.Buffer.BlockCopy(_nameArray, 0, _nameValue, 0, tmpSize);
				pos += _qhID_Length * 2;
				pos += 2; // str add /0
				System.Text.UTF8Encoding _UTF8Encoding = new System.Text.UTF8Encoding();
				qhID_ = _UTF8Encoding.GetString(_nameValue);
			    if (_nameHandle.IsAllocated) _nameHandle.Free();
			}
			else
			{
				// Empty qhID_: only the 2 count bytes are consumed.
				pos += NetBaseFuncLib.ReadShortFromNet(ref _qhID_Length, (System.IntPtr)((System.Int64)_array + pos));
			}
			// single element string
			short _qhName_Length = 0;
			CheckRange(buf, pos, 2);
			// The count is a signed short. A value with its high bit set is negative and takes the
			// else branch, consuming only the 2 count bytes.
			NetBaseFuncLib.LookShortFromNet(ref _qhName_Length, (System.IntPtr)((System.Int64)_array + pos));
			if (_qhName_Length > 0)
			{
				// The largest count, 32767, requires 65536 bytes from pos and a 131068-byte
				// scratch array.
				CheckRange(buf, pos, _qhName_Length * 2 + 2);
				byte[] _nameArray = new byte[_qhName_Length * 4];
				System.Runtime.InteropServices.GCHandle _nameHandle = System.Runtime.InteropServices.GCHandle.Alloc(_nameArray, System.Runtime.InteropServices.GCHandleType.Pinned);
				System.IntPtr _nameArrayAdr = _nameHandle.AddrOfPinnedObject();
				int tmpSize = NetBaseFuncLib.ReadStrFromNet(_nameArrayAdr, (System.IntPtr)((System.Int64)_array + pos));
				byte[] _nameValue = new byte[tmpSize];
				System.Buffer.BlockCopy(_nameArray, 0, _nameValue, 0, tmpSize);
				pos += _qhName_Length * 2;
				pos += 2; // str add /0
				System.Text.UTF8Encoding _UTF8Encoding = new System.Text.UTF8Encoding();
				qhName_ = _UTF8Encoding.GetString(_nameValue);
			    if (_nameHandle.IsAllocated) _nameHandle.Free();
			}
			else
			{
				// Empty qhName_: pos moves past the count, and qhName_ is left unchanged.
				pos += NetBaseFuncLib.ReadShortFromNet(ref _qhName_Length, (System.IntPtr)((System.Int64)_array + pos));
			}
			// single element string
			short _qhAvatar_Length = 0;
			CheckRange(buf, pos, 2);
			// qhAvatar_ follows the same count, read and advance steps as the strings before it.
			NetBaseFuncLib.LookShortFromNet(ref _qhAvatar_Length, (System.IntPtr)((System.Int64)_array + pos));
			if (_qhAvatar_Length > 0)
			{
				// Example: a count of 30 requires 62 bytes from pos and advances pos by 62.
				CheckRange(buf, pos, _qhAvatar_Length * 2 + 2);
				byte[] _nameArray = new byte[_qhAvatar_Length * 4];
				System.Runtime.InteropServices.GCHandle _nameHandle = System.Runtime.InteropServices.GCHandle.Alloc(_nameArray, System.Runtime.InteropServices.GCHandleType.Pinned);
				System.IntPtr _nameArrayAdr = _nameHandle.AddrOfPinnedObject();
				int tmpSize = NetBaseFuncLib.ReadStrFromNet(_nameArrayAdr, (System.IntPtr)((System.Int64)_array + pos));
				byte[] _nameValue = new byte[tmpSize];
				System.Buffer.BlockCopy(_nameArray, 0, _nameValue, 0, tmpSize);
				pos += _qhAvatar_Length * 2;
				pos += 2; // str add /0
				System.Text.UTF8Encoding _UTF8Encoding = new System.Text.UTF8Encoding();
				qhAvatar_ = _UTF8Encoding.GetString(_nameValue);
			    if (_nameHandle.IsAllocated) _nameHandle.Free();
			}
			else
			{
				// Empty qhAvatar_: only the count is consumed.
				pos += NetBaseFuncLib.ReadShortFromNet(ref _qhAvatar_Length, (System.IntPtr)((System.Int64)_array + pos));
			}
			// single element string
			short _qhsex_Length = 0;
			CheckRange(buf, pos, 2);
			// Peeks at the qhsex_ count; the bounded read and the pos advance both depend on this
			// value.
			NetBaseFuncLib.LookShortFromNet(ref _qhsex_Length, (System.IntPtr)((System.Int64)_array + pos));
			if (_qhsex_Length > 0)
			{
				// Example: a count of 2 requires 6 bytes and allocates an 8-byte scratch array.
				CheckRange(buf, pos, _qhsex_Length * 2 + 2);
				byte[] _nameArray = new byte[_qhsex_Length * 4];
				System.Runtime.InteropServices.GCHandle _nameHandle = System.Runtime.InteropServices.GCHandle.Alloc(_nameArray, System.Runtime.InteropServices.GCHandleType.Pinned);
				System.IntPtr _nameArrayAdr = _nameHandle.AddrOfPinnedObject();
				int tmpSize = NetBaseFuncLib.ReadStrFromNet(_nameArrayAdr, (System.IntPtr)((System.Int64)_array + pos));
				byte[] _nameValue = new byte[tmpSize];
				System.Buffer.BlockCopy(_nameArray, 0, _nameValue, 0, tmpSize);
				pos += _qhsex_Length * 2;
				pos += 2; // str add /0
				System.Text.UTF8Encoding _UTF8Encoding = new System.Text.UTF8Encoding();
				qhsex_ = _UTF8Encoding.GetString(_nameValue);
			    if (_nameHandle.IsAllocated) _nameHandle.Free();
			}
			else
			{
				// Empty qhsex_: pos moves by the count bytes only.
				pos += NetBaseFuncLib.ReadShortFromNet(ref _qhsex_Length, (System.IntPtr)((System.Int64)_array + pos));
			}
			// single element string
			short _qhArea_Length = 0;
			CheckRange(buf, pos, 2);
			// qhArea_ starts wherever qhsex_ left pos.
			NetBaseFuncLib.LookShortFromNet(ref _qhArea_Length, (System.IntPtr)((System.Int64)_array + pos));
			if (_qhArea_Length > 0)
			{
				CheckRange(buf, pos, _qhArea_Length * 2 + 2);
				byte[] _nameArray = new byte[_qhArea_Length * 4];
				System.Runtime.InteropServices.GCHandle _nameHandle = System.Runtime.InteropServices.GCHandle.Alloc(_nameArray, System.Runtime.InteropServices.GCHandleType.Pinned);
				System.IntPtr _nameArrayAdr = _nameHandle.AddrOfPinnedObject();
				int tmpSize = NetBaseFuncLib.ReadStrFromNet(_nameArrayAdr, (System.IntPtr)((System.Int64)_array + pos));
				byte[] _nameValue = new byte[tmpSize];
				System.Buffer.BlockCopy(_nameArray, 0, _nameValue, 0, tmpSize);
				pos += _qhArea_Length * 2;
				pos += 2; // str add /0
				System.Text.UTF8Encoding _UTF8Encoding = new System.Text.UTF8Encoding();
				qhArea_ = _UTF8Encoding.GetString(_nameValue);
			    if (_nameHandle.IsAllocated) _nameHandle.Free();
			}
			else
			{
				// Empty qhArea_: only the count is consumed.
				pos += NetBaseFuncLib.ReadShortFromNet(ref _qhArea_Length, (System.IntPtr)((System.Int64)_array + pos));
			}
			// single element string
			short _qhNick_Length = 0;
			CheckRange(buf, pos, 2);
			// Peeks at the qhNick_ count without moving pos.
			NetBaseFuncLib.LookShortFromNet(ref _qhNick_Length, (System.IntPtr)((System.Int64)_array + pos));
			if (_qhNick_Length > 0)
			{
				// Example: a count of 6 requires 14 bytes from pos and advances pos by 14.
				CheckRange(buf, pos, _qhNick_Length * 2 + 2);
				byte[] _nameArray = new byte[_qhNick_Length * 4];
				System.Runtime.InteropServices.GCHandle _nameHandle = System.Runtime.InteropServices.GCHandle.Alloc(_nameArray, System.Runtime.InteropServices.GCHandleType.Pinned);
				System.IntPtr _nameArrayAdr = _nameHandle.AddrOfPinnedObject();
				int tmpSize = NetBaseFuncLib.ReadStrFromNet(_nameArrayAdr, (System.IntPtr)((System.Int64)_array + pos));
				byte[] _nameValue = new byte[tmpSize];
				System.Buffer.BlockCopy(_nameArray, 0, _nameValue, 0, tmpSize);
				pos += _qhNick_Length * 2;
				pos += 2; // str add /0
				System.Text.UTF8Encoding _UTF8Encoding = new System.Text.UTF8Encoding();
				qhNick_ = _UTF8Encoding.GetString(_nameValue);
			    if (_nameHandle.IsAllocated) _nameHandle.Free();
			}
			else
			{
				// Empty qhNick_: pos moves past the count only.
				pos += NetBaseFuncLib.ReadShortFromNet(ref _qhNick_Length, (System.IntPtr)((System.Int64)_array + pos));
			}
			// single element string
			short _saveTimeStamp_Length = 0;
			CheckRange(buf, pos, 2);
			// saveTimeStamp_ is stored as a decoded string; nothing here parses it into a time
			// value.
			NetBaseFuncLib.LookShortFromNet(ref _saveTimeStamp_Length, (System.IntPtr)((System.Int64)_array + pos));
			if (_saveTimeStamp_Length > 0)
			{
				// Example: a count of 13 requires 28 bytes and allocates a 52-byte scratch array.
				CheckRange(buf, pos, _saveTimeStamp_Length * 2 + 2);
				byte[] _nameArray = new byte[_saveTimeStamp_Length * 4];
				System.Runtime.InteropServices.GCHandle _nameHandle = System.Runtime.InteropServices.GCHandle.Alloc(_nameArray, System.Runtime.InteropServices.GCHandleType.Pinned);
				System.IntPtr _nameArrayAdr = _nameHandle.AddrOfPinnedObject();
				int tmpSize = NetBaseFuncLib.ReadStrFromNet(_nameArrayAdr, (System.IntPtr)((System.Int64)_array + pos));
				byte[] _nameValue = new byte[tmpSize];
				System.Buffer.BlockCopy(_nameArray, 0, _nameValue, 0, tmpSize);
				pos += _saveTimeStamp_Length * 2;
				pos += 2; // str add /0
				System.Text.UTF8Encoding _UTF8Encoding = new System.Text.UTF8Encoding();
				saveTimeStamp_ = _UTF8Encoding.GetString(_nameValue);
			    if (_nameHandle.IsAllocated) _nameHandle.Free();
			}
			else
			{
				// Empty saveTimeStamp_: only the count is consumed.
				pos += NetBaseFuncLib.ReadShortFromNet(ref _saveTimeStamp_Length, (System.IntPtr)((System.Int64)_array + pos));
			}
			// single element string
			short _servUrl_Length = 0;
			CheckRange(buf, pos, 2);
			// servUrl_ is the last field. After it, pos marks the end of this response's bytes.
			NetBaseFuncLib.LookShortFromNet(ref _servUrl_Length, (System.IntPtr)((System.Int64)_array + pos));
			if (_servUrl_Length > 0)
			{
				// Example: a count of 25 requires 52 bytes from pos and leaves pos 52 bytes
				// further on.
				CheckRange(buf, pos, _servUrl_Length * 2 + 2);
				byte[] _nameArray = new byte[_servUrl_Length * 4];
				System.Runtime.InteropServices.GCHandle _nameHandle = System.Runtime.InteropServices.GCHandle.Alloc(_nameArray, System.Runtime.InteropServices.GCHandleType.Pinned);
				System.IntPtr _nameArrayAdr = _nameHandle.AddrOfPinnedObject();
				int tmpSize = NetBaseFuncLib.ReadStrFromNet(_nameArrayAdr, (System.IntPtr)((System.Int64)_array + pos));
				byte[] _nameValue = new byte[tmpSize];
				System.Buffer.BlockCopy(_nameArray, 0, _nameValue, 0, tmpSize);
				pos += _servUrl_Length * 2;
				pos += 2; // str add /0
				System.Text.UTF8Encoding _UTF8Encoding = new System.Text.UTF8Encoding();
				servUrl_ = _UTF8Encoding.GetString(_nameValue);
			    if (_nameHandle.IsAllocated) _nameHandle.Free();
			}
			else
			{
				// Empty servUrl_: pos ends just past its 2-byte count.
				pos += NetBaseFuncLib.ReadShortFromNet(ref _servUrl_Length, (System.IntPtr)((System.Int64)_array + pos));
			}
        }
        finally
        {
            // Unpins the buffer after success or after a range check throws partway through.
            if (_handle.IsAllocated) _handle.Free();
        }
	}
}
