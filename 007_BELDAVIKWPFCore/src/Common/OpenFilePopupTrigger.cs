/*
 * A trigger action that shows a file-open dialog and then the popup from the base ShowPopupAction.
 * The bindable properties set up the dialog. The dialog must find each chosen file and folder,
 * allows multiple selection only if MultiSelect is set, and opens on the user's desktop. When the
 * user confirms, the chosen paths replace the contents of the bound SelectedFiles list, and then
 * the base action runs. If the user cancels, the list stays unchanged and no popup opens.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using VALTEMEX.WPF.Core.Triggers;

namespace BELDAVIK.WPF.Core.Common
{
	public class OpenFilePopupTrigger : ShowPopupAction
	{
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

		public bool IsPrintable
		{
			get { return (bool)GetValue(IsPrintableProperty); }
			set { SetValue(IsPrintableProperty, value); }
		}

		public static readonly DependencyProperty MultiSelectProperty =
			DependencyProperty.Register("MultiSelect", typeof(bool), typeof(OpenFilePopupTrigger), new UIPropertyMetadata(false));
		public static readonly DependencyProperty DefaultExtProperty =
			DependencyProperty.Register("DefaultExt", typeof(string), typeof(OpenFilePopupTrigger), new UIPropertyMetadata(""));
		public static readonly DependencyProperty FilterProperty =
			DependencyProperty.Register("Filter", typeof(string), typeof(OpenFilePopupTrigger), new UIPropertyMetadata(""));
		/// <summary>
		/// There is no default value, so a list must be bound here before the dialog is confirmed,
		/// or Clear fails on null.
		/// </summary>
		public static readonly DependencyProperty SelectedFilesProperty =
			DependencyProperty.Register("SelectedFiles", typeof(IList<string>), typeof(OpenFilePopupTrigger));
		public static readonly DependencyProperty IsPrintableProperty =
			DependencyProperty.Register("IsPrintable", typeof(bool), typeof(OpenFilePopupTrigger), new UIPropertyMetadata(false));

		protected override void Invoke(object parameter)
		{
			var dialog = new OpenFileDialog
			{
				DefaultExt = DefaultExt,
				Filter = string.Format("{0}|{1}", Filter, DefaultExt),
				CheckFileExists = true,
				CheckPathExists = true,
				Multiselect = MultiSelect,
                InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop)
			};

            if (dialog.ShowDialog() == true)
            {
                // The list is changed in place rather than replaced, so whatever is bound to it
                // sees the new paths. FileNames also holds the single path when only one file is
                // chosen.
                SelectedFiles.Clear();
                System.Array.ForEach(dialog.FileNames, SelectedFiles.Add);
                base.Invoke(parameter);
            }
		}
	}
}
