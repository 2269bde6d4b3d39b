/*
 * Context built on the UI type UIManager returns for SettingView.
 */
namespace ZendaRa
{
    public class SettingContext : BaseContext
    {
        public SettingContext() : base(Singleton<UIManager>.Instance.GetUIType("SettingView"))
        {

        }
    }
}
