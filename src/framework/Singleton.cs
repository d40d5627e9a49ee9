public class Singleton<T> where T : class, new()
{
	private static readonly object lock_ = new object();
	private static T instance_;

	public static T Instance
	{
		get
		{
			lock (lock_)
			{
				if (instance_ == null) instance_ = new T();
				return instance_;
			}
		}
	}
}
