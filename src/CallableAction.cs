/*
 * Adapts a parameterless Action to ICallable; Call runs it, returns null.
 */
using System;
using Boo.Lang;

public class CallableAction : ICallable
{
	private readonly Action action;

	public CallableAction(Action action)
	{
		this.action = action;
	}

	public object Call(object[] args)
	{
		action();
		return null;
	}
}
