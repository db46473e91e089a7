/*
 * Attached properties for DataGrid that add three behaviours: pushing one data context onto every
 * column and header, scrolling the selected row into view, and forwarding selection changes to a
 * DelegateCommand. Columns are not in the visual tree, so they do not inherit the grid's
 * DataContext. DataContextForColumns copies the value onto them directly. The other two properties
 * attach or detach a static SelectionChanged handler from their change callbacks. Setting the
 * property turns a behaviour on, and clearing it turns the behaviour off.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VALTEMEX.WPF.Core;

namespace BELDAVIK.WPF.Core.Common
{
	public class DataGridExtensions
	{
		public static readonly DependencyProperty DataContextForColumnsProperty = DependencyProperty.RegisterAttached("DataContextForColumns", typeof(object), typeof(DataGridExtensions), new UIPropertyMetadata(new PropertyChangedCallback(OnDataContextChanged)));
		public static readonly DependencyProperty AutoScrollIntoViewProperty = DependencyProperty.RegisterAttached("AutoScrollIntoView", typeof(bool), typeof(DataGridExtensions), new UIPropertyMetadata(false, OnAutoScrollIntoViewWhenSelectionChanged));
		public static readonly DependencyProperty SelectedItemsChangedHandlerProperty = DependencyProperty.RegisterAttached("SelectedItemsChangedHandler", typeof(DelegateCommand), typeof(DataGridExtensions), new FrameworkPropertyMetadata(OnSelectedItemsChangedHandlerChanged));

		static DataGridExtensions()
		{
			// Makes DataContext a property owned by DataGridColumn as well, so that the values set
			// on columns in OnDataContextChanged can serve column bindings.
			FrameworkElement.DataContextProperty.AddOwner(typeof(DataGridColumn));
		}

		public static object GetDataContextForColumns(DependencyObject obj)
		{
			return obj.GetValue(DataContextForColumnsProperty);
		}

		public static void SetDataContextForColumns(DependencyObject obj, object value)
		{
			obj.SetValue(DataContextForColumnsProperty, value);
		}

		/// <summary>
		/// The value is copied only to the columns present when it changes. Columns added later get
		/// nothing until the value changes again. Targets that are not DataGrids are ignored.
		/// </summary>
		private static void OnDataContextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var dataGrid = d as DataGrid;
			if (dataGrid == null) return;

			foreach (DataGridColumn column in dataGrid.Columns)
			{
				column.SetValue(FrameworkElement.DataContextProperty, e.NewValue);

				// Only headers that are FrameworkElements receive the context. Plain string
				// headers are skipped.
				var header = column.Header as FrameworkElement;
				if (header != null)
				{
					header.SetValue(FrameworkElement.DataContextProperty, e.NewValue);
				}
			}
		}

		public static bool GetAutoScrollIntoView(DataGrid dataGrid)
		{
			return (bool)dataGrid.GetValue(AutoScrollIntoViewProperty);
		}

		public static void SetAutoScrollIntoView(DataGrid dataGrid, bool value)
		{
			dataGrid.SetValue(AutoScrollIntoViewProperty, value);
		}

		private static void OnAutoScrollIntoViewWhenSelectionChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
		{
			var dataGrid = depObj as DataGrid;
			if (dataGrid == null) return;
			// Guards against a non-bool value before the cast below.
			if (!(e.NewValue is bool)) return;
			if ((bool)e.NewValue)
				dataGrid.SelectionChanged += OnDataGridSelectionChanged;
			else
				dataGrid.SelectionChanged -= OnDataGridSelectionChanged;
		}

		private static void OnDataGridSelectionChanged(object sender, RoutedEventArgs e)
		{
			// SelectionChanged is a bubbling routed event, so selectors inside cells would also
			// reach this handler. Only selections made on the grid itself are acted on.
			if (sender != e.OriginalSource) return;
			var dataGrid = e.OriginalSource as DataGrid;
			if (dataGrid != null)
			{
				try
				{
					if (dataGrid.SelectedItem != null)
						dataGrid.ScrollIntoView(dataGrid.SelectedItem);
				}
				catch { }
			}
		}

		public static DelegateCommand GetSelectedItemsChangedHandler(DependencyObject element)
		{
			if (element == null) throw new ArgumentNullException("element");
			return (DelegateCommand)element.GetValue(SelectedItemsChangedHandlerProperty);
		}

		public static void SetSelectedItemsChangedHandler(DependencyObject element, DelegateCommand value)
		{
			if (element == null) throw new ArgumentNullException("element");
			element.SetValue(SelectedItemsChangedHandlerProperty, value);
		}

		private static void OnSelectedItemsChangedHandlerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Only a DataGrid target is supported here, since this cast throws for anything else.
			var element = (DataGrid)d;
			// Subscribes only on the change from null to non-null, so replacing one command with
			// another keeps a single subscription. The handler looks up the current command on
			// every event.
			if (e.OldValue == null && e.NewValue != null)
			{
				element.SelectionChanged += ItemsControl_SelectionChanged;
			}
			if (e.OldValue != null && e.NewValue == null)
			{
				element.SelectionChanged -= ItemsControl_SelectionChanged;
			}
		}

		public static void ItemsControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var lb = (DataGrid)sender;
			var handler = GetSelectedItemsChangedHandler(lb);
			// The grid's SelectedItems collection itself is passed as the command parameter.
			handler.Execute(lb.SelectedItems);
		}
	}
}
