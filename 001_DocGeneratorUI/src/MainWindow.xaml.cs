/*
 * Connects the window's controls to the view models they show. Each video with a file gets its
 * MediaElement registered under its view model on Loaded and dropped on Unloaded. The view model's
 * PlayRequested event is looked up in that registry and carried out on the matching player.
 * Hyperlinks open the file resolved against the document's folder. Each page the pages panel shows
 * has its PropertyChanged hooked, so a new SelectedSection is scrolled into view in SectionsList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DocGenerator.Core.Model;
using DocGenerator.Core.ViewModels.DocGeneratorControls;
using DocGenerator.Core.ViewModels.DocGeneratorDocLevels;

namespace DocGenerator.UI
{
    /// <summary>
    /// The wizard's window; App.OnStartup sets a MainViewModel as its DataContext.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Rewind and Forward shift the position by this much, e.g. from 0:25 Rewind goes to 0:15
        /// and Forward to 0:35.
        /// </summary>
        private static readonly TimeSpan VideoSeekStep = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Filled in Video_Loaded and emptied in Video_Unloaded. Only videos with a file enter it,
        /// and only those are subscribed to PlayRequested, so the lookup in Video_PlayRequested
        /// finds their player.
        /// </summary>
        private readonly Dictionary<DocGeneratorVideoControlViewModel, MediaElement> _videoPlayers = new Dictionary<DocGeneratorVideoControlViewModel, MediaElement>();

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A relative name is taken from the document's folder, where the template's other files lie.
        /// </summary>
        private static string DocumentFile(DocGeneratorLinkViewModel link)
        {
            // Path.Combine returns the second part unchanged when it is rooted, so an absolute
            // file name ignores the document's folder.
            return Path.Combine(link.DocVM.DocumentPath, link.ServiceLibraryFile);
        }

        private void Link_Click(object sender, RoutedEventArgs e)
        {
            // The Hyperlink's DataContext is the link view model; the resolved path is handed to
            // Process.Start.
            Process.Start(DocumentFile((DocGeneratorLinkViewModel)((Hyperlink)sender).DataContext));
        }

        /// <summary>
        /// A video without a file gets no player: its Play shows the view model's own "video not available" message.
        /// </summary>
        private void Video_Loaded(object sender, RoutedEventArgs e)
        {
            var player = (MediaElement)sender;
            var video = (DocGeneratorVideoControlViewModel)player.DataContext;
            if (video.ServiceLibraryFile == null)
                return;
            player.Source = new Uri(DocumentFile(video));
            // The player is registered before the handler is attached, so a request arriving right
            // away already finds it.
            _videoPlayers[video] = player;
            video.PlayRequested += Video_PlayRequested;
        }

        private void Video_Unloaded(object sender, RoutedEventArgs e)
        {
            var video = (DocGeneratorVideoControlViewModel)((MediaElement)sender).DataContext;
            // Detaching stops the view model from holding this window's handler once the element
            // leaves the tree. Removing a video that never got a player has no effect.
            video.PlayRequested -= Video_PlayRequested;
            _videoPlayers.Remove(video);
        }

        private void Video_PlayRequested(object sender, EventArgs e)
        {
            // The sender is the view model that raised the request; the dictionary indexer throws
            // for a video that has no registered player.
            var player = _videoPlayers[(DocGeneratorVideoControlViewModel)sender];
            // A behaviour not listed below leaves the player untouched.
            switch (((VideoEventArgs)e).Behaviour)
            {
                case VideoBehaviour.Play:
                    player.Play();
                    break;
                case VideoBehaviour.Pause:
                    player.Pause();
                    break;
                case VideoBehaviour.Stop:
                    player.Stop();
                    break;
                case VideoBehaviour.Rewind:
                    player.Position -= VideoSeekStep;
                    break;
                case VideoBehaviour.Forward:
                    player.Position += VideoSeekStep;
                    break;
            }
        }

        private void PagePanel_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The old page is unhooked before the new one is hooked, so only the page currently
            // shown scrolls the list.
            if (e.OldValue is INotifyPropertyChanged oldPage)
                oldPage.PropertyChanged -= Page_PropertyChanged;
            if (e.NewValue is INotifyPropertyChanged newPage)
                newPage.PropertyChanged += Page_PropertyChanged;
        }

        /// <summary>
        /// The page's NavigateToSelection raises SelectedSection: that section is brought into view.
        /// </summary>
        private void Page_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // ContainerFromItem yields null when the section has no generated container yet, and
            // the null-conditional call then skips the scroll.
            if (e.PropertyName == nameof(DocGeneratorPageViewModel.SelectedSection))
                (SectionsList.ItemContainerGenerator.ContainerFromItem(((DocGeneratorPageViewModel)sender).SelectedSection) as FrameworkElement)?.BringIntoView();
        }
    }
}
