/*
 * Attached string property that merges resource dictionaries into an element from XAML. The value
 * lists entries separated by semicolons, each optionally prefixed with an assembly name and a
 * colon. BuildPackUris turns these entries into pack URIs. The change handler then merges one
 * SharedResourceDictionary per URI into the element's Resources.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace lib.WpfExtensions.Core.Resources
{
    public static class SharedResources
    {
        public static readonly DependencyProperty MergedDictionariesProperty = DependencyProperty.RegisterAttached(
            "MergedDictionaries",
            typeof(string),
            typeof(SharedResources),
            new FrameworkPropertyMetadata(null, OnMergedDictionariesChanged)
        );

        public static string GetMergedDictionaries(DependencyObject d)
        {
            return (string)d.GetValue(MergedDictionariesProperty);
        }

        public static void SetMergedDictionaries(DependencyObject d, string value)
        {
            d.SetValue(MergedDictionariesProperty, value);
        }

        private static void OnMergedDictionariesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            string value = e.NewValue as string;
            // Null or empty values do nothing, and dictionaries merged for an earlier value are
            // never removed.
            if (string.IsNullOrEmpty(value)) return;

            foreach (string packUri in BuildPackUris(value))
            {
                // Only FrameworkElement and FrameworkContentElement carry Resources; other objects
                // are skipped.
                FrameworkElement frameworkElement = d as FrameworkElement;
                FrameworkContentElement frameworkContentElement = d as FrameworkContentElement;
                
                if (frameworkElement != null)
                {
                    SharedResourceDictionary resources = new SharedResourceDictionary { Source = new Uri(packUri) };
                    frameworkElement.Resources.MergedDictionaries.Add(resources);
                }
                else if (frameworkContentElement != null)
                {
                    SharedResourceDictionary resources = new SharedResourceDictionary { Source = new Uri(packUri) };
                    frameworkContentElement.Resources.MergedDictionaries.Add(resources);
                }
            }
        }

        internal static IEnumerable<string> BuildPackUris(string value)
        {
            string[] pairs = value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            string assemblyName = null;

            for (int i = 0; i < pairs.Length; i++)
            {
                string pair = pairs[i];
                // Splitting at the first colon only keeps any later colons in the path.
                string[] pairSplitted = pair.Split(new char[] { ':' }, 2, StringSplitOptions.RemoveEmptyEntries);

                string rawAssemblyName;
                string rawPath;

                if (pairSplitted.Length == 2)
                {
                    rawAssemblyName = pairSplitted[0];
                    rawPath = pairSplitted[1];

                    assemblyName = rawAssemblyName;
                }
                else
                {
                    // Because assemblyName carries over from earlier entries, only the first entry
                    // can lack one; the method is lazy, so this exception surfaces when the change
                    // handler starts enumerating.
                    if (assemblyName == null) throw new ArgumentException("The passed value is invalid. You have to specify the assembly that contains the resource dictionary. Example: 'MyAssembly:/Path/to/Resources.xaml'.");

                    rawAssemblyName = assemblyName;
                    rawPath = pairSplitted[0];
                }

                // Leading slashes are trimmed because the format already supplies one after
                // component.
                yield return string.Format("pack://application:,,,/{0};component/{1}", rawAssemblyName, rawPath.TrimStart('/'));
            }
        }
    }
}
