/*
 * A trigger action that shows an open-file dialog starting on the desktop. Its options come from
 * bindable dependency properties. When the user confirms, it refills the bound SelectedFiles list
 * with the chosen paths and then runs FileChosenCommand with a null parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using Microsoft.Win32;

namespace BELDAVIK.WPF.Core.Common
{
	public class OpenFileTrigger : TriggerAction<FrameworkElement>
	{
		public static readonly DependencyProperty MultiSelectProperty = DependencyProperty.Register("MultiSelect", typeof(bool), typeof(OpenFileTrigger), new UIPropertyMetadata(false));
		public static readonly DependencyProperty DefaultExtProperty = DependencyProperty.Register("DefaultExt", typeof(string), typeof(OpenFileTrigger), new UIPropertyMetadata(""));
		public static readonly DependencyProperty FilterProperty = DependencyProperty.Register("Filter", typeof(string), typeof(OpenFileTrigger), new UIPropertyMetadata(""));
		/// <summary>
		/// There is no default value, so SelectedFiles is null until bound or set. Invoke clears
		/// and fills the existing list rather than assigning a new one, so a list must already be
		/// supplied.
		/// </summary>
		public static readonly DependencyProperty SelectedFilesProperty = DependencyProperty.Register("SelectedFiles", typeof(IList<string>), typeof(OpenFileTrigger), null);
		public static readonly DependencyProperty FileChosenCommandProperty = DependencyProperty.Register("FileChosenCommand", typeof(ICommand), typeof(OpenFileTrigger), null);

		public bool MultiSelect
		{
			get { return (bool)GetValue(MultiSelectProperty); }
			set { SetValue(MultiSelectProperty, value); }
		}
		public string DefaultExt
		{
			get { return (string)GetValue(DefaultExtProperty); }
			set { SetValue(DefaultExtProperty, value); }
		}
		public string Filter
		{
			get { return (string)GetValue(FilterProperty); }
			set { SetValue(FilterProperty, value); }
		}
		public IList<string> SelectedFiles
		{
			get { return (IList<string>)GetValue(SelectedFilesProperty); }
			set { SetValue(SelectedFilesProperty, value); }
		}
		public ICommand FileChosenCommand
		{
			get { return (ICommand)GetValue(FileChosenCommandProperty); }
			set { SetValue(FileChosenCommandProperty, value); }
		}

		protected override void Invoke(object parameter)
		{
			// Filter and DefaultExt are joined as "Filter|DefaultExt". For example, "Text files"
			// and "*.txt" give "Text files|*.txt": Filter supplies the label and DefaultExt the
			// pattern.
			var dlg = new OpenFileDialog
			{
				DefaultExt = DefaultExt,
				Filter = string.Format("{0}|{1}", Filter, DefaultExt),
				CheckFileExists = true,
				CheckPathExists = true,
				Multiselect = MultiSelect,
				InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
			};
			var result = dlg.ShowDialog();
			// ShowDialog returns a nullable bool, and only true counts. Cancelling leaves
			// SelectedFiles as it was.
			if (result == true)
			{
				SelectedFiles.Clear();
				// FileNames holds a single path unless MultiSelect is true.
				Array.ForEach(dlg.FileNames, SelectedFiles.Add);

				// The command receives null, so its handler has to read the paths from
				// SelectedFiles.
				if (FileChosenCommand != null && FileChosenCommand.CanExecute(null))
				{
					FileChosenCommand.Execute(null);
				}
			}
		}
	}
}
