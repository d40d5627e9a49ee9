using System;

namespace EventManager
{
	// イベントの発行元
	public abstract class Publisher
	{
		public abstract string Name { get; }

		public event Action<string, object[]> Notified;

		public void Notify(string eventName, params object[] args)
		{
			if (Notified != null) Notified(eventName, args);
		}
	}
}
