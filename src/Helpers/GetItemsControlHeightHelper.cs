/*
 * Gathers the rendered heights of the item containers of ItemsControls found below a
 * ScrollViewer's first visual child, in visual-tree order, with the recursive search feeding the
 * height loop.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AlnoTra.Helpers
{
    public class GetItemsControlHeightHelper
    {
        /// <summary>
        /// Gets the height of the list element
        /// </summary>
        /// <param name="scrollViewer"></param>
        /// <returns></returns>
        public static List<double> GetItemsControlHeight(ScrollViewer scrollViewer)
        {
            // The ScrollViewer needs at least one visual child, which means its template must
            // already be applied.
            DependencyObject firstChild = VisualTreeHelper.GetChild(scrollViewer, 0);

            List<double> listItemsControlHeight = new List<double>();
            List<ItemsControl> listItemsControl = new List<ItemsControl>();
            FindVisualChild<ItemsControl>(firstChild, listItemsControl);

            foreach (ItemsControl item in listItemsControl)
            {
                ItemContainerGenerator generator = item.ItemContainerGenerator;
                for (int i = 0; i < generator.Items.Count; i++)
                {
                    // Containers that are not generated, such as virtualized items, come back null
                    // and are skipped, so the list can be shorter than the item count and its
                    // indexes need not match item indexes.
                    UIElement uiItem = generator.ContainerFromIndex(i) as UIElement;
                    if (uiItem != null)
                    {
                        // RenderSize comes from the last layout pass, so the height is zero before
                        // the element is laid out.
                        listItemsControlHeight.Add(uiItem.RenderSize.Height);
                    }
                }
            }

            return listItemsControlHeight;
        }

        /// <summary>
        /// Find the list elements
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="list"></param>
        private static void FindVisualChild<T>(DependencyObject obj, List<T> list) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                // The search does not descend into a match, so an ItemsControl nested inside
                // another found one is not collected.
                if (child is T)
                {
                    list.Add((T)child);
                }
                else
                {
                    FindVisualChild<T>(child, list);
                }
            }
        }
    }
}
