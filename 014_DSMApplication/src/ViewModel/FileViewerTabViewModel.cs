using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Input;
using BELDAVIK.WPF.Core;
using DSMUtilities;
using DSMUtilities.ServiceTool;
using VALTEMEX.Core;
using VALTEMEX.WPF.Core;

namespace DSMApplication.ViewModel
{
    /// <summary>
    /// The file viewer tab: the files that DSM keeps for each set-up service tool in the tool's folder of the
    /// user data (Utilities.GetServiceToolDirectory), newest first, and a command that opens one.
    /// </summary>
    public class FileViewerTabViewModel : DSMBaseViewModel
    {
        private readonly ServiceToolPaths _serviceToolPaths;
        private IList<FileViewerItem> _files = new List<FileViewerItem>();

        public FileViewerTabViewModel(ServiceToolPaths serviceToolPaths)
        {
            _serviceToolPaths = serviceToolPaths ?? throw new ArgumentNullException(nameof(serviceToolPaths));
            UpdateFolderList();
        }

        public IList<FileViewerItem> Files
        {
            get { return _files; }
            private set
            {
                _files = value;
                RaisePropertyChanged(() => Files);
            }
        }

        public FileViewerItem SelectedFile { get; set; }

        public ICommand OpenFileCommand
        {
            get { return new DelegateCommand<FileViewerItem>(file => Process.Start((file ?? SelectedFile).FullPath), file => (file ?? SelectedFile) != null); }
        }

        /// <summary>Reads the tools' folders again (the tab calls it each time it is shown).</summary>
        public void UpdateFolderList()
        {
            var files = new List<FileViewerItem>();
            foreach (var tool in _serviceToolPaths.GetServiceTools().Where(t => t.Setup && t.Enabled))
            {
                var folder = Utilities.GetServiceToolDirectory(tool.Name);
                if (!Directory.Exists(folder))
                {
                    continue;
                }

                files.AddRange(new DirectoryInfo(folder).EnumerateFiles("*", SearchOption.AllDirectories)
                    .Select(f => new FileViewerItem(tool.Name.GetDescription(), f)));
            }

            Files = files.OrderByDescending(f => f.Modified).ToList();
        }
    }

    /// <summary>One file of the file viewer: its tool, name, folder and time of change.</summary>
    public class FileViewerItem
    {
        public FileViewerItem(string serviceTool, FileInfo file)
        {
            ServiceTool = serviceTool;
            Name = file.Name;
            Folder = file.DirectoryName;
            FullPath = file.FullName;
            Modified = file.LastWriteTime;
        }

        public string ServiceTool { get; }
        public string Name { get; }
        public string Folder { get; }
        public string FullPath { get; }
        public DateTime Modified { get; }
    }
}
