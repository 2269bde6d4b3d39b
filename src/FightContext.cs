/*
 * Context whose UI type is looked up by FightView's class name.
 */
using UnityEngine;
using ZendaRa;

/// <summary>
/// 战斗环境
/// </summary>
public class FightContext : BaseContext
{
	public FightContext()
		: base(Singleton<UIManager>.Instance.GetUIType(typeof(FightView).Name))
	{
	}
}
