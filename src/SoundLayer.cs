/// <summary>
/// 声音层：每层一个AudioSource
/// </summary>
public enum SoundLayer
{
	BackgroundMusic,
	UI,
	Effect,
}
