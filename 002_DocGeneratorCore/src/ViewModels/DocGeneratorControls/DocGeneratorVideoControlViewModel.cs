/*
 * Backs a video player control by keeping the playing state and translated button captions, and
 * turning user commands into PlayRequested events that carry a VideoBehaviour. Play acts as a
 * play/pause toggle, while the stop, rewind and forward commands can execute only while IsPlaying
 * is true. Every state change goes through the IsPlaying setter, which swaps PlayPauseLabel
 * between the Pause and Play captions. Those captions stay null until UpdateTranslation has run.
 */
using System;
using VALTEMEX.WPF.Core;
using System.Windows.Input;
using Microsoft.Windows.Controls;
using DocGenerator.Core.Model;
using DocGenerator.Core.ViewModels.Factory;
using VALTEMEX.WPF.Core.DataModels;
using System.Linq.Expressions;

namespace DocGenerator.Core.ViewModels.DocGeneratorControls
{
    public class DocGeneratorVideoControlViewModel : DocGeneratorLinkViewModel
    {
        private bool _isPlaying;
        private bool paused;
        private string _playPauseLabel;

        /// <summary>
        /// No setter or initializer sets it, so it always returns null.
        /// </summary>
        public override string ValueString { get; }

        public override ControlType CurrentType => ControlType.Video;

        public override void UpdateTranslation(VALTEMEX.WPF.Core.Common.ObservableDictionary<string, string> translation)
        {
            base.UpdateTranslation(translation);
            VideoNotFound = translation["VideoNotAvailable"];
            Play = translation["PlayVideo"];
            Pause = translation["PauseVideo"];
            Forward = translation["ForwardVideo"];
            Rewind = translation["RewindVideo"];
            Stop = translation["StopVideo"];
            // Reapplied here so the label shows the new language for the current state right away,
            // not only after the next state change.
            PlayPauseLabel = IsPlaying ? Pause : Play;
        }

        public string VideoNotFound { get; set; }
        public string Play { get; set; }
        public string Pause { get; set; }
        public string Forward { get; set; }
        public string Rewind { get; set; }
        public string Stop { get; set; }

        /// <summary>
        /// Each read creates a new command. This one has no can-execute condition, so play/pause is
        /// always available.
        /// </summary>
        public ICommand PlayCommand
        {
            get
            {
                return new DelegateCommand(PlayVideo);
            }
        }

        public ICommand StopCommand
        {
            get
            {
                return new DelegateCommand(StopVideo, () => IsPlaying == true ? true : false);
            }
        }

        /// <summary>
        /// Clears the playing state before raising Stop, so IsPlaying is already false and the
        /// label reads Play by the time handlers run.
        /// </summary>
        void StopVideo()
        {
            IsPlaying = false;
            this.OnPlayRequested(VideoBehaviour.Stop);
        }

        public bool IsPlaying
        {
            get
            {
                return _isPlaying;
            }
            set
            {
                _isPlaying = value;
                PlayPauseLabel = _isPlaying ? Pause : Play;
                RaisePropertyChanged("IsPlaying");
            }
        }

        public string PlayPauseLabel
        {
            get { return _playPauseLabel; }
            set
            {
                _playPauseLabel = value;
                RaisePropertyChanged<string>(() => PlayPauseLabel);
            }
        }

        public ICommand RewindCommand
        {
            get
            {
                return new DelegateCommand(RewindVideo, () => IsPlaying == true ? true : false);
            }
        }

        /// <summary>
        /// Rewind and forward leave IsPlaying unchanged and only pass the request on.
        /// </summary>
        void RewindVideo()
        {
            this.OnPlayRequested(VideoBehaviour.Rewind);
        }

        public ICommand ForwardCommand
        {
            get
            {
                return new DelegateCommand(ForwardVideo, () => IsPlaying == true ? true : false);
            }
        }

        void ForwardVideo()
        {
            this.OnPlayRequested(VideoBehaviour.Forward);
        }

        public event EventHandler PlayRequested;

        /// <summary>
        /// Without a ServiceLibraryFile, no event is raised and the translated VideoNotFound text
        /// is shown. Otherwise a stopped control starts (Play) and a playing one pauses (Pause),
        /// with IsPlaying flipped before the event.
        /// </summary>
        void PlayVideo()
        {
            if (ServiceLibraryFile != null)
            {
                if (!IsPlaying)
                {
                    IsPlaying = true;
                    this.OnPlayRequested(VideoBehaviour.Play);
                }
                else
                {
                    IsPlaying = false;
                    this.OnPlayRequested(VideoBehaviour.Pause);
                }
            }
            else
            {
                MessageBox.Show(VideoNotFound);
            }
        }

        protected virtual void OnPlayRequested(VideoBehaviour behaviour)
        {
            // Copying the handler to a local means that a subscriber removed between the null
            // check and the call cannot cause a NullReferenceException.
            var handler = PlayRequested;
            if (handler != null)
                handler(this, new VideoEventArgs(behaviour));
        }

        public DocGeneratorVideoControlViewModel()
        {
        }
    }
}
