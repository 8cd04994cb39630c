using System.Windows;
using System.Windows.Media;

namespace TomAndJerryGame.Class
{
    /// <summary>
    /// Finds controls in the visual tree
    /// </summary>
    public static class FindControls
    {
        /// <summary>
        /// Returns the first element of type T with the given name below parent
        /// </summary>
        /// <param name="parent">Where the search starts</param>
        /// <param name="childName">Name of the element</param>
        /// <returns>The element, or null when there is none</returns>
        public static T FindChild<T>(DependencyObject parent, string childName) where T : FrameworkElement
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var element = child as T;
                if (element != null && element.Name == childName)
                {
                    return element;
                }
                var found = FindChild<T>(child, childName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
