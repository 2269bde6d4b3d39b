/*
 * Context whose UI type is looked up by the name "HomeSceneMainMenuView".
 */
using UnityEngine;
using ZendaRa;

public class HomeSceneMainMenuContext : BaseContext
{
    public HomeSceneMainMenuContext() : base(Singleton<UIManager>.Instance.GetUIType("HomeSceneMainMenuView"))
    {

    }

}
