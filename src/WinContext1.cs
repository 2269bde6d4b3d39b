/*
 * Declares the context that resolves the "WinView1" UI type from UIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using Random = UnityEngine.Random;
using ZendaRa;

public class WinContext1 : BaseContext
{
	public WinContext1() : base(Singleton<UIManager>.Instance.GetUIType("WinView1"))
	{

	}
}
