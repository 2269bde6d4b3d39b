/*
 * Context built on the UI type UIManager returns for QuitGameView.
 */
using ZendaRa;

public class QuitGameContext : BaseContext 
{
   public QuitGameContext():base(Singleton<UIManager>.Instance.GetUIType("QuitGameView"))
   {

   }
}
