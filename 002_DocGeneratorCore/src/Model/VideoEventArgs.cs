/*
 * Event data that carries one VideoBehaviour value, set once at construction.
 */
using System;

namespace DocGenerator.Core.Model
{
    public class VideoEventArgs: EventArgs
    {
        public VideoBehaviour Behaviour { get; private set; }
        public VideoEventArgs(VideoBehaviour _inputBehaviour)
        {
            Behaviour = _inputBehaviour;
        }
    }
}
