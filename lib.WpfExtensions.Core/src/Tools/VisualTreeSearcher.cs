using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace lib.WpfExtensions.Core.Tools
{
    public static class VisualTreeSearcher
    {
        /// <summary>
        ///     Returns the first descendent of the given type from the visual tree.
        /// </summary>
        /// <typeparam name="T">The type of the descendent to find.</typeparam>
        /// <param name="control">The control to start with.</param>
        /// <returns>The first descendent of the given type found in the visual tree.</returns>
        public static T FindDescendentVisual<T>(this DependencyObject control) where T : DependencyObject
        {
            // Stops the lazy walk at the first match, so the rest of the tree is never visited.
            return control.FindDescendentVisuals<T>().FirstOrDefault();
        }

        /// <summary>
        /// Depth-first, pre-order: each child is yielded before its own descendants, and only then
        /// does the next sibling follow. The walk is lazy, so it goes only as far as the caller
        /// enumerates.
        /// </summary>
        public static IEnumerable<T> FindDescendentVisuals<T>(this DependencyObject control) where T : DependencyObject
        {
            var numControlsInTree = VisualTreeHelper.GetChildrenCount(control);
            for (var i = 0; i < numControlsInTree; i++)
            {
                var subControl = VisualTreeHelper.GetChild(control, i);
                var result = subControl as T;

                //match the passed in type
                if (result != null)
                {
                    yield return result;
                }


                // Recurses into every child, matched or not, so matches nested inside other
                // matches are returned too.
                foreach (var child in subControl.FindDescendentVisuals<T>())
                {
                    yield return child;
                }
            }
        }

        public static T FindAncestorVisual<T>(this DependencyObject control) where T : DependencyObject
        {
            var parent = control;
            while (parent != null)
            {
                // Moves up before testing, so the starting control itself is never returned, even
                // when it is a T.
                parent = VisualTreeHelper.GetParent(parent);
                if (parent is T)
                {
                    return (T) parent;
                }
            }

            return null;
        }

        /// <summary>
        ///     Finds a Xaml descendent in the element tree.
        /// </summary>
        /// <param name="parent">The DependencyObject that contains the Xaml element you want to find.</param>
        /// <param name="name">The name of the element to find.</param>
        /// <returns>The desired element, or null if unsuccessful.</returns>
        public static FrameworkElement FindDescendentVisualByName(this DependencyObject parent, string name)
        {
            if (parent == null)
                return null;
            // All direct children are checked by name before any subtree, so a match at this level
            // wins over a deeper one.
            for (var index = 0; index < VisualTreeHelper.GetChildrenCount(parent); ++index)
            {
                var child = VisualTreeHelper.GetChild(parent, index) as FrameworkElement;
                if (child != null && child.Name == name)
                    return child;
            }

            // Reached only when no direct child matched. It returns the first match found in a
            // child's subtree, in child order.
            for (var index = 0; index < VisualTreeHelper.GetChildrenCount(parent); ++index)
            {
                var child = VisualTreeHelper.GetChild(parent, index);
                var obj = child.FindDescendentVisualByName(name);
                if (obj != null)
                    return obj;
            }

            return null;
        }

        /// <summary>
        ///     Finds the root visual of a visual tree, getting the parent of parent of ... the root visual.
        /// </summary>
        /// <returns>The root visual.</returns>
        public static DependencyObject FindVisualTreeRoot(this DependencyObject initial)
        {
            var root = initial;
            var current = initial;

            while (current != null)
            {
                // Records the node before stepping up, so root holds the last non-null node when
                // the loop ends. A null start returns null.
                root = current;
                if (current is Visual || current is Visual3D)
                {
                    current = VisualTreeHelper.GetParent(current);
                }
                else
                {
                    // If the current visual isn't actually a visual, such as a TextElement, try
                    // getting the parent using the logical tree navigator.
                    current = LogicalTreeHelper.GetParent(current);
                }
            }

            return root;
        }
    }
}
