namespace KLib
{
	/// <summary>
	/// 事件：类型、发送者和数据
	/// </summary>
	public class KEvent
	{
		public string Type;
		public object Target;
		public object Data;

		public KEvent(string type, object target, object data)
		{
			Type = type;
			Target = target;
			Data = data;
		}
	}
}
