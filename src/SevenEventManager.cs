/*
 * Keeps one global table of reflection-based subscriptions, keyed by event name. registerOut finds
 * a public method on an object by name and stores it under an event name. fireOut calls each
 * stored method for that name with the given arguments, and deregisterOut removes an object's
 * entry. All three work on the static EventDic, so registrations made anywhere are shared.
 */
using TeldeRia.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

internal class SevenEventManager
{
    public static Dictionary<string, List<Events>> EventDic = new Dictionary<string, List<Events>>();

	public static bool registerOut(string eventname, object obj, string functname)
	{
		return register(EventDic, eventname, obj, functname);
	}

	public static bool deregisterOut(string eventname, object obj, string functname)
	{
		return deregister(EventDic, eventname, obj, functname);
	}

	private static bool register(Dictionary<string, List<Events>> events, string eventsname, object obj, string functname)
	{
		List<Events> list = null;
		// If the object is already listed under this event, the method returns true and adds
		// nothing, whatever functname is.
		if (events.TryGetValue(eventsname, out list))
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].eventname == eventsname && list[i].obj == obj)
				{
					return true;
				}
			}
		}

		Events item = new Events();
		item.eventname = eventsname;
		item.obj = obj;
		// GetMethod(string) finds only public methods. With no match the method returns false and
		// stores nothing.
		item.method = obj.GetType().GetMethod(functname);
		if (item.method == null)
		{
			return false;
		}

		if (!events.TryGetValue(eventsname, out list))
		{
			list = new List<Events>();
			list.Add(item);
			events.Add(eventsname, list);
			return true;
		}
		list.Add(item);
		return true;
	}

	/// <summary>
	/// Removes the first entry for obj under this event name; functname is not compared.
	/// </summary>
	public static bool deregister(Dictionary<string, List<Events>> events, string eventname, object obj, string functname)
	{
		List<Events> list = null;
		if (!events.TryGetValue(eventname, out list))
		{
			return false;
		}
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].eventname == eventname && list[i].obj == obj)
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	public static void fireOut(string eventname, object[] args)
	{
		fire_(EventDic, eventname, args);
	}

	private static void fire_(Dictionary<string, List<Events>> events, string eventname, object[] args)
	{
		if (events.ContainsKey(eventname))
		{
			List<Events> list = null;
			events.TryGetValue(eventname, out list);
			// Walks a copy, so a handler that registers or deregisters while the event fires does
			// not change the list being iterated.
			List<Events> eventsCopy = new List<Events>(list.ToArray());
			for (int i = 0; i < eventsCopy.Count; i++)
			{
				RunAction(eventsCopy[i], args);
			}
		}
	}

	/// <summary>
	/// A handler's exception is logged and swallowed, so the handlers after it still run.
	/// </summary>
	private static void RunAction(Events ets, object[] args)
	{
		try
		{
			ets.method.Invoke(ets.obj, args);
		}
		catch (Exception arg)
		{
			NKDebugTool.LogError("error" + arg);
		}
	}
}
