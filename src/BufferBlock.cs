using System;

/// <summary>
/// 收发缓冲：data()[readPos, writePos) 是未读的数据
/// </summary>
public class BufferBlock
{
	byte[] data_;
	int readPos_;
	int writePos_;

	public BufferBlock() : this(1024 * 64)
	{
	}

	public BufferBlock(int size)
	{
		data_ = new byte[size];
	}

	public byte[] data()
	{
		return data_;
	}

	public int length()
	{
		return writePos_ - readPos_;
	}

	public int getReadPos()
	{
		return readPos_;
	}

	public void setReadPos(int v)
	{
		readPos_ = v;
		if (readPos_ >= writePos_)
		{
			reset();
		}
	}

	public int getWritePos()
	{
		return writePos_;
	}

	public void setWritePos(int v)
	{
		writePos_ = v;
		if (readPos_ >= writePos_)
		{
			reset();
		}
	}

	/// <summary>
	/// 追加数据，空间不够时先把未读的数据移到开头，再不够就扩大
	/// </summary>
	public void copy(byte[] src, int offset, int len)
	{
		if (writePos_ + len > data_.Length)
		{
			int unread = length();
			byte[] dst = unread + len > data_.Length ? new byte[(unread + len) * 2] : data_;
			Buffer.BlockCopy(data_, readPos_, dst, 0, unread);
			data_ = dst;
			readPos_ = 0;
			writePos_ = unread;
		}
		Buffer.BlockCopy(src, offset, data_, writePos_, len);
		writePos_ += len;
	}

	public void reset()
	{
		readPos_ = 0;
		writePos_ = 0;
	}
}
