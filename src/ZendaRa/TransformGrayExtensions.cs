namespace ZendaRa
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Greys out (or restores to white) the images or texts of a UI object and its children.
    /// </summary>
    public static class TransformGrayExtensions
    {
        public static void GrayImage(this Transform transform, bool gray)
        {
            foreach (Image image in transform.GetComponentsInChildren<Image>())
            {
                image.color = gray ? Color.gray : Color.white;
            }
        }

        public static void GrayText(this Transform transform, bool gray)
        {
            foreach (Text text in transform.GetComponentsInChildren<Text>())
            {
                text.color = gray ? Color.gray : Color.white;
            }
        }
    }
}
