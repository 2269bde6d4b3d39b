/*
 * Context built on the UI type UIManager returns for SignInView.
 */
using ZendaRa;

public class SignInContext :BaseContext
{
    public SignInContext():base(Singleton<UIManager>.Instance.GetUIType("SignInView"))
    {

    }
}
