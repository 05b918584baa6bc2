/*
 * EventArgs carrying one untyped object payload in m_Object.
 */
using System;
/**
 * 远程接口调用请求事件
 **/
public class DelayPushArg : EventArgs
{
	public object m_Object;
	
	public DelayPushArg()
	{

	}
}
