/*
 * Searches WPF element trees, starting from any object, for elements of a requested
 * FrameworkElement type, either up through ancestors or down through descendants. The visual and
 * logical methods follow the same pattern, using VisualTreeHelper and LogicalTreeHelper
 * respectively. Parent searches return the nearest matching ancestor. Descendant searches use a
 * queue to walk breadth-first, either collecting every match or stopping at the first element with
 * a given Name.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace AlnoTra.Helper
{
    public static class ElementExtensions
    {
        /// <summary>
        /// Returns the closest visual ancestor of type T, or null when obj is not a
        /// DependencyObject or no ancestor matches; obj itself is never returned because the loop
        /// moves to the parent before testing.
        /// </summary>
        public static T FindVisualParent<T>(this object obj) where T : FrameworkElement
        {
            DependencyObject parent = obj as DependencyObject;
            while (parent != null)
            {
                parent = VisualTreeHelper.GetParent(parent);
                if (parent is T)
                {
                    return parent as T;
                }
            }
            return null;
        }

        /// <summary>
        /// Collects every element of type T at or below obj, including obj itself, in breadth-first
        /// order: for a root with children A and B, where A has child C, the visit order is root,
        /// A, B, C.
        /// </summary>
        public static List<T> FindVisualTree<T>(this object obj) where T : FrameworkElement
        {
            List<T> objlist = new List<T>();

            Queue<object> queue = new Queue<object> ();
            queue.Enqueue(obj);
            while (queue.Count > 0)
            {
                object item = queue.Dequeue();
                // An item that is not a DependencyObject is dropped, and its children are not
                // searched.
                if (item is DependencyObject)
                {
                    if (item is T)
                    {
                        objlist.Add(item as T);
                    }

                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(item as DependencyObject); i++)
                    {
                        queue.Enqueue(VisualTreeHelper.GetChild(item as DependencyObject, i));
                    }
                }
            }
            return objlist;
        }

        /// <summary>
        /// Returns the first element of type T whose Name equals name exactly, searching
        /// breadth-first from obj inclusive, so a shallower match wins over a deeper one; returns
        /// null if none matches.
        /// </summary>
        public static T FindVisualTree<T>(this object obj, string name) where T : FrameworkElement
        {
            T objresult = null;

            Queue<object> queue = new Queue<object>();
            queue.Enqueue(obj);
            while (queue.Count > 0)
            {
                object item = queue.Dequeue();
                if (item is DependencyObject)
                {
                    if (item is T && (item as T).Name == name)
                    {
                        objresult = item as T;
                        // Leaving the loop here leaves the remaining queued elements unvisited.
                        break;
                    }
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(item as DependencyObject); i++)
                    {
                        queue.Enqueue(VisualTreeHelper.GetChild(item as DependencyObject, i));
                    }
                }
            }
            return objresult;
        }

        public static T FindLogicalParent<T>(this object obj) where T : FrameworkElement
        {
            // Same upward walk as FindVisualParent, but over logical parents, so the nearest match
            // can differ from the visual one.
            DependencyObject parent = obj as DependencyObject;
            while (parent != null)
            {
                parent = LogicalTreeHelper.GetParent(parent);
                if (parent is T)
                {
                    return parent as T;
                }
            }
            return null;
        }

        public static List<T> FindLogicalTree<T>(this object obj) where T : FrameworkElement
        {
            List<T> objlist = new List<T>();

            Queue<object> queue = new Queue<object>();
            queue.Enqueue(obj);
            while (queue.Count > 0)
            {
                object item = queue.Dequeue();
                if (item is DependencyObject)
                {
                    if (item is T)
                    {
                        objlist.Add(item as T);
                    }

                    // GetChildren yields items typed as object, so non-element content can be
                    // enqueued here; the DependencyObject check above discards it.
                    foreach (object child in LogicalTreeHelper.GetChildren(item as DependencyObject))
                    {
                        queue.Enqueue(child);
                    }
                }
            }
            return objlist;
        }

        public static T FindLogicalTree<T>(this object obj, string name) where T : FrameworkElement
        {
            T objresult = null;

            Queue<object> queue = new Queue<object>();
            queue.Enqueue(obj);
            while (queue.Count > 0)
            {
                object item = queue.Dequeue();
                if (item is DependencyObject)
                {
                    if (item is T && (item as T).Name == name)
                    {
                        objresult = item as T;
                        break;
                    }

                    foreach (object child in LogicalTreeHelper.GetChildren(item as DependencyObject))
                    {
                        queue.Enqueue(child);
                    }
                }
            }
            return objresult;
        }
    }
}
