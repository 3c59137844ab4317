/*
 * Extension methods that search WPF visual and logical trees starting from any object, plus two
 * ScrollViewer helpers. The parent searches climb one step at a time and return the first ancestor
 * of the requested type. The tree searches walk downward breadth-first with a queue: one form
 * collects every match, the other stops at the first match whose Name equals the given name. A
 * start object that is not a DependencyObject yields null or an empty list. The ScrollViewer
 * helpers either hand off to another helper for item heights or ease the vertical offset toward a
 * target on a dispatcher timer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Media;

namespace AlnoTra.Helper
{
    public static class ElementExtensions
    {
        /// <summary>
        /// The object itself is never returned, even when it is a T, because the loop moves to the
        /// parent before testing. The loop returns null once GetParent runs past the root.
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
        /// Results are in level order: the start object first if it matches, then its children,
        /// then grandchildren. A match does not stop descent, so matches nested inside other
        /// matches are collected too.
        /// </summary>
        public static List<T> FindVisualTree<T>(this object obj) where T : FrameworkElement
        {
            List<T> list = new List<T>();

            var queue = new Queue<object>();
            queue.Enqueue(obj);
            while (queue.Count > 0)
            {
                var item = queue.Dequeue();
                if (item is DependencyObject dependencyObj)
                {
                    if (item is T)
                    {
                        list.Add(item as T);
                    }
                    int count = VisualTreeHelper.GetChildrenCount(dependencyObj);
                    for (int i = 0; i < count; ++i)
                    {
                        queue.Enqueue(VisualTreeHelper.GetChild(dependencyObj, i));
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Breadth-first order means the shallowest element with that name wins, and siblings are
        /// checked before any deeper element. The result is null if nothing matches.
        /// </summary>
        public static T FindVisualTree<T>(this object obj, string name) where T : FrameworkElement
        {
            T item = null;

            var queue = new Queue<object>();
            queue.Enqueue(obj);
            while (queue.Count > 0)
            {
                var value = queue.Dequeue();
                if (value is DependencyObject dependencyObj)
                {
                    if (value is T && ((value as T).Name == name))
                    {
                        item = value as T;
                        // The break ends the whole search and leaves the rest of the queue
                        // unvisited.
                        break;
                    }
                    int count = VisualTreeHelper.GetChildrenCount(dependencyObj);
                    for (int i = 0; i < count; ++i)
                    {
                        queue.Enqueue(VisualTreeHelper.GetChild(dependencyObj, i));
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Works like FindVisualParent but follows logical parents, which can differ from visual
        /// parents for templated content.
        /// </summary>
        public static T FindLogicalParent<T>(this object obj) where T : FrameworkElement
        {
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
            List<T> list = new List<T>();

            var queue = new Queue<object>();
            queue.Enqueue(obj);
            while (queue.Count > 0)
            {
                var item = queue.Dequeue();
                if (item is DependencyObject dependencyObj)
                {
                    if (item is T)
                    {
                        list.Add(item as T);
                    }
                    // Logical children can be plain objects such as strings. They are queued, then
                    // dropped by the DependencyObject test above, so only dependency objects are
                    // searched further.
                    foreach (var subItem in LogicalTreeHelper.GetChildren(dependencyObj))
                    {
                        queue.Enqueue(subItem);
                    }
                }
            }
            return list;
        }

        public static T FindLogicalTree<T>(this object obj, string name) where T : FrameworkElement
        {
            T item = null;

            var queue = new Queue<object>();
            queue.Enqueue(obj);
            while (queue.Count > 0)
            {
                var value = queue.Dequeue();
                if (value is DependencyObject dependencyObj)
                {
                    if (value is T && ((value as T).Name == name))
                    {
                        item = value as T;
                        break;
                    }

                    foreach (var subItem in LogicalTreeHelper.GetChildren(dependencyObj))
                    {
                        queue.Enqueue(subItem);
                    }
                }
            }

            return item;
        }
    
        /// <summary>
        /// Heights of the items of the lists inside the scroll viewer, top to bottom.
        /// </summary>
        public static List<double> GetItemsControlHeight(this ScrollViewer scrollViewer)
        {
            return AlnoTra.Helpers.GetItemsControlHeightHelper.GetItemsControlHeight(scrollViewer);
        }

        /// <summary>
        /// Scrolls to the offset in small steps over a quarter of a second.
        /// </summary>
        public static void AnimatedScrollToVerticalOffset(this ScrollViewer scrollViewer, double offset)
        {
            // The start offset is captured once. Each tick computes an absolute position from it,
            // not from the current offset.
            double from = scrollViewer.VerticalOffset;
            int step = 0;
            const int steps = 10;
            var timer = new DispatcherTimer(DispatcherPriority.Render, scrollViewer.Dispatcher) { Interval = TimeSpan.FromMilliseconds(25) };
            timer.Tick += (s, e) =>
            {
                step++;
                // Quadratic ease-out: fast at first, slowing near the end. Scrolling from 0 to 200
                // gives 38 on tick 1 (progress 0.19), 150 on tick 5 (0.75) and exactly 200 on tick
                // 10 (1.0).
                double progress = 1 - Math.Pow(1 - (double)step / steps, 2);
                scrollViewer.ScrollToVerticalOffset(from + (offset - from) * progress);
                // The timer stops after the tenth tick, about 250 ms after start at 25 ms per
                // tick.
                if (step >= steps)
                    timer.Stop();
            };
            timer.Start();
        }
    }
}
