/*
 * Context built on the UI type UIManager returns for RateUsView.
 */
using ZendaRa;

public class RateUsContext :BaseContext
{
   public RateUsContext():base(Singleton<UIManager>.Instance.GetUIType("RateUsView"))
   {

   }
}
