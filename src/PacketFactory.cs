using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

    /// <summary>
    /// Holds a decoded response with cmd 18. decode fills the fields from a network buffer in the
    /// wire order isReg_, gold_, gem_, lastGateId_, heroNum_, then saveTimeStamp_. The getters and
    /// setters only read or replace the stored values.
    /// </summary>
    public class ArchivedInfoResponse : NetPacketResBase
    {
        /// <summary>
        /// Read with ReadCharFromNet, so it takes the single-byte slot at the start of the payload,
        /// before the four ints.
        /// </summary>
        private byte isReg_ = 0;
        private int gold_ = 0;
        private int gem_ = 0;
        private int lastGateId_ = 0;
        private int heroNum_ = 0;
        /// <summary>
        /// Starts as string.Empty and keeps its previous value when the wire length prefix is zero
        /// or negative.
        /// </summary>
        private string saveTimeStamp_ = string.Empty;
        public ArchivedInfoResponse()
        {
            // Each response class here sets its own cmd value in its constructor: 18, 19, 20, 21,
            // 22, 25, 26, 27 and 30. The nested item classes set none.
            this.cmd = 18;
        }
        public byte getIsReg()
        {
            return isReg_;
        }
        public void setIsReg(byte v)
        {
            isReg_=v;
        }
        public int getGold()
        {
            return gold_;
        }
        public void setGold(int v)
        {
            gold_=v;
        }
        public int getGem()
        {
            return gem_;
        }
        public void setGem(int v)
        {
            gem_=v;
        }
        public int getLastGateId()
        {
            return lastGateId_;
        }
        public void setLastGateId(int v)
        {
            lastGateId_=v;
        }
        public int getHeroNum()
        {
            return heroNum_;
        }
        public void setHeroNum(int v)
        {
            heroNum_=v;
        }
        public string getSaveTimeStamp()
        {
            return saveTimeStamp_;
        }
        public void setSaveTimeStamp(string v)
        {
            saveTimeStamp_=v;
        }
        /// <summary>
        /// Decodes the fields starting at pos and leaves pos just past the last byte consumed, so a
        /// caller can decode a following structure from the same buffer. On entry, pos must point
        /// at the first field.
        /// </summary>
        public void decode( byte[] buf, ref int pos ) { 
            // The array is pinned so its address stays fixed while the reader functions are handed
            // raw pointers into it. The finally block releases the pin even when a read throws.
            GCHandle hObject = GCHandle.Alloc(buf, GCHandleType.Pinned);
            IntPtr _ptr = hObject.AddrOfPinnedObject();
            try {
                // Every read targets the pinned base address plus the current pos, and pos grows
                // by the count each reader returns. The reads must therefore stay in wire order,
                // because swapping two lines shifts every later field.
                pos+= NetBaseFuncLib.ReadCharFromNet(ref isReg_,new IntPtr(_ptr.ToInt64()+pos));
                pos+= NetBaseFuncLib.ReadIntFromNet(ref gold_,new IntPtr(_ptr.ToInt64()+pos));
                pos+= NetBaseFuncLib.ReadIntFromNet(ref gem_,new IntPtr(_ptr.ToInt64()+pos));
                pos+= NetBaseFuncLib.ReadIntFromNet(ref lastGateId_,new IntPtr(_ptr.ToInt64()+pos));
                pos+= NetBaseFuncLib.ReadIntFromNet(ref heroNum_,new IntPtr(_ptr.ToInt64()+pos));
                // A string on the wire is a short length prefix followed by the payload. The
                // prefix counts two-byte units, as the advance of stringLen * 2 below shows.
                short stringLen = 0;
                // Peeks at the prefix without moving pos, because in the positive branch
                // ReadStrFromNet reads the prefix and the payload together from this same pos.
                NetBaseFuncLib.LookShortFromNet( ref stringLen, new IntPtr(_ptr.ToInt64() + pos));
                if (stringLen > 0)
                {
                    // Given the full span the string takes, prefix plus payload. For stringLen 5
                    // that is 2 + 10 = 12 bytes from pos.
                    ProtocolParseImpl.CheckRead(buf, pos, 2 + stringLen * 2);
                    // Scratch space of four bytes per length unit, pinned below so ReadStrFromNet
                    // can write through a raw pointer. For stringLen 5 this is a 20-byte buffer.
                    byte[] stringBuf = new byte[stringLen * 4];
                    GCHandle stringHandle = GCHandle.Alloc(stringBuf, GCHandleType.Pinned);
                    IntPtr offsetPtr = stringHandle.AddrOfPinnedObject();
                    // Reads from pos, where the prefix still sits, and returns realLen, the number
                    // of bytes it placed in stringBuf.
                    int realLen = NetBaseFuncLib.ReadStrFromNet(offsetPtr, new IntPtr(_ptr.ToInt64() + pos));                    
                    // Only the realLen bytes actually written are copied out, so the unused tail
                    // of stringBuf never reaches the UTF-8 decoder.
                    byte[] tempBuffer = new byte[realLen];
                    System.Buffer.BlockCopy(stringBuf, 0, tempBuffer, 0, realLen);
                    // pos moves over the payload and then the 2-byte prefix. With stringLen 5, pos
                    // advances by 10 + 2 = 12, the same span passed to CheckRead.
                    pos += stringLen * 2;
                    pos += 2;
                    UTF8Encoding utf8 = new UTF8Encoding();
                    // Decodes the copied bytes as UTF-8 and replaces any earlier value of the
                    // field.
                    saveTimeStamp_ = utf8.GetString(tempBuffer);
                    if (stringHandle.IsAllocated)
                        stringHandle.Free();

                }
                else
                {
                    // For a zero or negative prefix, only the prefix itself is consumed, by the
                    // size ReadShortFromNet returns, and saveTimeStamp_ keeps its earlier value.
                    pos += NetBaseFuncLib.ReadShortFromNet(ref stringLen, new IntPtr(_ptr.ToInt64() + pos));
                }

            }finally{
                // IsAllocated guards Free so the pin taken at the top is released exactly once.
                if (hObject.IsAllocated)
                    hObject.Free();
            }
        }
    }
    /// <summary>
    /// Response with cmd 19 whose payload is a single length-prefixed string stored in
    /// saveTimeStamp_.
    /// </summary>
    public class UploadArchivedResponse : NetPacketResBase
    {
        private string saveTimeStamp_ = string.Empty;
        public UploadArchivedResponse()
        {
            this.cmd = 19;
        }
        public string getSaveTimeStamp()
        {
            return saveTimeStamp_;
        }
        public void setSaveTimeStamp(string v)
        {
            saveTimeStamp_=v;
        }
        /// <summary>
        /// Reads one length-prefixed string at pos and nothing else, so pos ends right after that
        /// string, or right after its prefix when the string is empty.
        /// </summary>
        public void decode( byte[] buf, ref int pos ) { 
            GCHandle hObject = GCHandle.Alloc(buf, GCHandleType.Pinned);
            IntPtr _ptr = hObject.AddrOfPinnedObject();
            try {
                short stringLen = 0;
                // Peeks the prefix while leaving pos on it, because the read below starts from the
                // prefix.
                NetBaseFuncLib.LookShortFromNet( ref stringLen, new IntPtr(_ptr.ToInt64() + pos));
                if (stringLen > 0)
                {
                    // The span checked covers the prefix and the payload. A prefix of 1 gives 2 +
                    // 2 = 4 bytes.
                    ProtocolParseImpl.CheckRead(buf, pos, 2 + stringLen * 2);
                    // Sized at four bytes per length unit, so a prefix of 1 gives 4 bytes of room
                    // for ReadStrFromNet to fill.
                    byte[] stringBuf = new byte[stringLen * 4];
                    GCHandle stringHandle = GCHandle.Alloc(stringBuf, GCHandleType.Pinned);
                    IntPtr offsetPtr = stringHandle.AddrOfPinnedObject();
                    // realLen is how many of those scratch bytes were filled. Only that many are
                    // copied and decoded.
                    int realLen = NetBaseFuncLib.ReadStrFromNet(offsetPtr, new IntPtr(_ptr.ToInt64() + pos));                    
                    byte[] tempBuffer = new byte[realLen];
                    System.Buffer.BlockCopy(stringBuf, 0, tempBuffer, 0, realLen);
                    // Together with the next line, this leaves pos at the start position plus 2 +
                    // stringLen * 2.
                    pos += stringLen * 2;
                    pos += 2;
                    UTF8Encoding utf8 = new UTF8Encoding();
                    saveTimeStamp_ = utf8.GetString(tempBuffer);
                    if (stringHandle.IsAllocated)
                        stringHandle.Free();

                }
                else
                {
                    // With a prefix of 0, pos moves only past the prefix and saveTimeStamp_ stays
                    // as it was, string.Empty on a fresh instance.
                    pos += NetBaseFuncLib.ReadShortFromNet(ref stringLen, new IntPtr(_ptr.ToInt64() + pos));
                }

            }finally{
                if (hObject.IsAllocated)
                    hObject.Free();
            }
        }
    }
    /// <summary>
    /// Response with cmd 20 carrying the string saveTimeStamp_ followed by a block of raw bytes
    /// kept in clientData_.
    /// </summary>
    public class DownArchivedResponse : NetPacketResBase
    {
        /// <summary>
        /// Null on a fresh instance until decode reads a positive byte count. getClientData returns
        /// this array itself, so changes made by a caller show up here.
        /// </summary>
        private byte[] clientData_;
        private string saveTimeStamp_ = string.Empty;
        public DownArchivedResponse()
        {
            this.cmd = 20;
        }
        public string getSaveTimeStamp()
        {
            return saveTimeStamp_;
        }
        public void setSaveTimeStamp(string v)
        {
            saveTimeStamp_=v;
        }
        public byte[] getClientData()
        {
            return clientData_;
        }
        public void setClientData(byte[] v)
        {
            clientData_=v;
        }
        /// <summary>
        /// The wire order is the string first, then an int byte count and that many raw bytes. The
        /// order of the getters does not reflect the wire order.
        /// </summary>
        public void decode( byte[] buf, ref int pos ) { 
            GCHandle hObject = GCHandle.Alloc(buf, GCHandleType.Pinned);
            IntPtr _ptr = hObject.AddrOfPinnedObject();
            try {
                short stringLen = 0;
                // Peeks the string prefix while leaving pos in place, as the positive branch reads
                // from the prefix onward.
                NetBaseFuncLib.LookShortFromNet( ref stringLen, new IntPtr(_ptr.ToInt64() + pos));
                if (stringLen > 0)
                {
                    // For a prefix of 4, 2 + 8 = 10 bytes from pos are passed for checking.
                    ProtocolParseImpl.CheckRead(buf, pos, 2 + stringLen * 2);
                    byte[] stringBuf = new byte[stringLen * 4];
                    GCHandle stringHandle = GCHandle.Alloc(stringBuf, GCHandleType.Pinned);
                    IntPtr offsetPtr = stringHandle.AddrOfPinnedObject();
                    int realLen = NetBaseFuncLib.ReadStrFromNet(offsetPtr, new IntPtr(_ptr.ToInt64() + pos));                    
                    byte[] tempBuffer = new byte[realLen];
                    System.Buffer.BlockCopy(stringBuf, 0, tempBuffer, 0, realLen);
                    // After this and the next line, pos sits on the int byte count of clientData_.
                    pos += stringLen * 2;
                    pos += 2;
                    UTF8Encoding utf8 = new UTF8Encoding();
                    saveTimeStamp_ = utf8.GetString(tempBuffer);
                    if (stringHandle.IsAllocated)
                        stringHandle.Free();

                }
                else
                {
                    // An empty string still consumes its prefix so that the byte count below is
                    // read from the right offset.
                    pos += NetBaseFuncLib.ReadShortFromNet(ref stringLen, new IntPtr(_ptr.ToInt64() + pos));
                }
                // Unlike the string prefix, this count is read as an int, so its slot is
                // int-sized.
                int _varylen_clientData = 0;
                pos+= NetBaseFuncLib.ReadIntFromNet(ref _varylen_clientData,new IntPtr(_ptr.ToInt64()+pos));
                // A zero or negative count means no bytes follow, and clientData_ keeps its
                // previous value.
                if(_varylen_clientData>0){
                    // The check starts at pos, which now sits after the count. A count of 300
                    // checks the 300 bytes that follow it.
                    ProtocolParseImpl.CheckRead(buf, pos, _varylen_clientData);
                    // A fresh array is created on each decode, so an array handed out earlier by
                    // getClientData is not overwritten.
                    clientData_= new Byte[_varylen_clientData];
                    // Pinned so ReadMemFromNet can copy straight into it through vlPtr. The handle
                    // is freed right after the copy.
                    GCHandle vlHandle = GCHandle.Alloc(clientData_, GCHandleType.Pinned);
                    IntPtr vlPtr = vlHandle.AddrOfPinnedObject();
                    // pos advances by the count ReadMemFromNet returns, which leaves it just past
                    // the raw block.
                    pos+= NetBaseFuncLib.ReadMemFromNet(vlPtr,new IntPtr(_ptr.ToInt64()+pos),_varylen_clientData);
                    if(vlHandle .IsAllocated) 
                        vlHandle.Free();
                }
            }finally{
                if (hObject.IsAllocated)
                    hObject.Free();
            }
        }
    }
    /// <summary>
    /// Response with cmd 21: three single-byte fields, two ints, then a short-counted list of
    /// DaySignInfoResponseItem entries.
    /// </summary>
    public class DaySignInfoResponse : NetPacketResBase
    {
        private byte lastSignDay_ = 0;
        private byte todaySign_ = 0;
        private byte repairCount_ = 0;
        private int priceType_ = 0;
        private int price_ = 0;
        /// <summary>
        /// Filled by decode and returned by reference from getDaySignInfoResponseItem, so callers
        /// see, and can change, this same list.
        /// </summary>
        private List<DaySignInfoResponseItem> multi_ = new List<DaySignInfoResponseItem>();
        public DaySignInfoResponse()
        {
            this.cmd = 21;
        }
        public byte getLastSignDay()
        {
            return lastSignDay_;
        }
        public void setLastSignDay(byte v)
        {
            lastSignDay_=v;
        }
        public byte getTodaySign()
        {
            return todaySign_;
        }
        public void setTodaySign(byte v)
        {
            todaySign_=v;
        }
        public byte getRepairCount()
        {
            return repairCount_;
        }
        public void setRepairCount(byte v)
        {
            repairCount_=v;
        }
        public int getPriceType()
        {
            return priceType_;
        }
        public void setPriceType(int v)
        {
            priceType_=v;
        }
        public int getPrice()
        {
            return price_;
        }
        public void setPrice(int v)
        {
            price_=v;
        }
        public List<DaySignInfoResponseItem> getDaySignInfoResponseItem()
        {
            return multi_;
        }
        public void decode( byte[] buf, ref int pos ) { 
            GCHandle hObject = GCHandle.Alloc(buf, GCHandleType.Pinned);
            IntPtr _ptr = hObject.AddrOfPinnedObject();
            try {
                // The three byte fields come first, in the order lastSignDay_, todaySign_,
                // repairCount_. The two ints priceType_ and price_ follow.
                pos+= NetBaseFuncLib.ReadCharFromNet(ref lastSignDay_,new IntPtr(_ptr.ToInt64()+pos));
                pos+= NetBaseFuncLib.ReadCharFromNet(ref todaySign_,new IntPtr(_ptr.ToInt64()+pos));
                pos+= NetBaseFuncLib.ReadCharFromNet(ref repairCount_,new IntPtr(_ptr.ToInt64()+pos));
                pos+= NetBaseFuncLib.ReadIntFromNet(ref priceType_,new IntPtr(_ptr.ToInt64()+pos));
                pos+= NetBaseFuncLib.ReadIntFromNet(ref price_,new IntPtr(_ptr.ToInt64()+pos));
                // The item count is a short, so it can list at most 32767 items. A zero or
                // negative count adds none.
                short _multi_count = 0;
                pos+= NetBaseFuncLib.ReadShortFromNet(ref _multi_count,new IntPtr(_ptr.ToInt64()+pos));
                if(_multi_count > 0) {
                    // Each item decodes from the shared buf and moves the same pos forward, so the
                    // items must be parsed one after another in wire order.
                    for(int _i_multi_=0; _i_multi_<_multi_count;_i_multi_++){
                        DaySignInfoResponseItem tmp_multi = new DaySignInfoResponseItem();
                        tmp_multi.decode(buf, ref pos);
                        // Items are appended without clearing multi_, so a second decode on the
                        // same instance adds its items after the earlier ones.
                        multi_.Add(tmp_multi);
                    }
                }
            }finally{
                if (hObject.IsAllocated)
                    hObject.Free();
            }
        }
        /// <summary>
        /// One entry of the list. Its decode continues from whatever pos the parent has reached and
        /// hands the advanced pos back.
        /// </summary>
        public class DaySignInfoResponseItem{
            private int itemID_ = 0;
            private byte boxIdx_ = 0;
            public DaySignInfoResponseItem(){
            }
            public int getItemID()
            {
                return itemID_;
            }
            public void setItemID(int v)
            {
                itemID_=v;
            }
            public byte getBoxIdx()
            {
                return boxIdx_;
            }
            public void setBoxIdx(byte v)
            {
                boxIdx_=v;
            }
            public void decode( byte[] buf, ref int pos )
            {
                // The item pins buf on its own, because its public decode can be called without
                // the parent's pin. While the parent's pin also exists, the array stays pinned
                // until both handles are freed.
                GCHandle hObject = GCHandle.Alloc(buf, GCHandleType.Pinned);
                IntPtr _ptr = hObject.AddrOfPinnedObject();
                try {
                    // Each item starts with a short that is read into size. pos steps over it
                    // before the item's own fields.
                    short size=0;
                    pos += NetBaseFuncLib.ReadShortFromNet(ref size,new IntPtr(_ptr.ToInt64()+pos));
                    // itemID_ is read before boxIdx_, so the item's int precedes its byte on the
                    // wire.
                    pos+= NetBaseFuncLib.ReadIntFromNet(ref itemID_,new IntPtr(_ptr.ToInt64()+pos));
                    pos+= NetBaseFuncLib.ReadCharFromNet(ref boxIdx_,new IntPtr(_ptr.ToInt64()+pos));
                }finally{
                    if (hObject.IsAllocated)
                        hObject.Free();
                }
            }
        }
    }
    /// <summary>
    /// Response with cmd 22: one byte and then four ints, all fixed-size, with no strings or lists.
    /// </summary>
    public class DaySignResponse : NetPacketResBase
    {
        private byte type_ = 0;
        private int priceType_ = 0;
        private int price_ = 0;
        private int itemID_ = 0;
        private int itemNum_ = 0;
        public DaySignResponse()
        {
            this.cmd = 22;
        }
        public byte getType()
        {
            return type_;
        }
        public void setType(byte v)
        {
            type_=v;
        }
        public int getPriceType()
        {
            return priceType_;
        }
        public void setPriceType(int v)
        {
            priceType_=v;
        }
        public int getPrice()
        {
            return price_;
        }
        public void setPrice(int v)
        {
            price_=v;
        }
        public int getItemID()
        {
            return itemID_;
        }
        public void setItemID(int v)
        {
            itemID_=v;
        }
        public int getItemNum()
        {
            return itemNum_;
        }
        public void setItemNum(int v)
        {
            itemNum_=v;
        }
        /// <summary>
        /// With no length prefixes, decode has no branches. pos advances by the sum of the five
        /// reader results, in the order type_, priceType_, price_, itemID_, itemNum_.
        /// </summary>
        public void decode( byte[] buf, ref int pos ) { 
            GCHandle hObject = GCHandle.Alloc(buf, GCHandleType.Pinned);
            IntPtr _ptr = hObject.AddrOfPinnedObject();
            try {
                pos+= NetBaseFuncLib.ReadCharFromNet(ref type_,new IntPtr(_ptr.ToInt64()+pos));
                pos+= NetBaseFuncLib.ReadIntFromNet(ref priceType_,new IntPtr(_ptr.ToInt64()+pos));
                pos+= NetBaseFuncLib.ReadIntFromNet(ref price_,new IntPtr(_ptr.ToInt64()+pos));
                pos+= NetBaseFuncLib.ReadIntFromNet(ref itemID_,new IntPtr(_ptr.ToInt64()+pos));
                pos+= NetBaseFuncLib.ReadIntFromNet(ref itemNum_,new IntPtr(_ptr.ToInt64()+pos));
            }finally{
                if (hObject.IsAllocated)
                    hObject.Free();
            }
        }
    }
    /// <summary>
    /// Response with cmd 25 holding three length-prefixed strings and a 64-bit order id.
    /// </summary>
    public class PayRequestInfoResponse : NetPacketResBase
    {
        private long orderId_ = 0;
        private string payUrl_ = string.Empty;
        private string reserved1_ = string.Empty;
        private string reserved2_ = string.Empty;
        public PayRequestInfoResponse()
        {
            this.cmd = 25;
        }
        public string getPayUrl()
        {
            return payUrl_;
        }
        public void setPayUrl(string v)
        {
            payUrl_=v;
        }
        public long getOrderId()
        {
            return orderId_;
        }
        public void setOrderId(long v)
        {
            orderId_=v;
        }
        public string getReserved1()
        {
            return reserved1_;
        }
        public void setReserved1(string v)
        {
            reserved1_=v;
        }
        public string getReserved2()
        {
            return reserved2_;
        }
        public void setReserved2(string v)
        {
            reserved2_=v;
        }
        /// <summary>
        /// The wire order is payUrl_, orderId_, reserved1_, reserved2_, which differs from the
        /// getter order. Each string block peeks its own prefix at the pos left by the field before
        /// it.
        /// </summary>
        public void decode( byte[] buf, ref int pos ) { 
            GCHandle hObject = GCHandle.Alloc(buf, GCHandleType.Pinned);
            IntPtr _ptr = hObject.AddrOfPinnedObject();
            try {
                short stringLen = 0;
                // Peeks the payUrl_ prefix while keeping pos on it, because ReadStrFromNet below
                // starts from the prefix.
                NetBaseFuncLib.LookShortFromNet( ref stringLen, new IntPtr(_ptr.ToInt64() + pos));
                if (stringLen > 0)
                {
                    // The span is the prefix plus two bytes per length unit. A prefix of 20 gives
                    // 2 + 40 = 42 bytes.
                    ProtocolParseImpl.CheckRead(buf, pos, 2 + stringLen * 2);
                    byte[] stringBuf = new byte[stringLen * 4];
                    GCHandle stringHandle = GCHandle.Alloc(stringBuf, GCHandleType.Pinned);
                    IntPtr offsetPtr = stringHandle.AddrOfPinnedObject();
                    int realLen = NetBaseFuncLib.ReadStrFromNet(offsetPtr, new IntPtr(_ptr.ToInt64() + pos));                    
                    byte[] tempBuffer = new byte[realLen];
                    System.Buffer.BlockCopy(stringBuf, 0, tempBuffer, 0, realLen);
                    // With a prefix of 20, pos now stands 42 bytes further on, at the start of
                    // orderId_.
                    pos += stringLen * 2;
                    pos += 2;
                    UTF8Encoding utf8 = new UTF8Encoding();
                    payUrl_ = utf8.GetString(tempBuffer);
                    if (stringHandle.IsAllocated)
                        stringHandle.Free();

                }
                else
                {
                    // An empty payUrl_ still consumes its prefix, which keeps orderId_ aligned.
                    pos += NetBaseFuncLib.ReadShortFromNet(ref stringLen, new IntPtr(_ptr.ToInt64() + pos));
                }
                // The order id is read as a 64-bit value. Because it sits between the first and
                // second string, a wrong advance in the payUrl_ block would misplace this field
                // and both reserved strings.
                pos+= NetBaseFuncLib.ReadInt64FromNet(ref orderId_,new IntPtr(_ptr.ToInt64()+pos));
                // Each string block has its own length variable, so the later blocks never reuse a
                // prefix read for an earlier field.
                short stringLen_reserved1_ = 0;
                NetBaseFuncLib.LookShortFromNet( ref stringLen_reserved1_, new IntPtr(_ptr.ToInt64() + pos));
                if (stringLen_reserved1_ > 0)
                {
                    // The span is measured from the pos just after orderId_.
                    ProtocolParseImpl.CheckRead(buf, pos, 2 + stringLen_reserved1_ * 2);
                    byte[] stringBuf = new byte[stringLen_reserved1_ * 4];
                    GCHandle stringHandle = GCHandle.Alloc(stringBuf, GCHandleType.Pinned);
                    IntPtr offsetPtr = stringHandle.AddrOfPinnedObject();
                    int realLen = NetBaseFuncLib.ReadStrFromNet(offsetPtr, new IntPtr(_ptr.ToInt64() + pos));                    
                    byte[] tempBuffer = new byte[realLen];
                    System.Buffer.BlockCopy(stringBuf, 0, tempBuffer, 0, realLen);
                    // After this and the next line, pos is at the reserved2_ prefix.
                    pos += stringLen_reserved1_ * 2;
                    pos += 2;
                    UTF8Encoding utf8 = new UTF8Encoding();
                    reserved1_ = utf8.GetString(tempBuffer);
                    if (stringHandle.IsAllocated)
                        stringHandle.Free();

                }
                else
                {
                    // For zero or negative, only the prefix is skipped and reserved1_ keeps its
                    // earlier value.
                    pos += NetBaseFuncLib.ReadShortFromNet(ref stringLen_reserved1_, new IntPtr(_ptr.ToInt64() + pos));
                }
                short stringLen_reserved2_ = 0;
                // The reserved2_ prefix is peeked at the pos where reserved1_ ended.
                NetBaseFuncLib.LookShortFromNet( ref stringLen_reserved2_, new IntPtr(_ptr.ToInt64() + pos));
                if (stringLen_reserved2_ > 0)
                {
                    // A prefix of 3 checks 2 + 6 = 8 bytes from pos.
                    ProtocolParseImpl.CheckRead(buf, pos, 2 + stringLen_reserved2_ * 2);
                    byte[] stringBuf = new byte[stringLen_reserved2_ * 4];
                    GCHandle stringHandle = GCHandle.Alloc(stringBuf, GCHandleType.Pinned);
                    IntPtr offsetPtr = stringHandle.AddrOfPinnedObject();
                    int realLen = NetBaseFuncLib.ReadStrFromNet(offsetPtr, new IntPtr(_ptr.ToInt64() + pos));                    
                    byte[] tempBuffer = new byte[realLen];
                    System.Buffer.BlockCopy(stringBuf, 0, tempBuffer, 0, realLen);
                    // This is the last field, so after the next line pos marks the end of this
                    // response's payload.
                    pos += stringLen_reserved2_ * 2;
                    pos += 2;
                    UTF8Encoding utf8 = new UTF8Encoding();
                    reserved2_ = utf8.GetString(tempBuffer);
                    if (stringHandle.IsAllocated)
                        stringHandle.Free();

                }
                else
                {
                    // An empty reserved2_ still moves pos past its prefix, so the caller gets back
                    // the true end of the payload.
                    pos += NetBaseFuncLib.ReadShortFromNet(ref stringLen_reserved2_, new IntPtr(_ptr.ToInt64() + pos));
                }

            }finally{
                if (hObject.IsAllocated)
                    hObject.Free();
            }
        }
    }
    /// <summary>
    /// Response with cmd 26: an int goodsID_, a 64-bit orderId_, an int money_, then a
    /// short-counted list of PayNotifyResponseItem entries.
    /// </summary>
    public class PayNotifyResponse : NetPacketResBase
    {
        private int goodsID_ = 0;
        private long orderId_ = 0;
        private int money_ = 0;
        private List<PayNotifyResponseItem> multi_ = new List<PayNotifyResponseItem>();
        public PayNotifyResponse()
        {
            this.cmd = 26;
        }
        public int getGoodsID()
        {
            return goodsID_;
        }
        public void setGoodsID(int v)
        {
            goodsID_=v;
        }
        public long getOrderId()
        {
            return orderId_;
        }
        public void setOrderId(long v)
        {
            orderId_=v;
        }
        public int getMoney()
        {
            return money_;
        }
        public void setMoney(int v)
        {
            money_=v;
        }
        public List<PayNotifyResponseItem> getPayNotifyResponseItem()
        {
            return multi_;
        }
        /// <summary>
        /// Reads the three scalars in wire order, then the item count, then each item in turn, all
        /// advancing one shared pos.
        /// </summary>
        public void decode( byte[] buf, ref int pos ) { 
            GCHandle hObject = GCHandle.Alloc(buf, GCHandleType.Pinned);
            IntPtr _ptr = hObject.AddrOfPinnedObject();
            try {
                pos+= NetBaseFuncLib.ReadIntFromNet(ref goodsID_,new IntPtr(_ptr.ToInt64()+pos));
                // ReadInt64FromNet is used because orderId_ is a long, which makes this slot wider
                // than the ints on either side.
                pos+= NetBaseFuncLib.ReadInt64FromNet(ref orderId_,new IntPtr(_ptr.ToInt64()+pos));
                pos+= NetBaseFuncLib.ReadIntFromNet(ref money_,new IntPtr(_ptr.ToInt64()+pos));
                short _multi_count = 0;
                // The count is a short. A value of zero or below skips the loop and adds nothing.
                pos+= NetBaseFuncLib.ReadShortFromNet(ref _multi_count,new IntPtr(_ptr.ToInt64()+pos));
                if(_multi_count > 0) {
                    for(int _i_multi_=0; _i_multi_<_multi_count;_i_multi_++){
                        PayNotifyResponseItem tmp_multi = new PayNotifyResponseItem();
                        // Each item reads from buf at the shared pos and moves it past itself, so
                        // the next item starts where this one ended.
                        tmp_multi.decode(buf, ref pos);
                        // The list is never cleared here, so decoding twice on one instance keeps
                        // the first batch ahead of the second.
                        multi_.Add(tmp_multi);
                    }
                }
            }finally{
                if (hObject.IsAllocated)
                    hObject.Free();
            }
        }
        /// <summary>
        /// One entry of the list, holding two ints preceded by a leading short.
        /// </summary>
        public class PayNotifyResponseItem{
            private int itemID_ = 0;
            private int itemNum_ = 0;
            public PayNotifyResponseItem(){
            }
            public int getItemID()
            {
                return itemID_;
            }
            public void setItemID(int v)
            {
                itemID_=v;
            }
            public int getItemNum()
            {
                return itemNum_;
            }
            public void setItemNum(int v)
            {
                itemNum_=v;
            }
            public void decode( byte[] buf, ref int pos )
            {
                // Pins buf for its own reads, so it can be decoded whether or not the parent holds
                // a pin.
                GCHandle hObject = GCHandle.Alloc(buf, GCHandleType.Pinned);
                IntPtr _ptr = hObject.AddrOfPinnedObject();
                try {
                    short size=0;
                    // The leading short is read into size, and pos moves over it before itemID_.
                    pos += NetBaseFuncLib.ReadShortFromNet(ref size,new IntPtr(_ptr.ToInt64()+pos));
                    // itemID_ then itemNum_, both as ints, in that wire order.
                    pos+= NetBaseFuncLib.ReadIntFromNet(ref itemID_,new IntPtr(_ptr.ToInt64()+pos));
                    pos+= NetBaseFuncLib.ReadIntFromNet(ref itemNum_,new IntPtr(_ptr.ToInt64()+pos));
                }finally{
                    if (hObject.IsAllocated)
                        hObject.Free();
                }
            }
        }
    }
    /// <summary>
    /// Response with cmd 27 that carries no fields.
    /// </summary>
    public class PayNotifySureResponse : NetPacketResBase
    {
        public PayNotifySureResponse()
        {
            this.cmd = 27;
        }
        /// <summary>
        /// Reads nothing, so pos comes back unchanged. The buffer is still pinned and released like
        /// in the other decoders.
        /// </summary>
        public void decode( byte[] buf, ref int pos ) { 
            GCHandle hObject = GCHandle.Alloc(buf, GCHandleType.Pinned);
            IntPtr _ptr = hObject.AddrOfPinnedObject();
            try {
            }finally{
                if (hObject.IsAllocated)
                    hObject.Free();
            }
        }
    }
    /// <summary>
    /// Response with cmd 30 whose payload is only a short-counted list of ShopListResponseItem
    /// entries.
    /// </summary>
    public class ShopListResponse : NetPacketResBase
    {
        private List<ShopListResponseItem> multi_ = new List<ShopListResponseItem>();
        public ShopListResponse()
        {
            this.cmd = 30;
        }
        public List<ShopListResponseItem> getShopListResponseItem()
        {
            return multi_;
        }
        public void decode( byte[] buf, ref int pos ) { 
            GCHandle hObject = GCHandle.Alloc(buf, GCHandleType.Pinned);
            IntPtr _ptr = hObject.AddrOfPinnedObject();
            try {
                short _multi_count = 0;
                // The count is read as a short before any item. A zero or negative count leaves
                // the list as it was.
                pos+= NetBaseFuncLib.ReadShortFromNet(ref _multi_count,new IntPtr(_ptr.ToInt64()+pos));
                if(_multi_count > 0) {
                    for(int _i_multi_=0; _i_multi_<_multi_count;_i_multi_++){
                        ShopListResponseItem tmp_multi = new ShopListResponseItem();
                        // Items are variable in size because of their strings, so each item must
                        // finish decoding before the next one's start is known.
                        tmp_multi.decode(buf, ref pos);
                        // Items are appended to the existing list without clearing it.
                        multi_.Add(tmp_multi);
                    }
                }
            }finally{
                if (hObject.IsAllocated)
                    hObject.Free();
            }
        }
        /// <summary>
        /// A shop entry: five fixed fields, four length-prefixed strings, then two more ints.
        /// </summary>
        public class ShopListResponseItem{
            private int goodsID_ = 0;
            private byte goodsType_ = 0;
            private byte shopType_ = 0;
            private int price_ = 0;
            private int finalPrice_ = 0;
            private string desc_ = string.Empty;
            private string beginTime_ = string.Empty;
            private string endTime_ = string.Empty;
            private string itemIconURL_ = string.Empty;
            private int itemID_ = 0;
            private int itemNum_ = 0;
            public ShopListResponseItem(){
            }
            public int getGoodsID()
            {
                return goodsID_;
            }
            public void setGoodsID(int v)
            {
                goodsID_=v;
            }
            public byte getGoodsType()
            {
                return goodsType_;
            }
            public void setGoodsType(byte v)
            {
                goodsType_=v;
            }
            public byte getShopType()
            {
                return shopType_;
            }
            public void setShopType(byte v)
            {
                shopType_=v;
            }
            public int getPrice()
            {
                return price_;
            }
            public void setPrice(int v)
            {
                price_=v;
            }
            public int getFinalPrice()
            {
                return finalPrice_;
            }
            public void setFinalPrice(int v)
            {
                finalPrice_=v;
            }
            public string getDesc()
            {
                return desc_;
            }
            public void setDesc(string v)
            {
                desc_=v;
            }
            public string getBeginTime()
            {
                return beginTime_;
            }
            public void setBeginTime(string v)
            {
                beginTime_=v;
            }
            public string getEndTime()
            {
                return endTime_;
            }
            public void setEndTime(string v)
            {
                endTime_=v;
            }
            public string getItemIconURL()
            {
                return itemIconURL_;
            }
            public void setItemIconURL(string v)
            {
                itemIconURL_=v;
            }
            public int getItemID()
            {
                return itemID_;
            }
            public void setItemID(int v)
            {
                itemID_=v;
            }
            public int getItemNum()
            {
                return itemNum_;
            }
            public void setItemNum(int v)
            {
                itemNum_=v;
            }
            public void decode( byte[] buf, ref int pos )
            {
                // Pins buf again for the item's own pointer arithmetic. The pin is released in
                // finally even if a read throws.
                GCHandle hObject = GCHandle.Alloc(buf, GCHandleType.Pinned);
                IntPtr _ptr = hObject.AddrOfPinnedObject();
                try {
                    short size=0;
                    // The leading short lands in size, and pos moves over it before goodsID_.
                    pos += NetBaseFuncLib.ReadShortFromNet(ref size,new IntPtr(_ptr.ToInt64()+pos));
                    // The fixed part is read in the order goodsID_, goodsType_, shopType_, price_,
                    // finalPrice_. The two byte-sized fields sit between the ints.
                    pos+= NetBaseFuncLib.ReadIntFromNet(ref goodsID_,new IntPtr(_ptr.ToInt64()+pos));
                    pos+= NetBaseFuncLib.ReadCharFromNet(ref goodsType_,new IntPtr(_ptr.ToInt64()+pos));
                    pos+= NetBaseFuncLib.ReadCharFromNet(ref shopType_,new IntPtr(_ptr.ToInt64()+pos));
                    pos+= NetBaseFuncLib.ReadIntFromNet(ref price_,new IntPtr(_ptr.ToInt64()+pos));
                    pos+= NetBaseFuncLib.ReadIntFromNet(ref finalPrice_,new IntPtr(_ptr.ToInt64()+pos));
                    short stringLen_desc_ = 0;
                    // Peeks the desc_ prefix without moving pos, because the read below starts at
                    // the prefix.
                    NetBaseFuncLib.LookShortFromNet( ref stringLen_desc_, new IntPtr(_ptr.ToInt64() + pos));
                    if (stringLen_desc_ > 0)
                    {
                        // A desc_ prefix of 3 checks 2 + 6 = 8 bytes from pos.
                        ProtocolParseImpl.CheckRead(buf, pos, 2 + stringLen_desc_ * 2);
                        // Four bytes of scratch per length unit, so a prefix of 3 gives a 12-byte
                        // buffer for ReadStrFromNet to fill.
                        byte[] stringBuf = new byte[stringLen_desc_ * 4];
                        GCHandle stringHandle = GCHandle.Alloc(stringBuf, GCHandleType.Pinned);
                        IntPtr offsetPtr = stringHandle.AddrOfPinnedObject();
                        int realLen = NetBaseFuncLib.ReadStrFromNet(offsetPtr, new IntPtr(_ptr.ToInt64() + pos));                    
                        byte[] tempBuffer = new byte[realLen];
                        System.Buffer.BlockCopy(stringBuf, 0, tempBuffer, 0, realLen);
                        // Skips the payload and then the prefix. A prefix of 3 moves pos 8 bytes,
                        // onto the beginTime_ prefix.
                        pos += stringLen_desc_ * 2;
                        pos += 2;
                        UTF8Encoding utf8 = new UTF8Encoding();
                        desc_ = utf8.GetString(tempBuffer);
                        if (stringHandle.IsAllocated)
                            stringHandle.Free();

                    }
                    else
                    {
                        // An empty desc_ still consumes its prefix so that beginTime_ is read from
                        // the right place.
                        pos += NetBaseFuncLib.ReadShortFromNet(ref stringLen_desc_, new IntPtr(_ptr.ToInt64() + pos));
                    }
                    short stringLen_beginTime_ = 0;
                    // beginTime_ is peeked where desc_ ended.
                    NetBaseFuncLib.LookShortFromNet( ref stringLen_beginTime_, new IntPtr(_ptr.ToInt64() + pos));
                    if (stringLen_beginTime_ > 0)
                    {
                        // This check starts from the pos where desc_ ended, not from the start of
                        // the item.
                        ProtocolParseImpl.CheckRead(buf, pos, 2 + stringLen_beginTime_ * 2);
                        byte[] stringBuf = new byte[stringLen_beginTime_ * 4];
                        GCHandle stringHandle = GCHandle.Alloc(stringBuf, GCHandleType.Pinned);
                        IntPtr offsetPtr = stringHandle.AddrOfPinnedObject();
                        int realLen = NetBaseFuncLib.ReadStrFromNet(offsetPtr, new IntPtr(_ptr.ToInt64() + pos));                    
                        byte[] tempBuffer = new byte[realLen];
                        System.Buffer.BlockCopy(stringBuf, 0, tempBuffer, 0, realLen);
                        // pos ends on the endTime_ prefix.
                        pos += stringLen_beginTime_ * 2;
                        pos += 2;
                        UTF8Encoding utf8 = new UTF8Encoding();
                        beginTime_ = utf8.GetString(tempBuffer);
                        if (stringHandle.IsAllocated)
                            stringHandle.Free();

                    }
                    else
                    {
                        // For zero or negative, beginTime_ keeps its earlier value and only the
                        // prefix is skipped.
                        pos += NetBaseFuncLib.ReadShortFromNet(ref stringLen_beginTime_, new IntPtr(_ptr.ToInt64() + pos));
                    }
                    short stringLen_endTime_ = 0;
                    // endTime_ is peeked where beginTime_ ended.
                    NetBaseFuncLib.LookShortFromNet( ref stringLen_endTime_, new IntPtr(_ptr.ToInt64() + pos));
                    if (stringLen_endTime_ > 0)
                    {
                        ProtocolParseImpl.CheckRead(buf, pos, 2 + stringLen_endTime_ * 2);
                        byte[] stringBuf = new byte[stringLen_endTime_ * 4];
                        GCHandle stringHandle = GCHandle.Alloc(stringBuf, GCHandleType.Pinned);
                        IntPtr offsetPtr = stringHandle.AddrOfPinnedObject();
                        int realLen = NetBaseFuncLib.ReadStrFromNet(offsetPtr, new IntPtr(_ptr.ToInt64() + pos));                    
                        byte[] tempBuffer = new byte[realLen];
                        System.Buffer.BlockCopy(stringBuf, 0, tempBuffer, 0, realLen);
                        // After this and the next line, pos is on the itemIconURL_ prefix.
                        pos += stringLen_endTime_ * 2;
                        pos += 2;
                        UTF8Encoding utf8 = new UTF8Encoding();
                        endTime_ = utf8.GetString(tempBuffer);
                        if (stringHandle.IsAllocated)
                            stringHandle.Free();

                    }
                    else
                    {
                        // An empty endTime_ consumes only its prefix, so itemIconURL_ stays
                        // aligned.
                        pos += NetBaseFuncLib.ReadShortFromNet(ref stringLen_endTime_, new IntPtr(_ptr.ToInt64() + pos));
                    }
                    short stringLen_itemIconURL_ = 0;
                    // itemIconURL_ is the last of the four strings and is peeked where endTime_
                    // ended.
                    NetBaseFuncLib.LookShortFromNet( ref stringLen_itemIconURL_, new IntPtr(_ptr.ToInt64() + pos));
                    if (stringLen_itemIconURL_ > 0)
                    {
                        ProtocolParseImpl.CheckRead(buf, pos, 2 + stringLen_itemIconURL_ * 2);
                        byte[] stringBuf = new byte[stringLen_itemIconURL_ * 4];
                        GCHandle stringHandle = GCHandle.Alloc(stringBuf, GCHandleType.Pinned);
                        IntPtr offsetPtr = stringHandle.AddrOfPinnedObject();
                        int realLen = NetBaseFuncLib.ReadStrFromNet(offsetPtr, new IntPtr(_ptr.ToInt64() + pos));                    
                        byte[] tempBuffer = new byte[realLen];
                        System.Buffer.BlockCopy(stringBuf, 0, tempBuffer, 0, realLen);
                        // This leaves pos on itemID_ once the prefix is also skipped by the next
                        // line.
                        pos += stringLen_itemIconURL_ * 2;
                        pos += 2;
                        UTF8Encoding utf8 = new UTF8Encoding();
                        itemIconURL_ = utf8.GetString(tempBuffer);
                        if (stringHandle.IsAllocated)
                            stringHandle.Free();

                    }
                    else
                    {
                        // An empty itemIconURL_ consumes only its prefix.
                        pos += NetBaseFuncLib.ReadShortFromNet(ref stringLen_itemIconURL_, new IntPtr(_ptr.ToInt64() + pos));
                    }
                    // The trailing ints sit at an offset that depends on all four string lengths.
                    // With desc_ of length 3 and the other three empty, the strings take (2 + 6) +
                    // 2 + 2 + 2 = 14 bytes.
                    pos+= NetBaseFuncLib.ReadIntFromNet(ref itemID_,new IntPtr(_ptr.ToInt64()+pos));
                    pos+= NetBaseFuncLib.ReadIntFromNet(ref itemNum_,new IntPtr(_ptr.ToInt64()+pos));
                }finally{
                    if (hObject.IsAllocated)
                        hObject.Free();
                }
            }
        }
    }
