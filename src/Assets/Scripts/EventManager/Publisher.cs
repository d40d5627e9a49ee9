using System;

namespace EventManager
{
	// A named source of events; listeners get each event name with its arguments.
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
