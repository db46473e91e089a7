/*
 * Provides two attached boolean properties that move keyboard focus when a control loads or its
 * data context changes. Setting FocusFirst to true makes the control look through its own visual
 * tree, itself included, and focus the first element that can take focus. Setting FocusHere to
 * true focuses the control itself on load and uses the same search when the data context changes.
 * The focus handlers are added only when the value changes to true; nothing removes them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BELDAVIK.WPF.Core.Common
{
	public static class FocusBehavior
	{
		public static readonly DependencyProperty FocusFirstProperty =
			DependencyProperty.RegisterAttached("FocusFirst", typeof (bool), typeof (Control),
				new PropertyMetadata(false, OnFocusFirstPropertyChanged));

		public static bool GetFocusFirst(Control control)
		{
			return (bool) control.GetValue(FocusFirstProperty);
		}

		public static void SetFocusFirst(Control control, bool value)
		{
			control.SetValue(FocusFirstProperty, value);
		}

		/// <summary>
		/// Runs only for Control targets with a bool value; a change to false adds nothing.
		/// </summary>
		private static void OnFocusFirstPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			var control = obj as Control;

			if (control == null || !(args.NewValue is Boolean))
			{
				return;
			}

			if ((Boolean) args.NewValue)
			{
				// Focus waits for Loaded because the visual tree the search walks must exist
				// first.
				control.Loaded += (sender, e) => FocusOnFirstAvailableControl(control);
				control.DataContextChanged += (sender, e) => FocusOnFirstAvailableControl(control);
			}
		}

		public static void FocusOnFirstAvailableControl(UIElement element)
		{
			var firstFocusable = GetFirstFocusable(element);

			if (firstFocusable != null)
			{
				firstFocusable.Focus();
			}
		}

		/// <summary>
		/// Depth-first and in child order: the element itself wins before any child if it is
		/// focusable, enabled, visible and, for a Control, a tab stop. For example, a non-focusable
		/// panel holding a disabled TextBox and then an enabled Button yields the Button. Returns
		/// null if nothing qualifies.
		/// </summary>
		private static UIElement GetFirstFocusable(UIElement element)
		{
			if (element == null)
			{
				return null;
			}

			if (element.Focusable && element.IsEnabled && element.IsVisible)
			{
				var control = element as Control;
				if (control==null || control.IsTabStop)
				{
					return element;
				}
			}

			var childrenCount = VisualTreeHelper.GetChildrenCount(element);

			for (var i = 0; i < childrenCount; i++)
			{
				// Visual children that are not UIElements are skipped.
				var childElement = VisualTreeHelper.GetChild(element, i) as UIElement;

				if (childElement != null)
				{
					var result = GetFirstFocusable(childElement);

					if (result != null)
					{
						return result;
					}
				}
			}

			return null;
		}

		public static readonly DependencyProperty FocusHereProperty =
			DependencyProperty.RegisterAttached("FocusHere", typeof (bool), typeof (Control),
				new PropertyMetadata(false, OnFocusHerePropertyChanged));

		public static bool GetFocusHere(Control control)
		{
			return (bool) control.GetValue(FocusHereProperty);
		}

		public static void SetFocusHere(Control control, bool value)
		{
			control.SetValue(FocusHereProperty, value);
		}

		private static void OnFocusHerePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			var control = obj as Control;

			if (control == null || !(args.NewValue is Boolean))
			{
				return;
			}

			if ((Boolean) args.NewValue)
			{
				// On load the control itself gets focus, but a later data context change runs the
				// first-focusable search from it instead.
				control.Loaded += (sender, e) => control.Focus();
				control.DataContextChanged += (sender, e) => FocusOnFirstAvailableControl(control);
			}
		}
	}
}
