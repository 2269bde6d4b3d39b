/*
 * Context bound to the UI type named after LoseView1's class.
 */
using UnityEngine;
using ZendaRa;

public class LoseContext1:BaseContext
{
	public LoseContext1():base(Singleton<UIManager>.Instance.GetUIType(typeof(LoseView1).Name))
	{
	}
}
