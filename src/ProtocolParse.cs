/// <summary>
/// Splits the bytes in a server's read buffer into frames, decodes each frame and hands the result
/// to ResponseManager. It also holds network-error and connect events raised outside parsing so
/// that they are delivered from the same call. ProtocolParseBase supplies do-nothing defaults, and
/// ProtocolParseImpl overrides all three methods. NetError and connected append RecvData entries to
/// msgList_ while holding the server's read-buffer lock. parseProtocol takes that same lock,
/// consumes every complete frame and then drains the queue. A frame is an 8-byte prefix of two
/// ints, the second giving the body length, followed by a body whose first byte selects how it is
/// decoded.
/// </summary>
public class ProtocolParseBase {
    public ProtocolParseBase() {
    }
    /// <summary>
    /// Default returns 0 without touching the buffer; an override is expected to consume frames.
    /// </summary>
    public virtual int parseProtocol(Server serv) {
        return 0;
    }
    /// <summary>
    /// Default ignores the error; ProtocolParseImpl queues it for the next parse.
    /// </summary>
    public virtual void NetError(Server serv) {
    }
    /// <summary>
    /// Default ignores the connect outcome; ProtocolParseImpl queues it together with result.
    /// </summary>
    public virtual void connected(Server serv, bool result) {
    }
}
/// <summary>
/// NetError and connected only enqueue. Every ResponseManager call in this class is made inside
/// parseProtocol, so listeners run on whichever thread calls parseProtocol.
/// </summary>
public class ProtocolParseImpl : ProtocolParseBase {
    /// <summary>
    /// Pending NET_ERROR and CONNECTED entries in the order they were raised. Each access is
    /// guarded by the read-buffer lock of the server passed with that call.
    /// </summary>
    private System.Collections.Generic.LinkedList<ProtocolParseImpl.RecvData> msgList_ = new System.Collections.Generic.LinkedList<ProtocolParseImpl.RecvData>();
    public ProtocolParseImpl() {
    }
    public override void NetError(Server serv) {
        // Taking the lock that parseProtocol holds keeps this append from interleaving with the
        // copy-and-clear that drains msgList_.
        lock (serv.GetReadBuffer()) {
            ProtocolParseImpl.RecvData recv = new ProtocolParseImpl.RecvData();
            recv.Type = MessageType.NET_ERROR;
            recv.Serv = serv;
            msgList_.AddLast(recv);
        }
    }
    /// <summary>
    /// Records the outcome of a connect attempt; result reaches ResponseConnectedToAll unchanged.
    /// </summary>
    public override void connected(Server serv, bool result) {
        lock (serv.GetReadBuffer()) {
            ProtocolParseImpl.RecvData recv = new ProtocolParseImpl.RecvData();
            recv.Type = MessageType.CONNECTED;
            recv.Serv = serv;
            recv.ConnectedResult = result;
            msgList_.AddLast(recv);
        }
    }
    /// <summary>
    /// Starts at the buffer's read position and moves it past each complete frame it consumes, then
    /// notifies listeners of queued events. It always returns 0. A partial frame is left in the
    /// buffer untouched for a later call.
    /// </summary>
    public override int parseProtocol(Server serv) {
        lock (serv.GetReadBuffer()) {
            // remain counts the unread bytes still to examine; pos is an absolute index into data,
            // the buffer's backing array.
            int remain = serv.GetReadBuffer().length();
            int pos = serv.GetReadBuffer().getReadPos();
            byte[] data = serv.GetReadBuffer().data();
            // Eight bytes is the fixed prefix. With fewer, not even the lengths can be read, so
            // the loop stops.
            while (remain >= 8) {
                // The array is pinned so NetBaseFuncLib can read through raw pointers at ptr +
                // pos. Each way out of this iteration frees the handle.
                System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(data, System.Runtime.InteropServices.GCHandleType.Pinned);
                System.IntPtr ptr = handle.AddrOfPinnedObject();
                int header = 0;
                pos += NetBaseFuncLib.ReadIntFromNet(ref header, new System.IntPtr(ptr.ToInt64() + pos));
                int bodyLen = 0;
                // bodyLen counts the body bytes after the 8-byte prefix, including the command
                // byte.
                pos += NetBaseFuncLib.ReadIntFromNet(ref bodyLen, new System.IntPtr(ptr.ToInt64() + pos));
                // Stops on a negative length or a body not yet fully received; e.g. remain 20 and
                // bodyLen 15 gives 12 < 15. The read position is not updated, so the next call
                // starts again at this frame's prefix.
                if (bodyLen < 0 || remain - 8 < bodyLen) {
                    UnityEngine.Debug.LogError("packet len not enough");
                    if (handle.IsAllocated) {
                        handle.Free();
                    }
                    break;
                }
                // Only now is the frame known to be complete, so its whole size is taken off
                // remain.
                remain -= 8;
                remain -= bodyLen;
                // An empty body carries no command byte. It only moves the read position past the
                // prefix and, the first time, marks serv as having received verification.
                if (bodyLen == 0) {
                    serv.GetReadBuffer().setReadPos(pos);
                    // The flag flips once. If the send buffer already holds bytes, the connection
                    // is asked to send them now.
                    if (!serv.getRecvVerify()) {
                        serv.setRecvVerify(true);
                        if (serv.GetSendBuffer().length() > 0) {
                            serv.getConnection().postSend();
                        }
                    }
                    if (handle.IsAllocated) {
                        handle.Free();
                    }
                } else {
                    byte cmdId = 0;
                    // The first body byte selects the decoder, and each decoder advances pos over
                    // the fields it reads.
                    pos += NetBaseFuncLib.ReadCharFromNet(ref cmdId, new System.IntPtr(ptr.ToInt64() + pos));
                    switch (cmdId) {
                    // Commands 249 to 255 share one layout, a code byte followed by a
                    // length-prefixed string. The code and text are handed to
                    // ResponseErrorMsgToAll instead of ResponseCallBack.
                    case (byte)ProtocolErrorType.NetCmdTypeDLoginException:
                    case (byte)ProtocolErrorType.NetCmdTypeVersionInfoException:
                    case (byte)ProtocolErrorType.NetCmdTypeVersionException:
                    case (byte)ProtocolErrorType.NetCmdTypeNeedExit:
                    case (byte)ProtocolErrorType.NetCmdTypeNetException:
                    case (byte)ProtocolErrorType.NetCmdTypeHeadException:
                    case (byte)ProtocolErrorType.NetCmdTypeErr:
                        byte errCode = 0;
                        string errMsg = string.Empty;
                        // Three bytes cover the code byte and the 2-byte string length peeked
                        // below.
                        CheckRead(data, pos, 3);
                        pos += NetBaseFuncLib.ReadCharFromNet(ref errCode, new System.IntPtr(ptr.ToInt64() + pos));
                        short strLen = 0;
                        // This only peeks, leaving pos on the length so the string reader also
                        // sees the prefix.
                        NetBaseFuncLib.LookShortFromNet(ref strLen, new System.IntPtr(ptr.ToInt64() + pos));
                        if (strLen > 0) {
                            // The length counts 2-byte units on the wire. E.g. strLen 5 needs 2 +
                            // 10 = 12 bytes from pos, and pos later moves 10 + 2 = 12.
                            CheckRead(data, pos, 2 + strLen * 2);
                            // Scratch output sized at four bytes per unit. ReadStrFromNet returns
                            // how many bytes it wrote, and only those are copied out and decoded
                            // as UTF-8.
                            byte[] strBuf = new byte[strLen * 4];
                            System.Runtime.InteropServices.GCHandle strHandle = System.Runtime.InteropServices.GCHandle.Alloc(strBuf, System.Runtime.InteropServices.GCHandleType.Pinned);
                            System.IntPtr strPtr = strHandle.AddrOfPinnedObject();
                            int readLen = NetBaseFuncLib.ReadStrFromNet(strPtr, new System.IntPtr(ptr.ToInt64() + pos));
                            byte[] strBytes = new byte[readLen];
                            System.Buffer.BlockCopy(strBuf, 0, strBytes, 0, readLen);
                            pos += strLen * 2;
                            pos += 2;
                            System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding();
                            errMsg = utf8.GetString(strBytes);
                            if (strHandle.IsAllocated) {
                                strHandle.Free();
                            }
                        } else {
                            // A zero or negative length consumes just the 2-byte prefix, and
                            // errMsg stays empty.
                            pos += NetBaseFuncLib.ReadShortFromNet(ref strLen, new System.IntPtr(ptr.ToInt64() + pos));
                        }
                        ResponseManager.Instance.ResponseErrorMsgToAll(errCode, errMsg);
                        break;
                    // Each remaining case builds a new response object, lets it decode from pos
                    // and passes it to ResponseCallBack. The cmd each constructor sets matches its
                    // case value.
                    case 2:
                        BeatDataResponse beatData = new BeatDataResponse();
                        beatData.decode(data, ref pos);
                        ResponseManager.Instance.ResponseCallBack(beatData);
                        break;
                    case 17:
                        QHTokenOutResponse tokenOut = new QHTokenOutResponse();
                        tokenOut.decode(data, ref pos);
                        ResponseManager.Instance.ResponseCallBack(tokenOut);
                        break;
                    case 18:
                        ArchivedInfoResponse archivedInfo = new ArchivedInfoResponse();
                        archivedInfo.decode(data, ref pos);
                        ResponseManager.Instance.ResponseCallBack(archivedInfo);
                        break;
                    case 19:
                        UploadArchivedResponse uploadArchived = new UploadArchivedResponse();
                        uploadArchived.decode(data, ref pos);
                        ResponseManager.Instance.ResponseCallBack(uploadArchived);
                        break;
                    case 20:
                        DownArchivedResponse downArchived = new DownArchivedResponse();
                        downArchived.decode(data, ref pos);
                        ResponseManager.Instance.ResponseCallBack(downArchived);
                        break;
                    case 21:
                        DaySignInfoResponse daySignInfo = new DaySignInfoResponse();
                        daySignInfo.decode(data, ref pos);
                        ResponseManager.Instance.ResponseCallBack(daySignInfo);
                        break;
                    case 22:
                        DaySignResponse daySign = new DaySignResponse();
                        daySign.decode(data, ref pos);
                        ResponseManager.Instance.ResponseCallBack(daySign);
                        break;
                    case 25:
                        PayRequestInfoResponse payRequestInfo = new PayRequestInfoResponse();
                        payRequestInfo.decode(data, ref pos);
                        ResponseManager.Instance.ResponseCallBack(payRequestInfo);
                        break;
                    case 26:
                        PayNotifyResponse payNotify = new PayNotifyResponse();
                        payNotify.decode(data, ref pos);
                        ResponseManager.Instance.ResponseCallBack(payNotify);
                        break;
                    case 27:
                        PayNotifySureResponse payNotifySure = new PayNotifySureResponse();
                        payNotifySure.decode(data, ref pos);
                        ResponseManager.Instance.ResponseCallBack(payNotifySure);
                        break;
                    case 30:
                        ShopListResponse shopList = new ShopListResponse();
                        shopList.decode(data, ref pos);
                        ResponseManager.Instance.ResponseCallBack(shopList);
                        break;
                    case 3:
                        LoginResponse login = new LoginResponse();
                        login.decode(data, ref pos);
                        ResponseManager.Instance.ResponseCallBack(login);
                        break;
                    // The verify-code reply is not passed to ResponseCallBack. Instead it sets up
                    // serv's verification values.
                    case 4:
                        ClientVerifyCodeResponse verifyCode = new ClientVerifyCodeResponse();
                        verifyCode.decode(data, ref pos);
                        serv.setNeedVerify(true);
                        // Bits 16 to 23 of code4 pick which of the four codes to use. E.g. code4
                        // 131072 gives (131072 & 16711680) >> 16 = 2, which selects code2.
                        int codeIndex = (verifyCode.getCode4() & 16711680) >> 16;
                        // An index outside 1 to 4 matches no case and leaves the factor and base
                        // at their previous values.
                        switch (codeIndex) {
                        case 1:
                            // In the chosen code, bits 16 to 23 become the factor and the low 16
                            // bits the base; e.g. 327687 gives factor 5 and base 7.
                            serv.setVerifyFactor((verifyCode.getCode1() & 16711680) >> 16);
                            serv.setVerifyBase(verifyCode.getCode1() & 65535);
                            break;
                        case 2:
                            serv.setVerifyFactor((verifyCode.getCode2() & 16711680) >> 16);
                            serv.setVerifyBase(verifyCode.getCode2() & 65535);
                            break;
                        case 3:
                            serv.setVerifyFactor((verifyCode.getCode3() & 16711680) >> 16);
                            serv.setVerifyBase(verifyCode.getCode3() & 65535);
                            break;
                        case 4:
                            serv.setVerifyFactor((verifyCode.getCode4() & 16711680) >> 16);
                            serv.setVerifyBase(verifyCode.getCode4() & 65535);
                            break;
                        }
                        // The next value starts from the base just stored.
                        serv.setVerifyNext(serv.getVerifyBase());
                        // The same one-time flag and send flush as for the empty-body frame above.
                        if (!serv.getRecvVerify()) {
                            serv.setRecvVerify(true);
                            if (serv.GetSendBuffer().length() > 0) {
                                serv.getConnection().postSend();
                            }
                        }
                        break;
                    case 5:
                        GameLogoutResponse logout = new GameLogoutResponse();
                        logout.decode(data, ref pos);
                        ResponseManager.Instance.ResponseCallBack(logout);
                        break;
                    case 9:
                        FriendVOResponse friendVO = new FriendVOResponse();
                        friendVO.decode(data, ref pos);
                        ResponseManager.Instance.ResponseCallBack(friendVO);
                        break;
                    case 10:
                        SearchFriendResponse searchFriend = new SearchFriendResponse();
                        searchFriend.decode(data, ref pos);
                        ResponseManager.Instance.ResponseCallBack(searchFriend);
                        break;
                    case 11:
                        DelFriendResponse delFriend = new DelFriendResponse();
                        delFriend.decode(data, ref pos);
                        ResponseManager.Instance.ResponseCallBack(delFriend);
                        break;
                    case 12:
                        FriendListResponse friendList = new FriendListResponse();
                        friendList.decode(data, ref pos);
                        ResponseManager.Instance.ResponseCallBack(friendList);
                        break;
                    case 13:
                        FriendEnergyResponse friendEnergy = new FriendEnergyResponse();
                        friendEnergy.decode(data, ref pos);
                        ResponseManager.Instance.ResponseCallBack(friendEnergy);
                        break;
                    case 14:
                        AddFriendResponse addFriend = new AddFriendResponse();
                        addFriend.decode(data, ref pos);
                        ResponseManager.Instance.ResponseCallBack(addFriend);
                        break;
                    case 15:
                        FriendBackPresentResponse backPresent = new FriendBackPresentResponse();
                        backPresent.decode(data, ref pos);
                        ResponseManager.Instance.ResponseCallBack(backPresent);
                        break;
                    case 16:
                        FriendMsgResponse friendMsg = new FriendMsgResponse();
                        friendMsg.decode(data, ref pos);
                        ResponseManager.Instance.ResponseCallBack(friendMsg);
                        break;
                    case 40:
                        ReadFriendMsgResponse readFriendMsg = new ReadFriendMsgResponse();
                        readFriendMsg.decode(data, ref pos);
                        ResponseManager.Instance.ResponseCallBack(readFriendMsg);
                        break;
                    // Skips the rest of the body. The command byte is already consumed, so bodyLen
                    // 10 moves pos 9.
                    default:
                        pos += bodyLen - 1;
                        break;
                    }
                    // Commits the read position wherever the decoder left pos, and the next frame
                    // is read from there.
                    serv.GetReadBuffer().setReadPos(pos);
                    // When no unread bytes remain, the buffer is reset.
                    if (serv.GetReadBuffer().length() == 0) {
                        serv.GetReadBuffer().reset();
                    }
                    if (handle.IsAllocated) {
                        handle.Free();
                    }
                }
            }
            // Queued events are delivered after this call's frames, in the order they were queued.
            if (msgList_.Count > 0) {
                // C# locks are re-entrant, so a handler on this thread that calls NetError or
                // connected would add to msgList_. Changing the live list during foreach would
                // throw. Copying and clearing first avoids that, and such additions wait for the
                // next parse.
                ProtocolParseImpl.RecvData[] pending = new ProtocolParseImpl.RecvData[msgList_.Count];
                msgList_.CopyTo(pending, 0);
                msgList_.Clear();
                foreach (ProtocolParseImpl.RecvData recv in pending) {
                    if (recv.Type == MessageType.NET_ERROR) {
                        // From this path the second argument is always 0L.
                        ResponseManager.Instance.ResponseNetErrorToAll(recv.Serv, 0L);
                    } else if (recv.Type == MessageType.CONNECTED) {
                        ResponseManager.Instance.ResponseConnectedToAll(recv.Serv, recv.ConnectedResult);
                    }
                }
            }
            return 0;
        }
    }
    /// <summary>
    /// Throws IndexOutOfRangeException unless buf holds size bytes starting at pos, or if pos or
    /// size is negative. Writing the test as pos &gt; Length - size keeps pos + size from
    /// overflowing. E.g. Length 10, pos 8, size 3: 8 &gt; 7 throws.
    /// </summary>
    public static void CheckRead(byte[] buf, int pos, int size) {
        if (pos < 0 || size < 0 || pos > buf.Length - size) {
            throw new System.IndexOutOfRangeException();
        }
    }
    /// <summary>
    /// One queued event. NetError fills Type and Serv, connected also fills ConnectedResult, and
    /// the dispatch loop reads them back.
    /// </summary>
    private class RecvData {
        private MessageType type_;
        private Server serv_;
        private NetPacketResBase resMsg_;
        private int errCmdID_;
        private string errorStr_;
        private bool connectedResult_;
        public RecvData() {
        }
        public MessageType Type {
            get {
                return type_;
            }
            set {
                type_ = value;
            }
        }
        public Server Serv {
            get {
                return serv_;
            }
            set {
                serv_ = value;
            }
        }
        public NetPacketResBase ResponseMsg {
            get {
                return resMsg_;
            }
            set {
                resMsg_ = value;
            }
        }
        public int ErrorCommandID {
            get {
                return errCmdID_;
            }
            set {
                errCmdID_ = value;
            }
        }
        public string ErrorStr {
            get {
                return errorStr_;
            }
            set {
                errorStr_ = value;
            }
        }
        public bool ConnectedResult {
            get {
                return connectedResult_;
            }
            set {
                connectedResult_ = value;
            }
        }
    }
    /// <summary>
    /// Tags a RecvData. Dispatch acts on NET_ERROR and CONNECTED, and an entry of any other type is
    /// removed with no call.
    /// </summary>
    private enum MessageType : int {
        NORMAL_TYPE = 1,
        NET_ERROR = 2,
        CONNECTED = 3,
    }
    /// <summary>
    /// Command bytes that parseProtocol routes to the shared error layout instead of a response
    /// decoder.
    /// </summary>
    private enum ProtocolErrorType : int {
        NetCmdTypeDLoginException = 249,
        NetCmdTypeVersionInfoException = 250,
        NetCmdTypeVersionException = 251,
        NetCmdTypeNeedExit = 252,
        NetCmdTypeNetException = 253,
        NetCmdTypeHeadException = 254,
        NetCmdTypeErr = 255,
    }
}
