/*
 * Provides concrete UnityEvent subclasses for events with no payload and with int, bool, object
 * and Card payloads. Events of these shapes can then be declared as fields and created with new.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 简单的事件分发
/// </summary>
public class EventUtil {

    public delegate void SimpleEventDelegate();
}

public class SimpleEvent : UnityEvent
{
}

public class IntegerEvent : UnityEvent<int>
{
}

public class ObjectEvent : UnityEvent<object>
{
}

public class GameEvent : UnityEvent
{
}


public class GameIntEvent : UnityEvent<int>
{
}
public class GameBoolEvent : UnityEvent<bool>
{
}

public class GameCardEvent : UnityEvent<Card>
{
}
