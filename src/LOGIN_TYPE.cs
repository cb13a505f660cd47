/// <summary>
/// 登录方式：内部账号（编辑器里用uid），360账号
/// </summary>
public enum LOGIN_TYPE
{
	LOGIN_TYPE_BRATAVAN_INNER = 1,
	LOGIN_TYPE_QIHOO = 2,
}
