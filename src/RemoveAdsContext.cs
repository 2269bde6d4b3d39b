/*
 * Context built on the UI type UIManager returns for RemoveAdsView.
 */
using ZendaRa;

public class RemoveAdsContext :BaseContext 
{
    public RemoveAdsContext():base(Singleton<UIManager>.Instance.GetUIType("RemoveAdsView"))
    {

    }
}
