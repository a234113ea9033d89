using System;
using System.Collections.Generic;

/// <summary>
/// Hands each UI message to every listener.
/// </summary>
public class UIMessageProcess : Immortal<UIMessageProcess>
{
	List<Action<UIMessage>> listeners = new List<Action<UIMessage>>();

	public void AddListener(Action<UIMessage> listener)
	{
		listeners.Add(listener);
	}

	public void ProcessMessage(UIMessage message)
	{
		foreach (Action<UIMessage> listener in listeners.ToArray())
			listener(message);
	}
}
