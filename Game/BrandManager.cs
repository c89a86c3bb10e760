/// <summary>
/// This is the full desktop build: the brand is known at once and the site is not locked.
/// </summary>
public static class BrandManager
{
	public static bool IsReady()
	{
		return true;
	}

	public static bool IsLite()
	{
		return false;
	}
}
