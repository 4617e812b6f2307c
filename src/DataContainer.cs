/// <summary>
/// Holds one instance of a data root, loaded on first use.
/// </summary>
public static class DataContainer<T> where T : class, Data.ILoadable, new()
{
	static T data;

	public static T Data
	{
		get
		{
			if (data == null) {
				data = new T();
				data.Load();
			}
			return data;
		}
	}

	/// <summary>The next use loads the data again.</summary>
	public static void Clear()
	{
		data = null;
	}
}
