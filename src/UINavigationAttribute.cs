using System;

/// <summary>
/// 界面的prefab路径和打开方式
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public class UINavigationAttribute : Attribute
{
	public string Path;
	public UINavigationType NavigationType = UINavigationType.Dialog;
	public bool DisablePrevPanel;
	public string TransitionIn;
	public string TransitionOut;
	public bool WithLayerMask;
	public float LayerMaskAlpha = 0.5f;

	public UINavigationAttribute(string path = null)
	{
		Path = path;
	}
}
