/*
 * Collects the rendered heights of the item containers of every ItemsControl under a ScrollViewer.
 * The search starts at the viewer's first visual child and goes depth-first. It stops descending
 * at each match, so an ItemsControl nested inside another is not collected. Items with no
 * generated container are skipped, so the list can be shorter than the item count.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AlnoTra.Helpers
{
    public class GetItemsControlHeightHelper
    {
        public static List<double> GetItemsControlHeight(ScrollViewer scrollViewer)
        {
            // GetChild throws if the viewer has no visual child yet, so its template must already
            // be applied.
            var depObj = VisualTreeHelper.GetChild(scrollViewer, 0);
            List<double> heightList = new List<double>();
            List<ItemsControl> itemsControls = new List<ItemsControl>();
            FindVisualChild<ItemsControl>(depObj, itemsControls);
            foreach (var item in itemsControls)
            {
                ItemContainerGenerator itemContainerGenerator = item.ItemContainerGenerator;
                for (int i = 0; i < itemContainerGenerator.Items.Count; i++)
                {
                    if (itemContainerGenerator.ContainerFromIndex(i) is UIElement touchButton)
                    {
                        // RenderSize is zero until layout has run.
                        heightList.Add(touchButton.RenderSize.Height);
                    }
                }
            }
            return heightList;
        }
        private static void FindVisualChild<T>(DependencyObject obj, List<T> list) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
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
