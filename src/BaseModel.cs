/*
 * Broadcasts an Update event; while LockUpdate is true, update requests are only recorded, and one
 * event goes out when the lock is released.
 */
using UnityEngine;
using KLib;

public abstract class BaseModel  
{
	public const string Update = "Update";

	bool needUpdate = false;
	bool lockUpdate = false;

	protected void SendUpdate()
	{
		if (this.lockUpdate)
		{
			this.needUpdate = true;
		}
		else
		{
			this.needUpdate = false;
			this.DispatchEvent(Update, null);
		}
	}

	/// <summary>
	/// 刷新数据
	/// </summary>
	public void NotifyUpdate()
	{
		this.SendUpdate();
	}

	protected bool LockUpdate
	{
		get
		{
			return this.lockUpdate;
		}
		set
		{
			this.lockUpdate = value;
			// Clearing the lock flushes a request deferred while it was set.
			if (!this.lockUpdate && this.needUpdate)
			{
				this.SendUpdate();
			}
		}
	}
}
