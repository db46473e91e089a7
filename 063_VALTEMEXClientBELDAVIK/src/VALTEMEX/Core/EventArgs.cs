/*
 * Event-argument classes that each carry one value taken in the constructor. The generic
 * EventArgs<T> takes any payload, and the others take a byte buffer, an exception, a socket or a
 * file path.
 */
using System;
using System.Net.Sockets;

namespace VALTEMEX.Core
{
    public class EventArgs<T> : EventArgs
    {
        /// <summary>
        /// The property is settable, so a handler can replace the value for any code that later
        /// reads the same instance.
        /// </summary>
        public T Argument { get; set; }

        public EventArgs(T argument)
        {
            Argument = argument;
        }
    }

    public class DataEventArgs : EventArgs
    {
        public Byte[] Bytes { get; set; }

        public DataEventArgs(byte[] bytes)
        {
            Bytes = bytes;
        }
    }

    public class ExceptionEventArgs : EventArgs
    {
        public Exception Exception { get; set; }

        public ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }
    }

    public class SocketEventArgs : EventArgs
    {
        public Socket Socket { get; set; }

        public SocketEventArgs(Socket socket)
        {
            Socket = socket;
        }
    }

    public class FileEventArgs : EventArgs
    {
        public string Path { get; set; }

        public FileEventArgs(string path)
        {
            Path = path;
        }
    }
}
