/// <summary>
/// Decodes friend-related server replies. Each class reads its fields from a byte array at a
/// caller-supplied position and leaves pos just past what it consumed, so parseProtocol can pick
/// the class by command byte and carry on from the returned position. Fixed-size values are read
/// through NetBaseFuncLib. Strings are a 2-byte length in 2-byte units followed by the text, and
/// lists are a 2-byte count followed by that many items, each starting with its own 2-byte length.
/// Each decode pins the array for raw-pointer reads and frees that pin in a finally block, while
/// CheckRead throws IndexOutOfRangeException when a run of bytes is short.
/// </summary>
public class FriendListResponse : NetPacketResBase {
    private int rank_;
    private byte presentAll_;
    private byte beenDrewAll_;
    private int powerGet_;
    private int powerGetLimit_;
    private string selfFriendID_ = string.Empty;
    /// <summary>
    /// decode appends to this list, so a reused instance keeps earlier entries. A fresh instance,
    /// as parseProtocol creates for each frame, starts empty.
    /// </summary>
    private System.Collections.Generic.List<FriendListResponse.FriendListResponseItem> multi_ = new System.Collections.Generic.List<FriendListResponse.FriendListResponseItem>();
    public FriendListResponse() {
        // This value is the case in parseProtocol's command switch that builds this type; the
        // other response classes follow the same rule.
        cmd = 12;
    }
    public string getSelfFriendID() {
        return selfFriendID_;
    }
    public void setSelfFriendID(string v) {
        selfFriendID_ = v;
    }
    public int getRank() {
        return rank_;
    }
    public void setRank(int v) {
        rank_ = v;
    }
    public byte getPresentAll() {
        return presentAll_;
    }
    public void setPresentAll(byte v) {
        presentAll_ = v;
    }
    public byte getBeenDrewAll() {
        return beenDrewAll_;
    }
    public void setBeenDrewAll(byte v) {
        beenDrewAll_ = v;
    }
    public int getPowerGet() {
        return powerGet_;
    }
    public void setPowerGet(int v) {
        powerGet_ = v;
    }
    public int getPowerGetLimit() {
        return powerGetLimit_;
    }
    public void setPowerGetLimit(int v) {
        powerGetLimit_ = v;
    }
    /// <summary>
    /// Returns the list itself, so changes made by the caller show up in this object.
    /// </summary>
    public System.Collections.Generic.List<FriendListResponse.FriendListResponseItem> getFriendListResponseItem() {
        return multi_;
    }
    /// <summary>
    /// Bounds check shared by this class and its nested item type. It throws unless size bytes fit
    /// from pos, or if pos or size is negative.
    /// </summary>
    private static void CheckRead(byte[] buf, int pos, int size) {
        if (pos < 0 || size < 0 || pos > buf.Length - size) {
            throw new System.IndexOutOfRangeException();
        }
    }
    /// <summary>
    /// Layout: selfFriendID string, rank int, presentAll byte, beenDrewAll byte, powerGet int,
    /// powerGetLimit int, item count short, then the items.
    /// </summary>
    public void decode(byte[] buf, ref int pos) {
        System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(buf, System.Runtime.InteropServices.GCHandleType.Pinned);
        System.IntPtr ptr = handle.AddrOfPinnedObject();
        try {
            short strLen = 0;
            // Two bytes for the string length, which is peeked next so the string reader can
            // consume it together with the text.
            CheckRead(buf, pos, 2);
            NetBaseFuncLib.LookShortFromNet(ref strLen, new System.IntPtr(ptr.ToInt64() + pos));
            if (strLen > 0) {
                // E.g. pos 100 and strLen 3 need bytes 100 to 107 to exist, and pos ends at 108.
                CheckRead(buf, pos, 2 + strLen * 2);
                // Scratch sized at four bytes per unit. Only the readLen bytes the reader reports
                // are copied and decoded as UTF-8.
                byte[] strBuf = new byte[strLen * 4];
                System.Runtime.InteropServices.GCHandle strHandle = System.Runtime.InteropServices.GCHandle.Alloc(strBuf, System.Runtime.InteropServices.GCHandleType.Pinned);
                System.IntPtr strPtr = strHandle.AddrOfPinnedObject();
                int readLen = NetBaseFuncLib.ReadStrFromNet(strPtr, new System.IntPtr(ptr.ToInt64() + pos));
                byte[] strBytes = new byte[readLen];
                System.Buffer.BlockCopy(strBuf, 0, strBytes, 0, readLen);
                pos = pos + strLen * 2;
                pos = pos + 2;
                System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding();
                selfFriendID_ = utf8.GetString(strBytes);
                if (strHandle.IsAllocated) {
                    strHandle.Free();
                }
            } else {
                // A zero or negative length only steps over the 2-byte prefix and leaves
                // selfFriendID_ unchanged.
                pos = pos + NetBaseFuncLib.ReadShortFromNet(ref strLen, new System.IntPtr(ptr.ToInt64() + pos));
            }
            // 16 bytes = 4 + 1 + 1 + 4 + 4 for the fixed fields plus 2 for the item count.
            CheckRead(buf, pos, 16);
            pos = pos + NetBaseFuncLib.ReadIntFromNet(ref rank_, new System.IntPtr(ptr.ToInt64() + pos));
            pos = pos + NetBaseFuncLib.ReadCharFromNet(ref presentAll_, new System.IntPtr(ptr.ToInt64() + pos));
            pos = pos + NetBaseFuncLib.ReadCharFromNet(ref beenDrewAll_, new System.IntPtr(ptr.ToInt64() + pos));
            pos = pos + NetBaseFuncLib.ReadIntFromNet(ref powerGet_, new System.IntPtr(ptr.ToInt64() + pos));
            pos = pos + NetBaseFuncLib.ReadIntFromNet(ref powerGetLimit_, new System.IntPtr(ptr.ToInt64() + pos));
            short count = 0;
            pos = pos + NetBaseFuncLib.ReadShortFromNet(ref count, new System.IntPtr(ptr.ToInt64() + pos));
            // A zero or negative count yields no items. Each item checks its own header bytes as
            // it decodes.
            if (count > 0) {
                for (int idx = 0; idx < count; idx++) {
                    FriendListResponse.FriendListResponseItem item = new FriendListResponse.FriendListResponseItem();
                    item.decode(buf, ref pos);
                    multi_.Add(item);
                }
            }
        } finally {
            if (handle.IsAllocated) {
                handle.Free();
            }
        }
    }
    /// <summary>
    /// One list entry: a friend record preceded by a 2-byte length and a flag byte.
    /// </summary>
    public class FriendListResponseItem {
        private FriendVOResponse info_ = new FriendVOResponse();
        public FriendListResponseItem() {
        }
        public FriendVOResponse getInfo() {
            return info_;
        }
        public void setInfo(FriendVOResponse v) {
            info_ = v;
        }
        public void decode(byte[] buf, ref int pos) {
            // Pins the same array again with its own handle. That handle is freed in this method's
            // finally, separately from the outer decode's pin.
            System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(buf, System.Runtime.InteropServices.GCHandleType.Pinned);
            System.IntPtr ptr = handle.AddrOfPinnedObject();
            try {
                short itemLen = 0;
                // Three bytes cover the 2-byte item length and the flag byte. Both are read only
                // to move pos past them, and the record is decoded by FriendVOResponse.
                CheckRead(buf, pos, 3);
                pos = pos + NetBaseFuncLib.ReadShortFromNet(ref itemLen, new System.IntPtr(ptr.ToInt64() + pos));
                byte itemFlag = 0;
                pos = pos + NetBaseFuncLib.ReadCharFromNet(ref itemFlag, new System.IntPtr(ptr.ToInt64() + pos));
                // info_ is created up front and filled in place, so calling setInfo before decode
                // changes which object receives the fields.
                info_.decode(buf, ref pos);
            } finally {
                if (handle.IsAllocated) {
                    handle.Free();
                }
            }
        }
    }
}

//------------------------------------------请求好友体力-----------------------------------------------------------
public class FriendEnergyResponse : NetPacketResBase {
    private byte type_;
    private int energy_;
    private int powerGet_;
    private int powerGetLimit_;
    /// <summary>
    /// Appended to by decode, one entry per counted item.
    /// </summary>
    private System.Collections.Generic.List<FriendEnergyResponse.FriendEnergyResponseItem> multi_ = new System.Collections.Generic.List<FriendEnergyResponse.FriendEnergyResponseItem>();
    public FriendEnergyResponse() {
        cmd = 13;
    }
    public byte getType() {
        return type_;
    }
    public void setType(byte v) {
        type_ = v;
    }
    public int getEnergy() {
        return energy_;
    }
    public void setEnergy(int v) {
        energy_ = v;
    }
    public int getPowerGet() {
        return powerGet_;
    }
    public void setPowerGet(int v) {
        powerGet_ = v;
    }
    public int getPowerGetLimit() {
        return powerGetLimit_;
    }
    public void setPowerGetLimit(int v) {
        powerGetLimit_ = v;
    }
    public System.Collections.Generic.List<FriendEnergyResponse.FriendEnergyResponseItem> getFriendEnergyResponseItem() {
        return multi_;
    }
    private static void CheckRead(byte[] buf, int pos, int size) {
        if (pos < 0 || size < 0 || pos > buf.Length - size) {
            throw new System.IndexOutOfRangeException();
        }
    }
    /// <summary>
    /// Layout: type byte, then energy, powerGet and powerGetLimit ints, an item count short, then
    /// the items.
    /// </summary>
    public void decode(byte[] buf, ref int pos) {
        System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(buf, System.Runtime.InteropServices.GCHandleType.Pinned);
        System.IntPtr ptr = handle.AddrOfPinnedObject();
        try {
            // 15 bytes = 1 + 4 + 4 + 4 for the fixed fields and 2 for the count.
            CheckRead(buf, pos, 15);
            pos = pos + NetBaseFuncLib.ReadCharFromNet(ref type_, new System.IntPtr(ptr.ToInt64() + pos));
            pos = pos + NetBaseFuncLib.ReadIntFromNet(ref energy_, new System.IntPtr(ptr.ToInt64() + pos));
            pos = pos + NetBaseFuncLib.ReadIntFromNet(ref powerGet_, new System.IntPtr(ptr.ToInt64() + pos));
            pos = pos + NetBaseFuncLib.ReadIntFromNet(ref powerGetLimit_, new System.IntPtr(ptr.ToInt64() + pos));
            short count = 0;
            pos = pos + NetBaseFuncLib.ReadShortFromNet(ref count, new System.IntPtr(ptr.ToInt64() + pos));
            // A zero or negative count leaves the list as it was.
            if (count > 0) {
                for (int idx = 0; idx < count; idx++) {
                    FriendEnergyResponse.FriendEnergyResponseItem item = new FriendEnergyResponse.FriendEnergyResponseItem();
                    item.decode(buf, ref pos);
                    multi_.Add(item);
                }
            }
        } finally {
            if (handle.IsAllocated) {
                handle.Free();
            }
        }
    }
    /// <summary>
    /// One entry, holding only a friend ID string after a 2-byte item length.
    /// </summary>
    public class FriendEnergyResponseItem {
        private string friendID_ = string.Empty;
        public FriendEnergyResponseItem() {
        }
        public string getFriendID() {
            return friendID_;
        }
        public void setFriendID(string v) {
            friendID_ = v;
        }
        public void decode(byte[] buf, ref int pos) {
            System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(buf, System.Runtime.InteropServices.GCHandleType.Pinned);
            System.IntPtr ptr = handle.AddrOfPinnedObject();
            try {
                short itemLen = 0;
                // Four bytes: the 2-byte item length, read only to advance pos, and the string's
                // 2-byte length peeked below.
                CheckRead(buf, pos, 4);
                pos = pos + NetBaseFuncLib.ReadShortFromNet(ref itemLen, new System.IntPtr(ptr.ToInt64() + pos));
                short strLen = 0;
                // The peek leaves pos on the prefix, and both branches below consume it.
                NetBaseFuncLib.LookShortFromNet(ref strLen, new System.IntPtr(ptr.ToInt64() + pos));
                if (strLen > 0) {
                    // Bytes needed are the prefix plus two per unit; e.g. strLen 4 requires 10.
                    CheckRead(buf, pos, 2 + strLen * 2);
                    byte[] strBuf = new byte[strLen * 4];
                    System.Runtime.InteropServices.GCHandle strHandle = System.Runtime.InteropServices.GCHandle.Alloc(strBuf, System.Runtime.InteropServices.GCHandleType.Pinned);
                    System.IntPtr strPtr = strHandle.AddrOfPinnedObject();
                    int readLen = NetBaseFuncLib.ReadStrFromNet(strPtr, new System.IntPtr(ptr.ToInt64() + pos));
                    byte[] strBytes = new byte[readLen];
                    System.Buffer.BlockCopy(strBuf, 0, strBytes, 0, readLen);
                    pos = pos + strLen * 2;
                    pos = pos + 2;
                    System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding();
                    friendID_ = utf8.GetString(strBytes);
                    if (strHandle.IsAllocated) {
                        strHandle.Free();
                    }
                } else {
                    // A zero or negative length leaves friendID_ at its previous value.
                    pos = pos + NetBaseFuncLib.ReadShortFromNet(ref strLen, new System.IntPtr(ptr.ToInt64() + pos));
                }
            } finally {
                if (handle.IsAllocated) {
                    handle.Free();
                }
            }
        }
    }
}

//------------------------------------------请求加入好友-----------------------------------------------------------
public class AddFriendResponse : NetPacketResBase {
    /// <summary>
    /// Created up front and filled in place by decode.
    /// </summary>
    private FriendVOResponse addFriend_ = new FriendVOResponse();
    public AddFriendResponse() {
        cmd = 14;
    }
    public FriendVOResponse getAddFriend() {
        return addFriend_;
    }
    public void setAddFriend(FriendVOResponse v) {
        addFriend_ = v;
    }
    private static void CheckRead(byte[] buf, int pos, int size) {
        if (pos < 0 || size < 0 || pos > buf.Length - size) {
            throw new System.IndexOutOfRangeException();
        }
    }
    /// <summary>
    /// One flag byte, read only to move past it, then the friend record.
    /// </summary>
    public void decode(byte[] buf, ref int pos) {
        System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(buf, System.Runtime.InteropServices.GCHandleType.Pinned);
        System.IntPtr ptr = handle.AddrOfPinnedObject();
        try {
            byte flag = 0;
            CheckRead(buf, pos, 1);
            pos = pos + NetBaseFuncLib.ReadCharFromNet(ref flag, new System.IntPtr(ptr.ToInt64() + pos));
            addFriend_.decode(buf, ref pos);
        } finally {
            if (handle.IsAllocated) {
                handle.Free();
            }
        }
    }
}

//------------------------------------------好友送赠送返回体力-----------------------------------------------------------
public class FriendBackPresentResponse : NetPacketResBase {
    public FriendBackPresentResponse() {
        cmd = 15;
    }
    /// <summary>
    /// Reads no fields, so pos comes back unchanged.
    /// </summary>
    public void decode(byte[] buf, ref int pos) {
        System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(buf, System.Runtime.InteropServices.GCHandleType.Pinned);
        System.IntPtr ptr = handle.AddrOfPinnedObject();
        try {
        } finally {
            if (handle.IsAllocated) {
                handle.Free();
            }
        }
    }
}

//------------------------------------------请求好友消息-----------------------------------------------------------
public class FriendMsgResponse : NetPacketResBase {
    private long uid_;
    /// <summary>
    /// Appended to by decode; getFriendMsgResponseItem returns this same list.
    /// </summary>
    private System.Collections.Generic.List<FriendMsgResponse.FriendMsgResponseItem> multi_ = new System.Collections.Generic.List<FriendMsgResponse.FriendMsgResponseItem>();
    public FriendMsgResponse() {
        cmd = 16;
    }
    public long getUid() {
        return uid_;
    }
    public void setUid(long v) {
        uid_ = v;
    }
    public System.Collections.Generic.List<FriendMsgResponse.FriendMsgResponseItem> getFriendMsgResponseItem() {
        return multi_;
    }
    private static void CheckRead(byte[] buf, int pos, int size) {
        if (pos < 0 || size < 0 || pos > buf.Length - size) {
            throw new System.IndexOutOfRangeException();
        }
    }
    /// <summary>
    /// Layout: uid long, item count short, then the items.
    /// </summary>
    public void decode(byte[] buf, ref int pos) {
        System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(buf, System.Runtime.InteropServices.GCHandleType.Pinned);
        System.IntPtr ptr = handle.AddrOfPinnedObject();
        try {
            // 10 bytes = 8 for uid plus 2 for the count.
            CheckRead(buf, pos, 10);
            pos = pos + NetBaseFuncLib.ReadInt64FromNet(ref uid_, new System.IntPtr(ptr.ToInt64() + pos));
            short count = 0;
            pos = pos + NetBaseFuncLib.ReadShortFromNet(ref count, new System.IntPtr(ptr.ToInt64() + pos));
            if (count > 0) {
                for (int idx = 0; idx < count; idx++) {
                    FriendMsgResponse.FriendMsgResponseItem item = new FriendMsgResponse.FriendMsgResponseItem();
                    item.decode(buf, ref pos);
                    multi_.Add(item);
                }
            }
        } finally {
            if (handle.IsAllocated) {
                handle.Free();
            }
        }
    }
    /// <summary>
    /// One message: a 2-byte item length, mailID long, friend ID, time and text strings, then type
    /// and haveRead bytes.
    /// </summary>
    public class FriendMsgResponseItem {
        private long mailID_;
        private byte type_;
        private byte haveRead_;
        private string friendID_ = string.Empty;
        private string time_ = string.Empty;
        private string msg_ = string.Empty;
        public FriendMsgResponseItem() {
        }
        public long getMailID() {
            return mailID_;
        }
        public void setMailID(long v) {
            mailID_ = v;
        }
        public string getFriendID() {
            return friendID_;
        }
        public void setFriendID(string v) {
            friendID_ = v;
        }
        public string getTime() {
            return time_;
        }
        public void setTime(string v) {
            time_ = v;
        }
        public string getMsg() {
            return msg_;
        }
        public void setMsg(string v) {
            msg_ = v;
        }
        public byte getType() {
            return type_;
        }
        public void setType(byte v) {
            type_ = v;
        }
        public byte getHaveRead() {
            return haveRead_;
        }
        public void setHaveRead(byte v) {
            haveRead_ = v;
        }
        public void decode(byte[] buf, ref int pos) {
            System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(buf, System.Runtime.InteropServices.GCHandleType.Pinned);
            System.IntPtr ptr = handle.AddrOfPinnedObject();
            try {
                short itemLen = 0;
                // 12 bytes = 2 for the item length, 8 for mailID and 2 for the friend ID's length
                // prefix. The later strings and bytes get their own checks because their offsets
                // depend on the string lengths before them.
                CheckRead(buf, pos, 12);
                pos = pos + NetBaseFuncLib.ReadShortFromNet(ref itemLen, new System.IntPtr(ptr.ToInt64() + pos));
                pos = pos + NetBaseFuncLib.ReadInt64FromNet(ref mailID_, new System.IntPtr(ptr.ToInt64() + pos));
                short idLen = 0;
                NetBaseFuncLib.LookShortFromNet(ref idLen, new System.IntPtr(ptr.ToInt64() + pos));
                if (idLen > 0) {
                    // E.g. idLen 6 needs 14 bytes from pos, and pos moves 12 + 2 = 14.
                    CheckRead(buf, pos, 2 + idLen * 2);
                    byte[] idBuf = new byte[idLen * 4];
                    System.Runtime.InteropServices.GCHandle idHandle = System.Runtime.InteropServices.GCHandle.Alloc(idBuf, System.Runtime.InteropServices.GCHandleType.Pinned);
                    System.IntPtr idPtr = idHandle.AddrOfPinnedObject();
                    int idReadLen = NetBaseFuncLib.ReadStrFromNet(idPtr, new System.IntPtr(ptr.ToInt64() + pos));
                    byte[] idBytes = new byte[idReadLen];
                    System.Buffer.BlockCopy(idBuf, 0, idBytes, 0, idReadLen);
                    pos = pos + idLen * 2;
                    pos = pos + 2;
                    System.Text.UTF8Encoding idUtf8 = new System.Text.UTF8Encoding();
                    friendID_ = idUtf8.GetString(idBytes);
                    if (idHandle.IsAllocated) {
                        idHandle.Free();
                    }
                } else {
                    pos = pos + NetBaseFuncLib.ReadShortFromNet(ref idLen, new System.IntPtr(ptr.ToInt64() + pos));
                }
                short timeLen = 0;
                // Where this prefix sits depends on the friend ID's length, so it is checked here
                // rather than in the first check.
                CheckRead(buf, pos, 2);
                NetBaseFuncLib.LookShortFromNet(ref timeLen, new System.IntPtr(ptr.ToInt64() + pos));
                if (timeLen > 0) {
                    // Same length rule as the friend ID; time_ keeps the text as received.
                    CheckRead(buf, pos, 2 + timeLen * 2);
                    byte[] timeBuf = new byte[timeLen * 4];
                    System.Runtime.InteropServices.GCHandle timeHandle = System.Runtime.InteropServices.GCHandle.Alloc(timeBuf, System.Runtime.InteropServices.GCHandleType.Pinned);
                    System.IntPtr timePtr = timeHandle.AddrOfPinnedObject();
                    int timeReadLen = NetBaseFuncLib.ReadStrFromNet(timePtr, new System.IntPtr(ptr.ToInt64() + pos));
                    byte[] timeBytes = new byte[timeReadLen];
                    System.Buffer.BlockCopy(timeBuf, 0, timeBytes, 0, timeReadLen);
                    pos = pos + timeLen * 2;
                    pos = pos + 2;
                    System.Text.UTF8Encoding timeUtf8 = new System.Text.UTF8Encoding();
                    time_ = timeUtf8.GetString(timeBytes);
                    if (timeHandle.IsAllocated) {
                        timeHandle.Free();
                    }
                } else {
                    pos = pos + NetBaseFuncLib.ReadShortFromNet(ref timeLen, new System.IntPtr(ptr.ToInt64() + pos));
                }
                short msgLen = 0;
                // The offset now depends on both earlier strings, so the message length is checked
                // again.
                CheckRead(buf, pos, 2);
                NetBaseFuncLib.LookShortFromNet(ref msgLen, new System.IntPtr(ptr.ToInt64() + pos));
                // A zero or negative length steps over the prefix and leaves msg_ unchanged.
                if (msgLen > 0) {
                    CheckRead(buf, pos, 2 + msgLen * 2);
                    byte[] msgBuf = new byte[msgLen * 4];
                    System.Runtime.InteropServices.GCHandle msgHandle = System.Runtime.InteropServices.GCHandle.Alloc(msgBuf, System.Runtime.InteropServices.GCHandleType.Pinned);
                    System.IntPtr msgPtr = msgHandle.AddrOfPinnedObject();
                    int msgReadLen = NetBaseFuncLib.ReadStrFromNet(msgPtr, new System.IntPtr(ptr.ToInt64() + pos));
                    byte[] msgBytes = new byte[msgReadLen];
                    System.Buffer.BlockCopy(msgBuf, 0, msgBytes, 0, msgReadLen);
                    pos = pos + msgLen * 2;
                    pos = pos + 2;
                    System.Text.UTF8Encoding msgUtf8 = new System.Text.UTF8Encoding();
                    msg_ = msgUtf8.GetString(msgBytes);
                    if (msgHandle.IsAllocated) {
                        msgHandle.Free();
                    }
                } else {
                    pos = pos + NetBaseFuncLib.ReadShortFromNet(ref msgLen, new System.IntPtr(ptr.ToInt64() + pos));
                }
                // The last two bytes, type then haveRead.
                CheckRead(buf, pos, 2);
                pos = pos + NetBaseFuncLib.ReadCharFromNet(ref type_, new System.IntPtr(ptr.ToInt64() + pos));
                pos = pos + NetBaseFuncLib.ReadCharFromNet(ref haveRead_, new System.IntPtr(ptr.ToInt64() + pos));
            } finally {
                if (handle.IsAllocated) {
                    handle.Free();
                }
            }
        }
    }
}

//------------------------------------------请求读取好友消息-----------------------------------------------------------
public class ReadFriendMsgResponse : NetPacketResBase {
    public ReadFriendMsgResponse() {
        cmd = 40;
    }
    /// <summary>
    /// Like FriendBackPresentResponse, this reads nothing and leaves pos unchanged.
    /// </summary>
    public void decode(byte[] buf, ref int pos) {
        System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(buf, System.Runtime.InteropServices.GCHandleType.Pinned);
        System.IntPtr ptr = handle.AddrOfPinnedObject();
        try {
        } finally {
            if (handle.IsAllocated) {
                handle.Free();
            }
        }
    }
}
