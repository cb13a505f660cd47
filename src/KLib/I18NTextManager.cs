namespace KLib
{
	/// <summary>
	/// 多语言文本：取当前语言包的文本
	/// </summary>
	public static class I18NTextManager
	{
		static LanguagePack currentPack;

		public static void AddLang(LanguagePack pack)
		{
			currentPack = pack;
		}

		public static string GetText(string id)
		{
			string text = currentPack == null ? null : currentPack.GetText(id);
			return text ?? id;
		}
	}
}
