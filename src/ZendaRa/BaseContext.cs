namespace ZendaRa
{
    /// <summary>
    /// One entry of the view stack: names the view it shows.
    /// </summary>
    public class BaseContext
    {
        public UIType ViewType { get; private set; }

        public BaseContext(UIType viewType)
        {
            ViewType = viewType;
        }
    }
}
