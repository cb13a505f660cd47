using System.Collections.Generic;

namespace KLib
{
	/// <summary>
	/// 一种语言的全部文本
	/// </summary>
	public class LanguagePack
	{
		public readonly string Lang;
		Dictionary<string, string> dic_text = new Dictionary<string, string>();

		public LanguagePack(string lang)
		{
			Lang = lang;
		}

		public void AddText(string id, string text)
		{
			dic_text[id] = text;
		}

		public string GetText(string id)
		{
			string text;
			return dic_text.TryGetValue(id, out text) ? text : null;
		}
	}
}
